/*
 * Registers four ChartBoost debug buttons that call the shared ZGDfiChartBoostManager instance to
 * try-show, show or cache an interstitial, or to report cache state. Show and cache use the
 * default location. The state button queries a null location and the default one and shows both
 * results in an alert job.
 */
using JalriNor.Global;
using JalriNor.Global.Dhud;
using UnityEngine;

using JalriNor.Skeleton;

class ZGDfiDhudModuleFrameworks : ZDhudModule {
        // Public methods
    protected override void DoSetup() {
        // ChartBoost
        menuBuilder.AddButton("Frameworks/ChartBoost/TryShow", null, ChartBoostTryShowInterstitial);
        menuBuilder.AddButton("Frameworks/ChartBoost/Show", null, ChartBoostShowInterstitial);
        menuBuilder.AddButton("Frameworks/ChartBoost/Cache", null, ChartBoostSrartCacheProcces);
        menuBuilder.AddButton("Frameworks/ChartBoost/Show state", null, ChartBoostShowCurState);
    }

    /// <summary>
    /// TryShowInterstitial takes no location, unlike the Show and Cache handlers below.
    /// </summary>
    private void ChartBoostTryShowInterstitial(object param) {
        var chartBoostMan = ZScriptEgoist<ZGDfiChartBoostManager>.sharedInstance;
        chartBoostMan.TryShowInterstitial();
    }

    private void ChartBoostShowInterstitial(object param) {
        var chartBoostMan = ZScriptEgoist<ZGDfiChartBoostManager>.sharedInstance;
        chartBoostMan.ShowInterstitial(ChartboostSDK.CBLocation.Default);
    }

    private void ChartBoostSrartCacheProcces(object param) {
        var chartBoostMan = ZScriptEgoist<ZGDfiChartBoostManager>.sharedInstance;
        chartBoostMan.StartCacheProcces(ChartboostSDK.CBLocation.Default);
    }

    private void ChartBoostShowCurState(object param) {
        var chartBoostMan = ZScriptEgoist<ZGDfiChartBoostManager>.sharedInstance;
        var defCache = chartBoostMan.HasCachedInterstitial(null);
        var curLocationCache = chartBoostMan.HasCachedInterstitial(ChartboostSDK.CBLocation.Default);
        // The alert body reads, for example, "Caches:", then "null=False", then "Default=True",
        // one line per location checked.
        var str = string.Format(
            "Caches:\nnull={0}\nDefault={1}",
            defCache,
            curLocationCache
            );
        // The title, body and button texts go through DevString before they reach the alert; the
        // job only shows once Begin is called.
        var job = new ZGDfiJobShowAlert(
            TalmeTro.ZLocUtility.DevString ("ChartBoost state"),
            TalmeTro.ZLocUtility.DevString(str),
            -1,
            true,
            TalmeTro.ZLocUtility.DevString("Ok")
            );
        job.Begin();
    }
}
