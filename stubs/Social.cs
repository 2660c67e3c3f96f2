// Stand-in for Unity's Social API (the sign-in service is not rebuilt): records each report and
// answers through the callback.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Social
	{
		/// <summary>Each report: an achievement id with its progress, or a leaderboard id with its score.</summary>
		public static readonly List<KeyValuePair<string, double>> reports = new List<KeyValuePair<string, double>>();

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			reports.Add(new KeyValuePair<string, double>(achievementID, progress));
			callback(true);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			reports.Add(new KeyValuePair<string, double>(board, score));
			callback(true);
		}
	}
}
