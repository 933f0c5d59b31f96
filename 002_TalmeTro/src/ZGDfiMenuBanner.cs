/*
 * Drives one instantiated promotion banner. Awake caches the data stores found on the "!context"
 * object. Start shows the premium price for bannerType, or hides the price control when there is
 * none. A Purchase click is forwarded with the banner type to the delegate found on
 * goPurchaseDelegate, which the owner assigns before any click.
 */
using UnityEngine;
using JalriNor.Unity3d;

internal class ZGDfiMenuBanner : MonoBehaviour, ZGDfiIButtonDelegate<ZGDfiMenuBannerBtn.BtnType>
{
    /// <summary>
    /// The object carrying the ZGDfiIMenuBannerPurchaseDelegate; ZGDfiMenuBannerController sets it
    /// to itself after instantiation.
    /// </summary>
    public GameObject goPurchaseDelegate;
    public ZGDfiMenuPricePremiumControl pricePremiumControl;

    private ZGDfiIMenuBannerPurchaseDelegate _bannerPurchaseDelegate;
    private ZGDfiMenuBannerType _bannerType;
    private ZGDfiMenuDataStorageDoubleXp _dataStorageDoubleXp;
    private ZGDfiMenuDataStorageCoinPack _dataStorageCoinPack;
    private ZGDfiMenuDataStorageCharacter _dataStorageCharacter;

    public ZGDfiMenuBanner()
        : base()
    {
    }

    public void Awake()
    {
        _dataStorageDoubleXp = GameObject.Find("!context").GetComponent<ZGDfiMenuDataStorageDoubleXp>();
        _dataStorageCoinPack = GameObject.Find("!context").GetComponent<ZGDfiMenuDataStorageCoinPack>();
        _dataStorageCharacter = GameObject.Find("!context").GetComponent<ZGDfiMenuDataStorageCharacter>();
    }

    public void Start()
    {
        // bannerType must already be set here; ZGDfiInnerAdManager.GetBanner assigns it right
        // after instantiation.
        int pricePremium = GetPricePremium(bannerType);
        // Zero means no premium price, as for Empty and AddFreeCoin, so the price control is
        // hidden.
        if (pricePremium > 0)
        {
            pricePremiumControl.gameObject.SetActive(true);
            pricePremiumControl.SetPrice(pricePremium);
        }
        else
        {
            pricePremiumControl.gameObject.SetActive(false);
        }
    }

    public virtual ZGDfiMenuBannerType bannerType
    {
        get { return _bannerType; }
        set { _bannerType = value; }
    }

    /// <summary>
    /// Resolved lazily on first use and cached once found, so goPurchaseDelegate may be assigned
    /// any time before the first click.
    /// </summary>
    private ZGDfiIMenuBannerPurchaseDelegate bannerPurchaseDelegate
    {
        get
        {
            if (_bannerPurchaseDelegate == null)
            {
                _bannerPurchaseDelegate = UGameObjectExt.TryGetScriptOfType<ZGDfiIMenuBannerPurchaseDelegate>(goPurchaseDelegate);
            }
            return _bannerPurchaseDelegate;
        }
    }

    /// <summary>
    /// Character banners map to the character's premium price, and coin pack and double-XP banners
    /// to their store's price. Everything else stays at 0.
    /// </summary>
    private int GetPricePremium(ZGDfiMenuBannerType bannerType)
    {
        var pricePremium = 0;

        switch (bannerType)
        {
            case ZGDfiMenuBannerType.Wolf:
                pricePremium = GetPriceCharacter(NorroRel.ZCharacterType.Wolf);
                break;
            case ZGDfiMenuBannerType.Grim:
                pricePremium = GetPriceCharacter(NorroRel.ZCharacterType.Grim);
                break;
            case ZGDfiMenuBannerType.Vampire:
                pricePremium = GetPriceCharacter(NorroRel.ZCharacterType.Vampire);
                break;
            case ZGDfiMenuBannerType.Bigfoot:
                pricePremium = GetPriceCharacter(NorroRel.ZCharacterType.Bigfoot);
                break;
            case ZGDfiMenuBannerType.CoinPack1:
                pricePremium = GetPriceCoinPack(ZGDfiMenuCoinPackType.CoinPack1);
                break;
            case ZGDfiMenuBannerType.CoinPack2:
                pricePremium = GetPriceCoinPack(ZGDfiMenuCoinPackType.CoinPack2);
                break;
            case ZGDfiMenuBannerType.DoubleXp1:
                pricePremium = GetPriceDoubleXp(ZGDfiDoubleXpType.DoubleXp1);
                break;
            case ZGDfiMenuBannerType.Empty:
            case ZGDfiMenuBannerType.AddFreeCoin:
                break;
            default:
                break;
        }

        return pricePremium;
    }

    private int GetPriceCharacter(NorroRel.ZCharacterType characterType)
    {
        // The game character type is converted to the menu character type that keys the character
        // store.
        return _dataStorageCharacter[characterType.ToMenuCharacterType()].GetValue<int>(TalmeTro.ZDataKey.characterPricePremium);
    }

    private int GetPriceDoubleXp(ZGDfiDoubleXpType doubleXpType)
    {
        return _dataStorageDoubleXp[doubleXpType].GetValue<int>(TalmeTro.ZDataKey.doubleXpPricePremium);
    }

    private int GetPriceCoinPack(ZGDfiMenuCoinPackType coinPackType)
    {
        return _dataStorageCoinPack[coinPackType].GetValue<int>(TalmeTro.ZDataKey.coinPackPricePremium);
    }

    /// <summary>
    /// Purchase is the only button type. The click hands the banner type to the delegate.
    /// </summary>
    public void OnClick(ZGDfiMenuBannerBtn.BtnType buttonType, object buttonTag)
    {
        switch (buttonType)
        {
            case ZGDfiMenuBannerBtn.BtnType.Purchase:
                bannerPurchaseDelegate.HandleBannerClick(bannerType);
                break;
        }
    }

    public void OnPress(ZGDfiMenuBannerBtn.BtnType buttonType, bool isPressed)
    {
    }
}
