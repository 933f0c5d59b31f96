/*
 * Builds the purchase jobs for the menu shop. Each public method reads a price from one of the
 * data storages fetched in Start and wraps the reward in a success callback. It then returns a
 * ZGDfiMenuJobPurchasePremium, ZGDfiMenuJobPurchaseCoin or ZGDfiMenuJobPurchase for the caller to
 * run. Every success callback plays the purchase sound, changes the current profile or a storage,
 * and then begins a ZGDfiMenuJobSynchronize with its activity shown. Banner and interstitial
 * purchases go through lookup tables that forward to the coin-pack, character and double-XP
 * builders with their own source ids. Start must run before any builder is called, because the
 * storages are null and the tables empty until then.
 */
using System;
using System.Collections.Generic;
using FF.Utility;
using UnityEngine;
using JalriNor;
using JalriNor.Skeleton;

class ZGDfiMenuJobPurchaseFactory : MonoBehaviour
{
    #region Fields

    /// <summary>
    /// Played first in every success callback built below.
    /// </summary>
    public AudioSource soundPurchaseComplete;

    /// <summary>
    /// All five storages are looked up on the same "!context" object in Start. The builders index
    /// them by enum or key to read prices and reward amounts.
    /// </summary>
    private ZGDfiMenuDataStoragePurchase _dataStoragePurchase;
    private ZGDfiMenuDataStorageDoubleXp _dataStorageDoubleXp;
    private ZGDfiMenuDataStorageCoinPack _dataStorageCoinPack;
    private ZGDfiMenuDataStoragePremiumPack _dataStoragePremiumPack;
    private ZGDfiMenuDataStorageCharacter _dataStorageCharacter;

    /// <summary>
    /// Both tables map an ad type to a factory delegate rather than to a built job, so each lookup
    /// builds a fresh job. That job carries the banner or interstitial source id and has the
    /// premium-pack offer turned on.
    /// </summary>
    private readonly Dictionary<ZGDfiMenuBannerType, Func<ZIJob>> _bannerToPurchase = new Dictionary<ZGDfiMenuBannerType, Func<ZIJob>>();
    private readonly Dictionary<ZGDfiMenuInterstitialType, Func<ZIJob>> _interstitialToPurchase = new Dictionary<ZGDfiMenuInterstitialType, Func<ZIJob>>();
    /// <summary>
    /// Holds the boost length in seconds for each double-XP type and is read inside the double-XP
    /// success callback. A type missing here makes that lookup throw KeyNotFoundException when the
    /// purchase completes.
    /// </summary>
    private readonly Dictionary<ZGDfiDoubleXpType, int> _doubleXpTimeData = new Dictionary<ZGDfiDoubleXpType, int>();

    /// <summary>
    /// Both controllers belong to this factory instance and are used only by the premium-pack and
    /// bundle success callbacks.
    /// </summary>
    private readonly ZGDfiPromotionController _promotionController = new ZGDfiPromotionController();
    private readonly ZGDfiBundlePurchaseController _bundlePurchaseController = new ZGDfiBundlePurchaseController();

    #endregion

    #region  Methods

    /// <summary>
    /// Resolves the storages and fills the three tables. The tables use Dictionary.Add, so running
    /// this twice on the same instance throws on the duplicate keys.
    /// </summary>
    public void Start()
    {
        _dataStoragePurchase = GameObject.Find("!context").GetComponent<ZGDfiMenuDataStoragePurchase>();
        _dataStorageDoubleXp = GameObject.Find("!context").GetComponent<ZGDfiMenuDataStorageDoubleXp>();
        _dataStorageCoinPack = GameObject.Find("!context").GetComponent<ZGDfiMenuDataStorageCoinPack>();
        _dataStoragePremiumPack = GameObject.Find("!context").GetComponent<ZGDfiMenuDataStoragePremiumPack>();
        _dataStorageCharacter = GameObject.Find("!context").GetComponent<ZGDfiMenuDataStorageCharacter>();

        // Prices are read when CreateJobPurchaseBanner invokes an entry, not here. Only the listed
        // banner types have entries, and any other type throws on lookup.
        _bannerToPurchase.Add(ZGDfiMenuBannerType.Wolf, () => CreateJobPurchaseCharacterPremium(NorroRel.ZCharacterType.Wolf, TalmeTro.ZFlurryKeys.FormatSourceBanner(ZGDfiMenuBannerType.Wolf), true));
        _bannerToPurchase.Add(ZGDfiMenuBannerType.Grim, () => CreateJobPurchaseCharacterPremium(NorroRel.ZCharacterType.Grim, TalmeTro.ZFlurryKeys.FormatSourceBanner(ZGDfiMenuBannerType.Grim), true));
        _bannerToPurchase.Add(ZGDfiMenuBannerType.Vampire, () => CreateJobPurchaseCharacterPremium(NorroRel.ZCharacterType.Vampire, TalmeTro.ZFlurryKeys.FormatSourceBanner(ZGDfiMenuBannerType.Vampire), true));
        _bannerToPurchase.Add(ZGDfiMenuBannerType.Bigfoot, () => CreateJobPurchaseCharacterPremium(NorroRel.ZCharacterType.Bigfoot, TalmeTro.ZFlurryKeys.FormatSourceBanner(ZGDfiMenuBannerType.Bigfoot), true));
        _bannerToPurchase.Add(ZGDfiMenuBannerType.CoinPack1, () => CreateJobPurchaseCoinPackPremium(ZGDfiMenuCoinPackType.CoinPack1, TalmeTro.ZFlurryKeys.FormatSourceBanner(ZGDfiMenuBannerType.CoinPack1), true));
        _bannerToPurchase.Add(ZGDfiMenuBannerType.CoinPack2, () => CreateJobPurchaseCoinPackPremium(ZGDfiMenuCoinPackType.CoinPack2, TalmeTro.ZFlurryKeys.FormatSourceBanner(ZGDfiMenuBannerType.CoinPack2), true));
        _bannerToPurchase.Add(ZGDfiMenuBannerType.DoubleXp1, () => CreateJobPurchaseDoubleXpPremium(ZGDfiDoubleXpType.DoubleXp1, TalmeTro.ZFlurryKeys.FormatSourceBanner(ZGDfiMenuBannerType.DoubleXp1), true));

        _interstitialToPurchase.Add(ZGDfiMenuInterstitialType.Wolf, () => CreateJobPurchaseCharacterPremium(NorroRel.ZCharacterType.Wolf, TalmeTro.ZFlurryKeys.FormatSourceInterstitial(ZGDfiMenuInterstitialType.Wolf), true));
        _interstitialToPurchase.Add(ZGDfiMenuInterstitialType.Grim, () => CreateJobPurchaseCharacterPremium(NorroRel.ZCharacterType.Grim, TalmeTro.ZFlurryKeys.FormatSourceInterstitial(ZGDfiMenuInterstitialType.Grim), true));
        _interstitialToPurchase.Add(ZGDfiMenuInterstitialType.Vampire, () => CreateJobPurchaseCharacterPremium(NorroRel.ZCharacterType.Vampire, TalmeTro.ZFlurryKeys.FormatSourceInterstitial(ZGDfiMenuInterstitialType.Vampire), true));
        _interstitialToPurchase.Add(ZGDfiMenuInterstitialType.Bigfoot, () => CreateJobPurchaseCharacterPremium(NorroRel.ZCharacterType.Bigfoot, TalmeTro.ZFlurryKeys.FormatSourceInterstitial(ZGDfiMenuInterstitialType.Bigfoot), true));
        _interstitialToPurchase.Add(ZGDfiMenuInterstitialType.DoubleXp1, () => CreateJobPurchaseDoubleXpPremium(ZGDfiDoubleXpType.DoubleXp1, TalmeTro.ZFlurryKeys.FormatSourceInterstitial(ZGDfiMenuInterstitialType.DoubleXp1), true));

        _doubleXpTimeData.Add(ZGDfiDoubleXpType.DoubleXp0, 604800); // 60 * 60 * 24 * 7
        _doubleXpTimeData.Add(ZGDfiDoubleXpType.DoubleXp1, 1209600); // 60 * 60 * 24 * 7 * 2
        _doubleXpTimeData.Add(ZGDfiDoubleXpType.DoubleXp2, 2592000); // 60 * 60 * 24 * 30
    }

    /// <summary>
    /// The price is read when the job is built and captured by the callback. The coin amount is
    /// read from the same storage entry only when the purchase succeeds. Example: for a pack priced
    /// 50 premium that holds 1000 coins, the callback adds 1000 coins and reports ("CoinPack1", 50)
    /// in the spend event.
    /// </summary>
    public ZIJob CreateJobPurchaseCoinPackPremium(ZGDfiMenuCoinPackType coinPackType, string sourceId, bool shouldOfferPremiumPack)
    {
        var pricePremium = _dataStorageCoinPack[coinPackType].GetValue<int>(TalmeTro.ZDataKey.coinPackPricePremium);

        var jobPurchaseSuccessHandler = new Action(() =>
        {
            soundPurchaseComplete.Play();

            var profile = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile;
            var coinCount = _dataStorageCoinPack[coinPackType].GetValue<int>(TalmeTro.ZDataKey.coinPackCoinCount);

            profile.AddCoins(coinCount);
            ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventPremiumSpendForCoinPack.Invoke(coinPackType.ToString(), pricePremium);

            var jobSynchronize = new ZGDfiMenuJobSynchronize(showActivity: true);

            jobSynchronize.Begin();
        });

        var result = new ZGDfiMenuJobPurchasePremium(coinPackType.ToEnumId(), pricePremium, jobPurchaseSuccessHandler, sourceId, shouldOfferPremiumPack);

        return result;
    }

    /// <summary>
    /// Uses a fixed cost of 120 premium both for the job and for the spend event. The job uses the
    /// trait_reset id and the constructor overload without the premium-pack flag.
    /// </summary>
    public ZIJob CreateJobPurchaseTraitResetPremium(NorroRel.ZCharacterType characterType, string sourceId)
    {
        var jobPurchaseSuccessHandler = new Action(() =>
        {
            soundPurchaseComplete.Play();

            ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.ResetTraits(characterType);
            ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventPremiumSpendForTraitReset.Invoke(characterType.ToString(), 120);

            var jobSynchronize = new ZGDfiMenuJobSynchronize(showActivity: true);

            jobSynchronize.Begin();
        });

        var result = new ZGDfiMenuJobPurchasePremium("trait_reset", 120, jobPurchaseSuccessHandler, sourceId);

        return result;
    }

    /// <summary>
    /// The boost duration comes from _doubleXpTimeData rather than from the storage. Example: a
    /// DoubleXp1 purchase charges its storage price and enables boosting for 1209600 seconds.
    /// </summary>
    public ZIJob CreateJobPurchaseDoubleXpPremium(ZGDfiDoubleXpType doubleXpType, string sourceId, bool shouldOfferPremiumPack)
    {
        var pricePremium = _dataStorageDoubleXp[doubleXpType].GetValue<int>(TalmeTro.ZDataKey.doubleXpPricePremium);

        var jobPurchaseSuccessHandler = new Action(() =>
        {
            soundPurchaseComplete.Play();

            var secondCountToBoostExp = _doubleXpTimeData[doubleXpType];
            ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.EnableBoostingXp(secondCountToBoostExp);
            ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventPremiumSpendForDoubleXp.Invoke(doubleXpType.ToString(), pricePremium);

            var jobSynchronize = new ZGDfiMenuJobSynchronize(showActivity: true);

            jobSynchronize.Begin();
        });

        var result = new ZGDfiMenuJobPurchasePremium(doubleXpType.ToEnumId(), pricePremium, jobPurchaseSuccessHandler, sourceId, shouldOfferPremiumPack);

        return result;
    }

    /// <summary>
    /// Unlike the premium-currency builders, this one builds a store job from the product id stored
    /// under the pack's enum id. Its callback adds the premium, records the promotion with the same
    /// count, and saves the profile before synchronizing.
    /// </summary>
    public ZIJob CreateJobPurchasePremiumPack(ZGDfiMenuPremiumPackType premiumPackType, ZGDfiPromotionNum promotionNum, string sourceId)
    {
        var jobPurchaseSuccessHandler = new Action(() =>
        {
            soundPurchaseComplete.Play();

            var profile = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile;
            var premiumCount = _dataStoragePremiumPack[premiumPackType].GetValue<int>(TalmeTro.ZDataKey.premiumPackPremiumCount);

            profile.AddPremium(premiumCount);

            _promotionController.AddPromotion(promotionNum, premiumCount);

            ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();

            var jobSynchronize = new ZGDfiMenuJobSynchronize(showActivity: true);

            jobSynchronize.Begin();
        });

        var purchaseData = _dataStoragePurchase[premiumPackType.ToEnumId()];

        var result = new ZGDfiMenuJobPurchase(purchaseData.productId, "activity_view_message_purchase_premium_process", true, jobPurchaseSuccessHandler, sourceId);

        return result;
    }

    /// <summary>
    /// Reads the product id from the purchaseFullGame entry and passes true to the job constructor,
    /// as the premium-pack builder does. The callback sets the unlock flag and saves the profile.
    /// </summary>
    public ZIJob CreateJobPurchaseCurrencyFullGame(string sourceId)
    {
        var jobPurchaseSuccessHandler = new Action(() =>
        {
            soundPurchaseComplete.Play();

            ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.isOuyaFullGameUnlocked = true;
            ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();

            var jobSynchronize = new ZGDfiMenuJobSynchronize(showActivity: true);

            jobSynchronize.Begin();
        });

        var purchaseData = _dataStoragePurchase[TalmeTro.ZDataKey.purchaseFullGame];

        var result = new ZGDfiMenuJobPurchase(purchaseData.productId, "activity_view_message_purchase_full_game_process", true, jobPurchaseSuccessHandler, sourceId);

        return result;
    }

    /// <summary>
    /// Has the same shape as the full-game builder but passes false to the job constructor. The
    /// callback sets the double-coin flag and saves the profile.
    /// </summary>
    public ZIJob CreateJobPurchaseDoubleCoin(string sourceId)
    {
        var purchaseSuccessHandler = new Action(() =>
        {
            soundPurchaseComplete.Play();

            ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.isDoubleCoin = true;
            ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();

            var jobSynchronize = new ZGDfiMenuJobSynchronize(showActivity: true);

            jobSynchronize.Begin();
        });

        var purchaseData = _dataStoragePurchase[TalmeTro.ZDataKey.purchaseDoubleCoin];

        var result = new ZGDfiMenuJobPurchase(purchaseData.productId, "activity_view_message_purchase_double_coin_process", false, purchaseSuccessHandler, sourceId);

        return result;
    }

    /// <summary>
    /// The callback sets the privilege flag, unlocks every character, and refills energy before the
    /// single Save, so all three changes are stored together.
    /// </summary>
    public ZIJob CreateJobPurchaseFullGamePrivilege(string sourceId)
    {
        var purchaseSuccessHandler = new Action(() =>
        {
            soundPurchaseComplete.Play();

            ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.isFullGamePrivilege = true;

            ZGDfiMenuUtility.UnlockAllCharacters();

            ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.FillEnergy();
            ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();

            var jobSynchronize = new ZGDfiMenuJobSynchronize(showActivity: true);

            jobSynchronize.Begin();
        });

        var purchaseData = _dataStoragePurchase[TalmeTro.ZDataKey.purchaseFullGamePrivilege];

        var result = new ZGDfiMenuJobPurchase(purchaseData.productId, "activity_view_message_purchase_full_game_privilege_process", false, purchaseSuccessHandler, sourceId);

        return result;
    }

    /// <summary>
    /// Invokes the stored factory, so each call returns a new job. A banner type without an entry
    /// throws KeyNotFoundException.
    /// </summary>
    public ZIJob CreateJobPurchaseBanner(ZGDfiMenuBannerType bannerType)
    {
        var jobFactory = _bannerToPurchase[bannerType];
        var result = jobFactory();

        return result;
    }

    /// <summary>
    /// Works the same way as the banner lookup, with its own table and interstitial source ids.
    /// </summary>
    public ZIJob CreateJobPurchaseInterstitial(ZGDfiMenuInterstitialType interstitialType)
    {
        var jobFactory = _interstitialToPurchase[interstitialType];
        var result = jobFactory();

        return result;
    }

    /// <summary>
    /// Only Coin and Premium produce a job. Usd, Unknown and any other value return null, so
    /// callers must check the result. The premium path passes false, so no premium-pack offer is
    /// made from here.
    /// </summary>
    public ZIJob CreateJobPurchaseCharacter(NorroRel.ZCharacterType characterType, ZGDfiMenuCurrencyType currencyType, string sourceId)
    {
        ZIJob result = null;

        switch (currencyType)
        {
            case ZGDfiMenuCurrencyType.Coin:
                result = CreateJobPurchaseCharacterCoin(characterType, sourceId);
                break;

            case ZGDfiMenuCurrencyType.Usd:
                break;

            case ZGDfiMenuCurrencyType.Premium:
                result = CreateJobPurchaseCharacterPremium(characterType, sourceId, false);
                break;

            case ZGDfiMenuCurrencyType.Unknown:
                break;

            default:
                break;
        }

        return result;
    }

    public ZIJob CreateJobPurchaseEnergy(int deltaEnergy, string sourceId)
    {
        // The price is ten premium per energy point, so deltaEnergy 5 costs 50. The callback calls
        // FillEnergy rather than adding deltaEnergy, and reports both numbers in the spend event.
        var pricePremium = deltaEnergy*10;

        var jobPurchaseSuccessHandler = new Action(() =>
        {
            soundPurchaseComplete.Play();

            ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.FillEnergy();
            ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();
            ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventPremiumSpendForEnergyFill.Invoke(deltaEnergy, pricePremium);

            var jobSynchronize = new ZGDfiMenuJobSynchronize(showActivity: true);

            jobSynchronize.Begin();
        });

        var result = new ZGDfiMenuJobPurchasePremium("energy_fill", pricePremium, jobPurchaseSuccessHandler, sourceId);

        return result;
    }

    /// <summary>
    /// The price and id come from the bundle itself. bundle.purchases is read only when the
    /// purchase succeeds, and the controller applies it before the profile is saved.
    /// </summary>
    public ZIJob CreateJobPurchaseBundle(ZGDfiBundle bundle, string sourceId)
    {
        var jobPurchaseSuccessHandler = new Action(() =>
        {
            soundPurchaseComplete.Play();

            _bundlePurchaseController.AddPurchases(bundle.purchases);

            ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();

            var jobSynchronize = new ZGDfiMenuJobSynchronize(showActivity: true);
            jobSynchronize.Begin();
        });

        var result = new ZGDfiMenuJobPurchasePremium(bundle.bundleNum.ToEnumId(), bundle.pricePremium, jobPurchaseSuccessHandler, sourceId, true);

        return result;
    }

    #region Implementation Helpers

    /// <summary>
    /// Matches the premium character builder but reads the coin price, builds a
    /// ZGDfiMenuJobPurchaseCoin and reports a coin spend instead.
    /// </summary>
    private ZIJob CreateJobPurchaseCharacterCoin(NorroRel.ZCharacterType characterType, string sourceId)
    {
        var priceCoin = _dataStorageCharacter[characterType.ToMenuCharacterType()].GetValue<int>(TalmeTro.ZDataKey.characterPriceCoin);

        var jobPurchaseSuccessHandler = new Action(() =>
        {
            soundPurchaseComplete.Play();

            _dataStorageCharacter.Unlock(characterType.ToMenuCharacterType());
            ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventCoinsSpendForCharacter.Invoke(characterType.ToString(), priceCoin);

            var jobSynchronize = new ZGDfiMenuJobSynchronize(showActivity: true);

            jobSynchronize.Begin();
        });

        var result = new ZGDfiMenuJobPurchaseCoin(characterType.ToEnumId(), priceCoin, jobPurchaseSuccessHandler, sourceId);

        return result;
    }

    /// <summary>
    /// Called by Start's tables with the offer flag on and by CreateJobPurchaseCharacter with it
    /// off. Unlocking goes through the character storage rather than the profile.
    /// </summary>
    private ZIJob CreateJobPurchaseCharacterPremium(NorroRel.ZCharacterType characterType, string sourceId, bool shouldOfferPurchasePack)
    {
        var pricePremium = _dataStorageCharacter[characterType.ToMenuCharacterType()].GetValue<int>(TalmeTro.ZDataKey.characterPricePremium);

        var jobPurchaseSuccessHandler = new Action(() =>
        {
            soundPurchaseComplete.Play();

            _dataStorageCharacter.Unlock(characterType.ToMenuCharacterType());
            ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventPremiumSpendForCharacter.Invoke(characterType.ToString(), pricePremium);

            var jobSynchronize = new ZGDfiMenuJobSynchronize(showActivity: true);

            jobSynchronize.Begin();
        });

        var result = new ZGDfiMenuJobPurchasePremium(characterType.ToEnumId(), pricePremium, jobPurchaseSuccessHandler, sourceId, shouldOfferPurchasePack);

        return result;
    }

    #endregion

    #endregion
}
