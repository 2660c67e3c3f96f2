using UnityEngine;

/// <summary>
/// On the object "GoogleAPI": achievements and the leaderboard through Unity's Social API.
/// </summary>
public class GPSController : MonoBehaviour {

	// One achievement per rank, 1 to 10.
	static readonly string[] rankAchievements = {
		"ACHIEVEMENT_RANK_1_PLACEHOLDER", "ACHIEVEMENT_RANK_2_PLACEHOLDER", "ACHIEVEMENT_RANK_3_PLACEHOLDER",
		"ACHIEVEMENT_RANK_4_PLACEHOLDER", "ACHIEVEMENT_RANK_5_PLACEHOLDER", "ACHIEVEMENT_RANK_6_PLACEHOLDER",
		"ACHIEVEMENT_RANK_7_PLACEHOLDER", "ACHIEVEMENT_RANK_8_PLACEHOLDER", "ACHIEVEMENT_RANK_9_PLACEHOLDER",
		"ACHIEVEMENT_RANK_10_PLACEHOLDER"
	};

	/// <summary>Unlocks the achievement of each rank reached.</summary>
	public void GiveAchievements (int level) {
		for (int i = 0; i < level && i < rankAchievements.Length; i++) {
			Social.ReportProgress (rankAchievements [i], 100.0, success => { });
		}
	}

	public void PostToLeaderBoard (int score, string leaderboardId) {
		Social.ReportScore (score, leaderboardId, success => { });
	}
}
