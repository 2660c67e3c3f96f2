using UnityEngine;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

/// <summary>
/// On the object "Appodeal": shows rewarded videos; the reward doubles the cups on the game-over
/// screen that asked for the video.
/// </summary>
public class AdsController : MonoBehaviour, IRewardedVideoAdListener {

	const string appKey = "APPODEAL_APP_KEY_PLACEHOLDER";

	GameOver rewardTarget;

	void Awake () {
		Appodeal.setRewardedVideoCallbacks (this);
		Appodeal.initialize (appKey, Appodeal.REWARDED_VIDEO);
	}

	public void ShowVideo () {
		rewardTarget = FindObjectOfType<GameOver> ();
		Appodeal.show (Appodeal.REWARDED_VIDEO);
	}

	public void onRewardedVideoFinished (double amount, string name) {
		if (rewardTarget != null) {
			rewardTarget.AddDubleCups ();
			rewardTarget = null;
		}
	}
}
