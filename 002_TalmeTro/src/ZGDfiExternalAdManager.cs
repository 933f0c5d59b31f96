/*
 * Picks an external ad source on request. ZGDfiAdVungleManager is checked first, and
 * ZGDfiAddColonyManager is asked for its Coins ad type only when the first reports none.
 * IsAdAvailable runs the same two checks in the same order.
 */
using JalriNor.Skeleton;
using UnityEngine;

internal class ZGDfiExternalAdManager : ZScriptGlob<ZGDfiExternalAdManager>
{
    public ZGDfiExternalAdManager()
    {
    }

    /// <summary>
    /// If neither source reports an ad, this returns without showing anything and without telling
    /// the caller.
    /// </summary>
    public void TryShowAd()
    {
        if (ZScriptEgoist<ZGDfiAdVungleManager>.sharedInstance.IsAdAvailable())
        {
            ZScriptEgoist<ZGDfiAdVungleManager>.sharedInstance.TryShowAd();
        }
        else if (ZScriptEgoist<ZGDfiAddColonyManager>.sharedInstance.IsAdAvailable(ZGDfiAddColonyManager.AdType.Coins))
        {
            ZScriptEgoist<ZGDfiAddColonyManager>.sharedInstance.TryShowAd(ZGDfiAddColonyManager.AdType.Coins);
        }
    }

    public bool IsAdAvailable()
    {
        bool isReady = false;

        if (ZScriptEgoist<ZGDfiAdVungleManager>.sharedInstance.IsAdAvailable())
        {
            isReady = true;
        }
        else if (ZScriptEgoist<ZGDfiAddColonyManager>.sharedInstance.IsAdAvailable(ZGDfiAddColonyManager.AdType.Coins))
        {
            isReady = true;
        }

        return isReady;
    }
}
