using JalriNor.Skeleton;

/// <summary>
/// Rewarded video from the AdColony network, by ad type. This build carries no ad network, so no
/// ad is ever available and nothing is shown.
/// </summary>
internal class ZGDfiAddColonyManager : ZScriptGlob<ZGDfiAddColonyManager>
{
	public enum AdType
	{
		Coins
	}

	public bool IsAdAvailable(AdType adType)
	{
		return false;
	}

	public void TryShowAd(AdType adType)
	{
	}
}
