using JalriNor.Skeleton;

/// <summary>
/// Rewarded video from the Vungle network. This build carries no ad network, so no ad is ever
/// available and nothing is shown.
/// </summary>
internal class ZGDfiAdVungleManager : ZScriptGlob<ZGDfiAdVungleManager>
{
	public bool IsAdAvailable()
	{
		return false;
	}

	public void TryShowAd()
	{
	}
}
