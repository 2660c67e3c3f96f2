using UnityEngine;

/// <summary>
/// When the next daily trophy bonus is due. Kept in PlayerPrefs, so a restart does not grant it twice.
/// </summary>
public class DailyBonus {

	private const string userTimeCounterKey = "DailyBonusTime";

	public static string userTimeCounter {
		get { return PlayerPrefs.GetString (userTimeCounterKey); }
		set { PlayerPrefs.SetString (userTimeCounterKey, value); }
	}
}
