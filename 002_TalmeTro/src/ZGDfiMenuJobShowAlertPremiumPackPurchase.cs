/*
 * Shows the price and premium count of one premium pack and, if the user confirms, starts that
 * pack's purchase and hands the running purchase job back in the answer. The job is fetched right
 * after the purchase starts, so callers must wait on runningJobPurchase themselves to learn the
 * purchase outcome. Cancel and forced fetches give an unsuccessful answer with no purchase job.
 */
using System;
using System.Collections;
using UnityEngine;
using FF.Utility;
using TalmeTro;
using TalmeTro.Purchase;
using JalriNor;
using JalriNor.Global;
using JalriNor.Skeleton;

class ZGDfiMenuJobShowAlertPremiumPackPurchase
    : ZJobSimple<ZGDfiMenuJobShowAlertPremiumPackPurchase.Ans> {
    
    /// <summary>
    /// runningJobPurchase is null unless the confirm button was pressed.
    /// </summary>
    public class Ans : ZGDfiJobShowAlert.Ans {

        public ZIJob  runningJobPurchase;

        public Ans(bool isSuccessful, int btnIndex, ZIJob runningJobPurchase) 
            : base(isSuccessful, btnIndex) {
            this.runningJobPurchase = runningJobPurchase;
        }
    }
    

    private const int buttonIndexServerSelectCancel = 0;
    private const int buttonIndexServerSelectOk = 1;

    private readonly ZGDfiMenuJobPurchaseFactory _jobPurchaseFactory;
    private readonly ZGDfiMenuDataStoragePurchase  _dataStoragePurchase;
    private readonly ZGDfiMenuDataStoragePremiumPack  _dataStoragePremium;
    private ZGDfiMenuPremiumPackType _premiumPackType;
    
    public ZGDfiMenuJobShowAlertPremiumPackPurchase(
        ZGDfiMenuJobPurchaseFactory jobPurchaseFactory,
        ZGDfiMenuDataStoragePurchase  dataStoragePurchase,
        ZGDfiMenuDataStoragePremiumPack  dataStoragePremium,
        ZGDfiMenuPremiumPackType premiumPackType) {

        _jobPurchaseFactory = jobPurchaseFactory;
        _dataStoragePurchase = dataStoragePurchase;
        _dataStoragePremium = dataStoragePremium;
        _premiumPackType = premiumPackType;
    }


    protected override void DoBegin() {
        ZScriptEgoist<ZScheduleManager>.sharedInstance.StartCoroutine(CoDoBegin());
    }


    /// <summary>
    /// A forced fetch reports button index -1 and no purchase job, so callers must not wait on
    /// runningJobPurchase in that case.
    /// </summary>
    protected override Ans CreateForceFetchAns(bool ansCode) {
        return new Ans(ansCode, -1, null);
    }


    private IEnumerator CoDoBegin() {

        // Get price for premium pack
        string priceLocalCurrency = ZGDfiMenuUtility.GetPriceLocalCurrency( _dataStoragePurchase, _premiumPackType.ToEnumId() );
        ZGDfiMenuDataStoragePremiumPack.DataPremiumPack dataPremiumPack = _dataStoragePremium[_premiumPackType];
        int premiumCount = dataPremiumPack.GetValue<int>(TalmeTro.ZDataKey.premiumPackPremiumCount);

        ZGDfiAlertView.CreateAndShowAlertPremiumPackPurchase(
            ZLocUtility.String("alert_view_title_premium_pack_purchase"),
            ZLocUtility.StringFormat("alert_view_message_premium_pack_purchase_price", priceLocalCurrency),
            premiumCount,
            OnAlertViewButtonClick);

        yield return null;
    }

    private void OnAlertViewButtonClick(ZGDfiAlertView alertView, int btnIndex) {
        bool isSuccess = false;
        ZIJob jobPurchase = null;

        switch (btnIndex) {
            case buttonIndexServerSelectCancel:
                break;
            case buttonIndexServerSelectOk:

                // The active promotion's number is passed on when a promotion exists, otherwise
                // None.
                ZGDfiPromotionNum promotionNum = ZScriptEgoist<ZGDfiPromotionManager>.sharedInstance.promotion != null ? ZScriptEgoist<ZGDfiPromotionManager>.sharedInstance.promotion.promotionNum : ZGDfiPromotionNum.None;
                jobPurchase = _jobPurchaseFactory.CreateJobPurchasePremiumPack( _premiumPackType, promotionNum, "Bundle" );
                // The purchase is started before the answer is fetched, so a confirmed answer
                // always carries a job that is already running.
                jobPurchase.Begin();
                isSuccess = true;
                break;
        }

        Fetch(new Ans(isSuccess, btnIndex, jobPurchase));
    }

}
