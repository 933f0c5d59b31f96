/*
 * Shows an alert offering to refill energy for premium currency and, when confirmed, starts the
 * energy purchase in the background. The job is fetched as soon as a button is pressed, so its
 * answer reports the choice, not whether the purchase later succeeded.
 */
using System;
using System.Collections;
using TalmeTro;
using TalmeTro.Purchase;
using ZGFI.Utility;
using JalriNor;
using JalriNor.Global;
using JalriNor.Skeleton;


class ZGDfiMenuJobShowAlertEnergyFill
    : ZJobSimple<ZGDfiJobShowAlert.Ans> {

    private const int buttonIndexServerSelectCancel = 0;
    private const int buttonIndexServerSelectOk = 1;

    private readonly ZGDfiMenuJobPurchaseFactory _jobPurchaseFactory;
    private bool _isMatchStart;

    public ZGDfiMenuJobShowAlertEnergyFill(
        ZGDfiMenuJobPurchaseFactory jobPurchaseFactory,
        bool isMatchStart) {
        _jobPurchaseFactory = jobPurchaseFactory;
        _isMatchStart = isMatchStart;
    }

    protected override void DoBegin() {
        ZScriptEgoist<ZScheduleManager>.sharedInstance.StartCoroutine(CoDoBegin());
    }


    protected override ZGDfiJobShowAlert.Ans CreateForceFetchAns(bool ansCode) {
        return new ZGDfiJobShowAlert.Ans(ansCode, -1);
    }


    private IEnumerator CoDoBegin() {
        // The cost is ten premium per missing energy point: an energy of 2 leaves a gap of 4, so
        // 40 premium is shown in the message and passed to the alert.
        int energyDelta = GetEnergyDelta();
        int premiumCount = energyDelta * 10;

        var title = _isMatchStart ? "alert_view_title_energy_fill_match_start" : "alert_view_title_energy_fill";

        ZGDfiAlertView.CreateAndShowAlertViewEnergyFill(
            ZLocUtility.String(title),
            ZLocUtility.StringFormat("alert_view_message_energy_fill", premiumCount),
            premiumCount,
            OnAlertViewButtonClick);

        yield return null;
    }

    /// <summary>
    /// Energy is topped up to 6; at 6 or above the gap is 0, and a negative gap never occurs.
    /// </summary>
    static int GetEnergyDelta() {
        var energyDelta = 0;
        if (ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.energyCount < 6) {
            energyDelta = 6 - ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.energyCount;
        }
        return energyDelta;
    }


    private void OnAlertViewButtonClick(ZGDfiAlertView alertView, int btnIndex) {
        bool isSuccess = false;

        switch (btnIndex) {
            case buttonIndexServerSelectCancel:
                break;
            case buttonIndexServerSelectOk:
                // The gap is computed again at click time, so an energy change while the alert was
                // open is reflected in the purchase.
                int energyDelta = GetEnergyDelta();
                StartCoroutine(CoPurchase(energyDelta));
                isSuccess = true;
                break;
        }

        Fetch(new ZGDfiJobShowAlert.Ans(isSuccess, btnIndex));
    }

    /// <summary>
    /// The purchase runs after this job has already been fetched, and nothing reads its result.
    /// </summary>
    private IEnumerator CoPurchase(int energyDelta) {
        var jobPurchaseEnergy = _jobPurchaseFactory.CreateJobPurchaseEnergy(energyDelta, string.Empty);
        jobPurchaseEnergy.Begin();
        while (!jobPurchaseEnergy.isFetched)
            yield return null;
    }

}
