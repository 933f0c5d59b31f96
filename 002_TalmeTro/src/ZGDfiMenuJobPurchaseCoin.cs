/*
 * Spends coins from the current profile on an item. When the balance covers the price, the price
 * is deducted, the reward callback runs and the profile is saved. Otherwise a not-enough-coins
 * alert is shown that can lead to the bank screen. DoBegin saves first and runs the work as a
 * coroutine on the schedule manager, which waits one frame before reading the balance.
 */
using System;
using System.Collections;
using UnityEngine;
using TalmeTro;
using JalriNor;
using JalriNor.Global;
using JalriNor.Model;
using JalriNor.Skeleton;

class ZGDfiMenuJobPurchaseCoin
    : ZJob<ZAnsSimple> {

    /// <summary>
    /// Index of the go-to-bank button, the second of the two buttons passed to the alert.
    /// </summary>
    private const int _buttonIndexGoToBankNotEnough = 1;

    private readonly string         _productName;
    private readonly int            _priceCoin;
    private readonly Action         _funcReward;
    private readonly string         _sourceId;

    public ZGDfiMenuJobPurchaseCoin(string productName, int priceCoin, Action funcReward, string sourceId) {

        _productName          = productName;
        _priceCoin            = priceCoin;
        _funcReward           = funcReward;
        _sourceId             = sourceId;
    }
    

    protected override void DoBegin() {

        ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();

        ZScriptEgoist<ZScheduleManager>.sharedInstance.StartCoroutine(CoDoBegin());
    }


    private IEnumerator CoDoBegin() {
        yield return null;
        bool isSuccess = false;


        #region buy
        ZProfile profileCur = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile;
        int coinCount = profileCur.coreSection.GetValue<int>("coin_count");
        // A price equal to the balance is allowed: a balance of 150 with a price of 100 leaves 50,
        // and a balance of 100 leaves 0.
        if (_priceCoin <= coinCount) {
            int coinCountNew = coinCount - _priceCoin;
            profileCur.coreSection.SetupValue(coinCountNew, "coin_count");

            _funcReward();
            ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();
            isSuccess = true;
        }
        else {
            
            ZGDfiJobShowAlert jobShowAlert = new ZGDfiJobShowAlert(
                ZLocUtility.String("alert_view_title_not_enough_coins"), 
                ZLocUtility.String("alert_view_message_not_enough_coins"),
                -1,
                true,
                ZLocUtility.String("menu_btn_cancel"),
                ZLocUtility.String("menu_btn_go_to_bank")
            );
            jobShowAlert.Begin();
            
            // The job polls the alert every frame; the answer is a failure whichever button is
            // pressed.
            while (!jobShowAlert.isFetched) {
                yield return null;
            }
            if (jobShowAlert.isSuccessful && jobShowAlert.ans.btnIndex == _buttonIndexGoToBankNotEnough) {
                ZScriptController<ZGDfiMenuController>.Find().NavigateStrong(ZDirWay.Forward, ZGDfiMenuScreenType.Bank, null);
            }
        }
        #endregion

        Fetch(new ZAnsSimple(isSuccess));
    }

}
