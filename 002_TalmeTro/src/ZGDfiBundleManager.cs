/*
 * Keeps a list of bundle offers whose availability conditions currently hold, and shows one of
 * them to the player. After load it subscribes to four dispatcher events: match end, character
 * level-up, double-coin purchase and full-game purchase. Each handler rebuilds the list when a
 * profile exists, then starts one coroutine that waits for popups to close and for the menu
 * controller to exist. The coroutine picks a random bundle, builds it from data and runs an alert
 * job. It then records acceptance or rejection in the profile and drops that bundle from the list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using JalriNor;
using JalriNor.Skeleton;

using FF.Utility;

using JalriNor.Data;
using JalriNor.Global;

class ZGDfiBundleManager : ZScriptGlob<ZGDfiBundleManager>
{
    /// <summary>
    /// Decides per bundle whether it may be offered; the same instance is queried on every rebuild.
    /// </summary>
    private readonly ZGDfiBundleConditionController _bundleConditionController = new ZGDfiBundleConditionController();

    /// <summary>
    /// Candidates for the next offer, kept in enum order; replaced on each rebuild and shrunk by
    /// one after each offer is shown.
    /// </summary>
    private List<ZGDfiBundleNum> _bundlesAvailable = new List<ZGDfiBundleNum>();
    

    //--------------------------------------------------------------------------
    // Protected
    //--------------------------------------------------------------------------

    protected override void DoPostLoad()
    {
        // Every one of these handlers ends in TryUpdateBundlesAndShow, so any of the four events
        // can trigger an offer.
        ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventMatchEnd += OnMatchEnd;
        ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventProfileCharacterLevelUp += OnProfileCharacterLevelUp;
        ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventDoubleCoinPurchase += OnDoubleCoinPurchase;
        ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventFullGamePrivilegePurchase += OnFullGamePrivilegePurchase;
    }
    
    //--------------------------------------------------------------------------
    // Public
    //--------------------------------------------------------------------------

    public bool hasBundles
    {
        // True when at least one bundle passed its conditions at the last rebuild and has not been
        // shown since.
        get { return _bundlesAvailable.Count > 0; }
    }

    /// <summary>
    /// Callers must ensure the list is non-empty, as CoTryShowAvailableBundle does; a new
    /// ZGDfiBundle is built from data on every call.
    /// </summary>
    public ZGDfiBundle GetBundle()
    {
        int bundleIndex = ZGDfiMenuUtility.GetRandomIndex(_bundlesAvailable.Count);
        ZGDfiBundleNum bundleNum = _bundlesAvailable[bundleIndex];
        ZGDfiBundle bundle = CreateBundle(bundleNum);

        return bundle;
    }
    
    public void TryShowAvailableBundle()
    {
        // Cancels any pending wait-and-show pass, so bursts of events collapse into one offer;
        // this stops every coroutine on this component.
        StopAllCoroutines();
        // Started by name, so the StopAllCoroutines above can cancel it on the next trigger.
        StartCoroutine("CoTryShowAvailableBundle");
    }

    //--------------------------------------------------------------------------
    // Private
    //--------------------------------------------------------------------------

    private void OnMatchEnd(ZGDfiEgContext egContext)
    {
        // Only network or pseudo-network free-for-all matches update the online counters; other
        // matches go straight to the rebuild.
        if (ZMediumTypeUtility.IsNetworkOrPseudoNetwork(egContext.gpConfig)
            && egContext.modeType == ZGDfiEgContext.ModeType.Ffa)
        {
            // The cast holds because modeType was just checked to be Ffa.
            ZGDfiEgContext.FfaDef def = (ZGDfiEgContext.FfaDef)egContext.modeDef;
            ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.IncCounterMatchFinishedOnline();
            
            // Check for loose sequence
            var focusMedal = def.outcomes[def.outcomes.Length - 1].medal;
            // The medal of the last outcome is the reference: with outcomes ending in Bronze and
            // the player on Bronze, the match counts as lost. If that shared medal is Golden, it
            // never counts as a loss.
            bool isLoose = def.selfOutcome.medal == focusMedal && (def.selfOutcome.medal != ZGDfiEgContext.Medal.Golden);
            // The flag is passed whether true or false, so the profile sees every qualifying
            // match.
            ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.ChangeCounterMatchLooseOnlineSeq(isLoose);
        }

        // Runs for every match end, not only online free-for-all ones.
        TryUpdateBundlesAndShow();
    }

    private void OnProfileCharacterLevelUp(NorroRel.ZCharacterType characterType, int newLevel)
    {
      TryUpdateBundlesAndShow();
    }

    private void OnDoubleCoinPurchase()
    {
        TryUpdateBundlesAndShow();
    }

    private void OnFullGamePrivilegePurchase()
    {
        TryUpdateBundlesAndShow();
    }

    private void TryUpdateBundlesAndShow()
    {
        // Without a profile the old list is kept as is, but a show attempt still follows.
        if (ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.hasProfile)
        {
            // A fresh list means bundles removed after earlier offers can return if their
            // conditions still hold.
            _bundlesAvailable = new List<ZGDfiBundleNum>();
            foreach (System.Enum value in ZEnum.GetValues(typeof(ZGDfiBundleNum)))
            {
                ZGDfiBundleNum bundleNum = (ZGDfiBundleNum) value;
                if (_bundleConditionController.IsBundleAvailable(bundleNum))
                {
                    _bundlesAvailable.Add(bundleNum);
                }
            }

            DumpBundles();
        }

        // Called even without a profile; the coroutine checks the list count itself before
        // offering.
        TryShowAvailableBundle();
    }

    /// <summary>
    /// Looks up the bundle's section by the enum's id, then reads name key, purchases, premium
    /// price, discount and cooldown days.
    /// </summary>
    private static ZGDfiBundle CreateBundle(ZGDfiBundleNum bundleNum)
    {
        ZSection bundlesData = ZDataUtility.GetData(TalmeTro.ZDataKey.dataBundle);
        ZSection bundleData = bundlesData.GetValue<ZSection>(bundleNum.ToEnumId());
        string bundleKey = bundleData.GetValue<string>(TalmeTro.ZDataKey.bundleNameKey);

        // Values are boxed by kind: int for Coin and Energy, bool for the flag purchases,
        // ZGDfiMenuCharacterType for unlocks and ZGDfiCharacterLevelSetData for level sets.
        // ZGDfiBundlePurchaseController casts them back by these kinds.
        Dictionary<ZGDfiBundlePurchaseNum, object> purchases = new Dictionary<ZGDfiBundlePurchaseNum, object>();
        ZSection purchaseData = bundleData.GetValue<ZSection>(TalmeTro.ZDataKey.bundlePurchase);
        
        // Common purchase
        TryAddPurchaseSimple<int>(purchaseData, ZGDfiBundlePurchaseNum.Coin, purchases);
        TryAddPurchaseSimple<int>(purchaseData, ZGDfiBundlePurchaseNum.Energy, purchases);
        TryAddPurchaseSimple<bool>(purchaseData, ZGDfiBundlePurchaseNum.DoubleXp1Week, purchases);
        TryAddPurchaseSimple<bool>(purchaseData, ZGDfiBundlePurchaseNum.DoubleXp2Week, purchases);
        TryAddPurchaseSimple<bool>(purchaseData, ZGDfiBundlePurchaseNum.DoubleXpMonth, purchases);
        TryAddPurchaseSimple<bool>(purchaseData, ZGDfiBundlePurchaseNum.DoubleCoin, purchases);
        TryAddPurchaseSimple<bool>(purchaseData, ZGDfiBundlePurchaseNum.FullGame, purchases);

        ZGDfiMenuCharacterType characterType0 = TryAddPurchaseCharacterUnlock(purchaseData, ZGDfiBundlePurchaseNum.CharacterUnlock0, purchases, ZGDfiMenuCharacterType.None);
        // The first unlock's character is passed as the exclusion, so the second slot is asked for
        // a different locked character.
        ZGDfiMenuCharacterType characterType1 = TryAddPurchaseCharacterUnlock(purchaseData, ZGDfiBundlePurchaseNum.CharacterUnlock1, purchases, characterType0);

        // A level-set entry is attached only when its matching unlock slot actually got a
        // character; otherwise the entry is dropped.
        if (characterType0 != ZGDfiMenuCharacterType.None)
        {
            TryAddPurchaseCharacterLevelSet(purchaseData, ZGDfiBundlePurchaseNum.CharacterLevelSet0, purchases, characterType0);
        }

        if (characterType1 != ZGDfiMenuCharacterType.None)
        {
            TryAddPurchaseCharacterLevelSet(purchaseData, ZGDfiBundlePurchaseNum.CharacterLevelSet1, purchases, characterType1);
        }

        int pricePremium = bundleData.GetValue<int>(TalmeTro.ZDataKey.bundlePricePremium);
        int discount = bundleData.GetValue<int>(TalmeTro.ZDataKey.bundleDiscount);
        int coolDownDay = bundleData.GetValue<int>(TalmeTro.ZDataKey.bundleCoolDownDay);

        // Cooldown is stored in days and converted to seconds before building the bundle.
        int coolDownTotalSeconds = ZGDfiMenuUtility.GetTotalSeconds(coolDownDay);
        ZGDfiBundle bundle = new ZGDfiBundle(bundleNum, bundleKey, pricePremium, discount, coolDownTotalSeconds, purchases);
        return bundle;
    }

    /// <summary>
    /// Adds the entry only when its key exists in the data; absent keys simply leave the purchase
    /// out.
    /// </summary>
    private static void TryAddPurchaseSimple<T>(ZSection purchase, ZGDfiBundlePurchaseNum purchaseNum, Dictionary<ZGDfiBundlePurchaseNum, object> purchases)
    {
        string enumId = purchaseNum.ToEnumId();
        if (purchase.HasKey(enumId))
        {
            T value = purchase.GetValue<T>(enumId);
            purchases.Add(purchaseNum, value);
        }
    }

    /// <summary>
    /// Returns None and adds nothing when the key is missing or no locked character exists. The
    /// returned type drives both the exclusion for the next slot and the level-set step.
    /// </summary>
    private static ZGDfiMenuCharacterType TryAddPurchaseCharacterUnlock(ZSection purchase, ZGDfiBundlePurchaseNum purchaseNum, Dictionary<ZGDfiBundlePurchaseNum, object> purchases,
        ZGDfiMenuCharacterType characterTypeExclude)
    {
        ZGDfiMenuCharacterType characterType = ZGDfiMenuCharacterType.None;

        string enumId = purchaseNum.ToEnumId();
        if (purchase.HasKey(enumId) && ZGDfiMenuUtility.IsLockedCharacterExist())
        {
            characterType = ZGDfiMenuUtility.GetRandomLockedCharacterExclude(characterTypeExclude);
            purchases.Add(purchaseNum, characterType);
        }
        
        return characterType;
    }

    private static void TryAddPurchaseCharacterLevelSet(ZSection purchase, ZGDfiBundlePurchaseNum purchaseNum, IDictionary<ZGDfiBundlePurchaseNum, object> purchases,
        ZGDfiMenuCharacterType character)
    {
        string enumId = purchaseNum.ToEnumId();
        // The None check repeats the caller's guard, so the method stays safe to call alone.
        if (purchase.HasKey(enumId) && character != ZGDfiMenuCharacterType.None)
        {
            int level = purchase.GetValue<int>(enumId);
            ZGDfiCharacterLevelSetData purchaseValue = new ZGDfiCharacterLevelSetData(character, level);
            purchases.Add(purchaseNum, purchaseValue);
        }
    }

    //--------------------------------------------------------------------------
    // Coroutines
    //--------------------------------------------------------------------------

    private IEnumerator CoTryShowAvailableBundle()
    {
        // Yields one frame first, so the caller finishes before any checks run.
        yield return null;

        // Wait for PopUp window closed.
        bool isPopupExist;
        // Polls every 0.5 s and waits at least once; a missing popup controller counts as no
        // popup.
        do
        {
            isPopupExist = ZGDfiPopupViewController.instance != null && ZGDfiPopupViewController.instance.isPopupExist == true;
            yield return new WaitForSeconds(0.5f);
        } while (isPopupExist);

        // Wait for Menu controller is ready.
        do
        {
            // Waits at least 0.1 s, then keeps polling until the menu controller exists.
            yield return new WaitForSeconds(0.1f);
        } while (!ZScriptController<ZGDfiMenuController>.isExist);

        // Try to show bundle
        if (_bundlesAvailable.Count > 0)
        {
            // The bundle chosen here is the one recorded and removed below.
            ZGDfiBundle bundle = GetBundle();
            ZGDfiMenuJobShowAlertBundlePurchase jobShowAlertBundle = new ZGDfiMenuJobShowAlertBundlePurchase(bundle);
            jobShowAlertBundle.Begin();

            // Checked once per frame until the job reports it has finished.
            while (!jobShowAlertBundle.isFetched)
            {
                yield return null;
            }

            // Success records the bundle as accepted; any other outcome records it as rejected.
            if (jobShowAlertBundle.isSuccessful)
            {
                ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.UpdateBundleChainsAccepted(bundle.bundleNum);
            }
            else
            {
                ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.UpdateBundlesRejected(bundle.bundleNum);
            }

            // Removing it makes the next pass offer a different candidate until the list is
            // rebuilt.
            _bundlesAvailable.Remove(bundle.bundleNum);
        }
    }

    //--------------------------------------------------------------------------
    // Debug
    //--------------------------------------------------------------------------

    private void DumpBundles()
    {
        foreach (ZGDfiBundleNum bundleNum in _bundlesAvailable)
        {
            // One trace line per candidate after each rebuild.
            JalriNor.ZDebug.Trace("Bundle for next offer: {0}", bundleNum);
        }
    }
}
