/*
 * Spends premium currency on an item and, when the balance is short, can offer a premium pack to
 * cover the gap before paying. The price is deducted and the reward granted only through
 * PayWithPremiumAndGiveReward, which also saves. With packs offered, GetPremiumPackType picks a
 * pack, a pack alert job starts that pack's purchase, and this job waits on the returned purchase
 * job before paying. Without packs, a plain not-enough alert can lead to the bank. The answer
 * reports whether payment took place.
 */
using System;
using System.Collections;
using UnityEngine;
using TalmeTro;
using JalriNor;
using JalriNor.Global;
using JalriNor.Model;
using JalriNor.Skeleton;

class ZGDfiMenuJobPurchasePremium
    : ZJob<ZAnsSimple> {

    private const int _buttonIndexGoToBankNotEnough = 1;

    private readonly string                       _productName;
    private readonly int                          _pricePremium;
    private readonly Action                       _funcReward;
    private readonly string                       _sourceId;
    private readonly bool                         _shouldOfferPremiumPack;
    private readonly ZGDfiMenuJobPurchaseFactory  _jobPurchaseFactory;
    private readonly ZGDfiMenuDataStoragePurchase _dataStoragePurchase;
    private readonly ZGDfiMenuDataStorageDoubleXp _dataStorageDoubleXp;
    private readonly ZGDfiMenuDataStorageCharacter _dataStorageCharacter;
    private readonly ZGDfiMenuDataStoragePremiumPack _dataStoragePremium;

    /// <summary>
    /// shouldOfferPremiumPack defaults to true; passing false limits a short balance to the plain
    /// alert. The five helpers are components of the scene object named "!context", looked up once
    /// at construction.
    /// </summary>
    public ZGDfiMenuJobPurchasePremium(string productName, int pricePremium, Action funcReward, string sourceId, bool shouldOfferPremiumPack = true) {

        _productName          = productName;
        _pricePremium         = pricePremium;
        _funcReward           = funcReward;
        _sourceId             = sourceId;
        _shouldOfferPremiumPack = shouldOfferPremiumPack;
        
        _jobPurchaseFactory   = GameObject.Find("!context").GetComponent<ZGDfiMenuJobPurchaseFactory>();
        _dataStoragePurchase  = GameObject.Find("!context").GetComponent<ZGDfiMenuDataStoragePurchase>();
        _dataStorageDoubleXp  = GameObject.Find("!context").GetComponent<ZGDfiMenuDataStorageDoubleXp>();
        _dataStorageCharacter = GameObject.Find("!context").GetComponent<ZGDfiMenuDataStorageCharacter>();
        _dataStoragePremium   = GameObject.Find("!context").GetComponent<ZGDfiMenuDataStoragePremiumPack>();
    }
    

    protected override void DoBegin() {

        ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();

        ZScriptEgoist<ZScheduleManager>.sharedInstance.StartCoroutine(CoDoBegin());
    }


    private IEnumerator CoDoBegin() {
        // One frame passes before the balance is read; the profile was already saved in DoBegin.
        yield return null;
        bool isSuccess = false;


        #region buy
        ZProfile profileCur = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile;
        int premiumCount = profileCur.coreSection.GetValue<int>("premium_count");
        if (_pricePremium <= premiumCount) {
            isSuccess = true;
            PayWithPremiumAndGiveReward();
        } else if ( _shouldOfferPremiumPack ) {
            
            // Determine pack type
            ZGDfiMenuPremiumPackType premiumPack = GetPremiumPackType( premiumCount, _pricePremium );

            // Create and start premium pack purchase job
            ZGDfiMenuJobShowAlertPremiumPackPurchase jobShowAlert = new ZGDfiMenuJobShowAlertPremiumPackPurchase(
                _jobPurchaseFactory,
                _dataStoragePurchase,
                _dataStoragePremium,
                premiumPack
            );

            // A cancelled pack alert is unsuccessful and carries no purchase job, so the wait
            // below runs only after the user confirmed.
            yield return BeginAndWaitJob(jobShowAlert);
            if (jobShowAlert.isSuccessful) {
                yield return WaitJob(jobShowAlert.ans.runningJobPurchase);
                
                if (jobShowAlert.ans.runningJobPurchase.isSuccessful) {
                    isSuccess = true;
                    // Payment reads the balance again at this point, so premium added by the pack
                    // purchase counts toward the deduction.
                    PayWithPremiumAndGiveReward();
                }
            }
            
        } else {
            ZGDfiJobShowAlert jobShowAlert = new ZGDfiJobShowAlert(
                ZLocUtility.String("alert_view_title_not_enough_premium"), 
                ZLocUtility.String("alert_view_message_not_enough_premium"),
                -1,
                true,
                ZLocUtility.String("menu_btn_cancel"),
                ZLocUtility.String("menu_btn_go_to_bank")
            );
            
            yield return BeginAndWaitJob(jobShowAlert);
            if (jobShowAlert.isSuccessful && jobShowAlert.ans.btnIndex == _buttonIndexGoToBankNotEnough) {
                ZScriptController<ZGDfiMenuController>.Find().NavigateStrong(ZDirWay.Forward, ZGDfiMenuScreenType.Bank, null);
            }
        }
        #endregion

        Fetch(new ZAnsSimple(isSuccess));
    }


    /// <summary>
    /// Walks the pack types in the order ZEnum.GetValues yields them, skipping None, and returns
    /// the first pack whose premium count plus the profile balance reaches the price. Example with
    /// a balance of 30 and a price of 100: a pack of 50 gives 80 and is passed over, while a pack
    /// of 80 gives 110 and is chosen. If no pack closes the gap, PremiumPack0 is returned.
    /// </summary>
    private ZGDfiMenuPremiumPackType GetPremiumPackType( int premiumCountProfile, int pricePremium ) {
        ZGDfiMenuPremiumPackType premiumPackTypeResult = ZGDfiMenuPremiumPackType.PremiumPack0;
        foreach (Enum premiumPackEnum in ZEnum.GetValues(typeof(ZGDfiMenuPremiumPackType))) {
            ZGDfiMenuPremiumPackType premiumPackType = (ZGDfiMenuPremiumPackType)premiumPackEnum;
            if (premiumPackType != ZGDfiMenuPremiumPackType.None) {
                ZGDfiMenuDataStoragePremiumPack.DataPremiumPack dataPremiumPack = _dataStoragePremium[premiumPackType];
                int premiumCountPack = dataPremiumPack.GetValue<int>(TalmeTro.ZDataKey.premiumPackPremiumCount);

                if (premiumCountProfile + premiumCountPack >= pricePremium) {
                    premiumPackTypeResult = premiumPackType;
                    break;
                }
            }
        }
        return premiumPackTypeResult;
    }


    /// <summary>
    /// Deducts the price from the balance read now, so a balance of 120 with a price of 100 leaves
    /// 20, then grants the reward and saves.
    /// </summary>
    private void PayWithPremiumAndGiveReward() {
        ZProfile profileCur = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile;
        int premiumCount = profileCur.coreSection.GetValue<int>("premium_count");
        int premiumCountNew = premiumCount - _pricePremium;
        profileCur.coreSection.SetupValue(premiumCountNew, "premium_count");

        _funcReward();
        ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();
    }
    
}
