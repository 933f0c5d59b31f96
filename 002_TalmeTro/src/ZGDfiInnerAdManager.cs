/*
 * Chooses which in-house promotion the menu shows, based on the current profile. GetBanner builds
 * a candidate list from locked characters, the coin balance and the XP boost state, picks one at
 * random and instantiates its Resources prefab. TryShowInterstitial either hands off to ChartBoost
 * or shows an in-house interstitial picked the same way. Both paths read prefab names from the two
 * tables that DoPostLoad fills, so that step must run first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using JalriNor;
using JalriNor.Skeleton;
using JalriNor.Unity3d;

internal class ZGDfiInnerAdManager : ZScriptGlob<ZGDfiInnerAdManager>
{
    /// <summary>
    /// Maps each banner type to the Resources path of its prefab. GetBanner indexes it directly, so
    /// Empty and every type GetBannersProfile can return need an entry here.
    /// </summary>
    private readonly Dictionary<ZGDfiMenuBannerType, string> _bannersPrefabs = new Dictionary<ZGDfiMenuBannerType, string>();
    /// <summary>
    /// Maps each interstitial type to the prefab name passed to
    /// ZGDfiAlertView.CreateAndShowInterstitial. It has no coin entries because
    /// GetInterstitialsProfile never offers coin packs.
    /// </summary>
    private readonly Dictionary<ZGDfiMenuInterstitialType, string> _interstitialTypes = new Dictionary<ZGDfiMenuInterstitialType, string>();

    public ZGDfiInnerAdManager()
        : base()
    {
    }

    /// <summary>
    /// Fills both tables with Dictionary.Add, which throws on a repeated key. It therefore runs
    /// once per instance, before any banner or interstitial is requested.
    /// </summary>
    protected override void DoPostLoad()
    {
        _bannersPrefabs.Add(ZGDfiMenuBannerType.Empty, "banner_empty");
        _bannersPrefabs.Add(ZGDfiMenuBannerType.Wolf, "banner_wolf");
        _bannersPrefabs.Add(ZGDfiMenuBannerType.Grim, "banner_grim");
        _bannersPrefabs.Add(ZGDfiMenuBannerType.Vampire, "banner_vampire");
        _bannersPrefabs.Add(ZGDfiMenuBannerType.Bigfoot, "banner_bigfoot");
        _bannersPrefabs.Add(ZGDfiMenuBannerType.CoinPack1, "banner_coin_pack1");
        _bannersPrefabs.Add(ZGDfiMenuBannerType.CoinPack2, "banner_coin_pack2");
        _bannersPrefabs.Add(ZGDfiMenuBannerType.DoubleXp1, "banner_double_xp1");
        _bannersPrefabs.Add(ZGDfiMenuBannerType.AddFreeCoin, "banner_free_coin");

        _interstitialTypes.Add(ZGDfiMenuInterstitialType.Wolf, "alert_view_interstitial_wolf");
        _interstitialTypes.Add(ZGDfiMenuInterstitialType.Grim, "alert_view_interstitial_grim");
        _interstitialTypes.Add(ZGDfiMenuInterstitialType.Vampire, "alert_view_interstitial_vampire");
        _interstitialTypes.Add(ZGDfiMenuInterstitialType.Bigfoot, "alert_view_interstitial_bigfoot");
        _interstitialTypes.Add(ZGDfiMenuInterstitialType.DoubleXp1, "alert_view_interstitial_double_xp1");
    }

    public ZGDfiMenuBanner GetBanner()
    {
        List<ZGDfiMenuBannerType> bannersProfile = GetBannersProfile();

        ZGDfiMenuBannerType bannerType;

        // The list is empty only when every character is unlocked, coins are at 100000 or more and
        // an XP boost is active. In that case the placeholder Empty banner is used.
        if (bannersProfile.Count > 0)
        {
            int randomIndex = ZGDfiMenuUtility.GetRandomIndex(bannersProfile.Count);
            bannerType = bannersProfile[randomIndex];
        }
        else
        {
            bannerType = ZGDfiMenuBannerType.Empty;
        }

        string bannerPrefab = _bannersPrefabs[bannerType];

        // Instantiate runs the banner's Awake at once but its Start only later, so the bannerType
        // assignment below still comes before Start reads it to look up the premium price.
        GameObject bannerObj = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(bannerPrefab));
        ZGDfiMenuBanner banner = bannerObj.GetComponent<ZGDfiMenuBanner>();
        banner.bannerType = bannerType;
        return banner;
    }

    public void TryShowInterstitial(bool allowInternalAd)
    {
        // Interstitials are skipped entirely for a profile with the full-game privilege and on
        // Android TV or Ouya devices.
        if (!ZGDfiProfileManager.sharedInstance.curProfile.isFullGamePrivilege && !ZGDfiDeviceManager.sharedInstance.IsAndroidTv() && !ZGDfiDeviceManager.sharedInstance.IsOuya())
        {
            DoShowInterstitialGeneric(allowInternalAd);
        }
    }

    /// <summary>
    /// Builds the banner candidates: one per locked character; both coin packs plus, except on
    /// Ouya, the free-coin offer while the balance is under 100000; and double XP when no boost is
    /// active. Example: Wolf locked, 500 coins, no boost, not Ouya gives Wolf, CoinPack1,
    /// CoinPack2, AddFreeCoin, DoubleXp1.
    /// </summary>
    private List<ZGDfiMenuBannerType> GetBannersProfile()
    {
        List<ZGDfiMenuBannerType> bannersProfile = new List<ZGDfiMenuBannerType>();

        Array charactersTypes = Enum.GetValues(typeof(NorroRel.ZCharacterType));

        foreach (NorroRel.ZCharacterType characterType in charactersTypes)
        {
            if (!ZGDfiProfileManager.sharedInstance.curProfile.GetIsCharacterUnlocked(characterType))
            {
                ZGDfiMenuBannerType bannerType = NorroRel.ZGDfiCharacterTypeExtensions.ToBannerCharacterType(characterType);
                bannersProfile.Add(bannerType);
            }
        }

        if (ZGDfiProfileManager.sharedInstance.curProfile.coinCount < 100000)
        {
            bannersProfile.Add(ZGDfiMenuBannerType.CoinPack1);
            bannersProfile.Add(ZGDfiMenuBannerType.CoinPack2);
            if (!ZGDfiDeviceManager.sharedInstance.IsOuya())
            {
                bannersProfile.Add(ZGDfiMenuBannerType.AddFreeCoin);
            }
        }

        if (!ZGDfiProfileManager.sharedInstance.curProfile.isBoostingXp)
        {
            bannersProfile.Add(ZGDfiMenuBannerType.DoubleXp1);
        }

        return bannersProfile;
    }

    /// <summary>
    /// Uses the same character and double-XP rules as GetBannersProfile, without the coin offers.
    /// </summary>
    private List<ZGDfiMenuInterstitialType> GetInterstitialsProfile()
    {
        List<ZGDfiMenuInterstitialType> interstitialsProfile = new List<ZGDfiMenuInterstitialType>();

        Array charactersTypes = Enum.GetValues(typeof(NorroRel.ZCharacterType));

        foreach (NorroRel.ZCharacterType characterType in charactersTypes)
        {
            if (!ZGDfiProfileManager.sharedInstance.curProfile.GetIsCharacterUnlocked(characterType))
            {
                ZGDfiMenuInterstitialType interstitialType = NorroRel.ZGDfiCharacterTypeExtensions.ToInterstitialCharacterType(characterType);
                interstitialsProfile.Add(interstitialType);
            }
        }

        if (!ZGDfiProfileManager.sharedInstance.curProfile.isBoostingXp)
        {
            interstitialsProfile.Add(ZGDfiMenuInterstitialType.DoubleXp1);
        }

        return interstitialsProfile;
    }

    private void DoShowInterstitialGeneric(bool allowInternalAd)
    {
        // An in-house interstitial needs both the caller's permission and this 0.2 roll coming
        // back true; every other combination goes to ChartBoost.
        bool showInternalAd = ZMath.PlayRandom_0_1(0.2f);
        if (!allowInternalAd || !showInternalAd)
        {
            ZGDfiChartBoostManager.sharedInstance.TryShowInterstitial();
        }
        else
        {
            List<ZGDfiMenuInterstitialType> interstitialsProfile = GetInterstitialsProfile();
            // On the in-house path an empty profile shows nothing, and ChartBoost is not tried
            // instead.
            if (interstitialsProfile.Count > 0)
            {
                var randomIndex = ZGDfiMenuUtility.GetRandomIndex(interstitialsProfile.Count);

                ZGDfiMenuInterstitialType interstitialType = interstitialsProfile[randomIndex];
                string prefabName = _interstitialTypes[interstitialType];
                ZGDfiAlertView.CreateAndShowInterstitial(interstitialType, prefabName, null, -1);
            }
        }
    }
}
