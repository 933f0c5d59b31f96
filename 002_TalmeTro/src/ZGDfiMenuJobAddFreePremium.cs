/*
 * Shows an ad in exchange for a free premium pack, or an alert when no ad can be shown. It reports
 * success in both cases.
 */
using UnityEngine;
using System;
using System.Collections;

using JalriNor;
using JalriNor.Skeleton;
using JalriNor.Global;
using JalriNor.Model;
using JalriNor.Unity3d;
using JalriNor.Unity3d.Scripters;

using TalmeTro;

class ZGDfiMenuJobAddFreePremium : JalriNor.ZJob<ZAnsSimple>
{
	public ZGDfiMenuJobAddFreePremium()
	{
	}

	protected override void DoBegin()
	{
		ZScriptEgoist<ZScheduleManager>.sharedInstance.StartCoroutine(CoDoBegin());
	}

	private IEnumerator CoDoBegin()
	{
		// Waits one frame before querying the managers.
		yield return null;

		bool isOuya=ZScriptEgoist<ZGDfiDeviceManager>.sharedInstance.IsOuya();
		bool isAdAvailable=ZScriptEgoist<ZGDfiExternalAdManager>.sharedInstance.IsAdAvailable();

		// An ad counts as showable only when one is available and the device is not an Ouya.
		bool canShowAd=isAdAvailable && !isOuya;

		if (canShowAd)
		{
			ZScriptEgoist<ZGDfiExternalAdManager>.sharedInstance.TryShowAd();

			// The completion event is raised right after TryShowAd returns, without waiting for
			// the ad to finish.
			ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventGetFreePremiumPackComplete();
		}
		else
		{
			ZGDfiJobShowAlert jobAlertSharingFailed=new ZGDfiJobShowAlert(ZLocUtility.String("alert_view_title_adcolony"), ZLocUtility.String("alert_view_message_adcolony_no_ad"), -1, true, new ZGDfiLocalizedString[]{ZLocUtility.String("alert_view_btn_ok")});
			yield return BeginAndWaitJob(jobAlertSharingFailed);
		}

		// Fetches true even when the no-ad alert was shown.
		Fetch(new ZAnsSimple(true));
	}
}
