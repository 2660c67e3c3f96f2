// Stand-in for the Appodeal ads SDK (an ad service, not rebuilt).
namespace AppodealAds.Unity.Api
{
	public class Appodeal
	{
	}
}

namespace AppodealAds.Unity.Common
{
	public interface IRewardedVideoAdListener
	{
	}
}
