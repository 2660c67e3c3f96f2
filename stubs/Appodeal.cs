// Stand-in for the Appodeal ads SDK (an ad service, not rebuilt): a rewarded video is loaded once
// Appodeal was initialised for it; showing it finishes at once and calls the listener.
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Api
{
	public class Appodeal
	{
		public const int REWARDED_VIDEO = 128;

		internal static int initializedTypes;
		internal static IRewardedVideoAdListener rewardedVideoListener;

		public static void initialize(string appKey, int adTypes) { initializedTypes |= adTypes; }

		public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener) { rewardedVideoListener = listener; }

		public static bool isLoaded(int adTypes) { return (initializedTypes & adTypes) == adTypes; }

		public static bool show(int adTypes)
		{
			if (!isLoaded(adTypes)) return false;
			if (adTypes == REWARDED_VIDEO && rewardedVideoListener != null) rewardedVideoListener.onRewardedVideoFinished(1, "reward");
			return true;
		}
	}
}

namespace AppodealAds.Unity.Common
{
	public interface IRewardedVideoAdListener
	{
		void onRewardedVideoFinished(double amount, string name);
	}
}
