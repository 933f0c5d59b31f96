/*
 * Shows a purchase dialog for one bundle. SetData matches each purchase in the bundle to a child
 * control with the same purchase enum, fills that control with a localized description, a premium
 * price and an optional icon, then shows the summed single prices beside the bundle price and its
 * discount. Prices and names come from data storage components on the "!context" object, so
 * SetData must run before any button click. Cancel reports false to bundlePurchaseDelegate at
 * once, while Purchase runs a purchase job in a coroutine and reports true only when that job
 * succeeds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using JalriNor;
using JalriNor.Global;
using JalriNor.Unity3d;

using NorroRel;
using NorroRelTypeEnum;
using TalmeTro;

class ZGDfiAlertViewBundle : ZGDfiAlertView, ZGDfiIButtonDelegate<ZGDfiMenuBundlePurchaseBtn.BtnType>
{
    [SerializeField]
    private ZGDfiBundleNum _bundleNum;

    /// <summary>
    /// priceBundleControl shows what the bundle costs, priceTotalControl shows the sum of the
    /// single prices of the shown items, and discountControl shows the bundle's own discount value.
    /// </summary>
    public ZGDfiMenuPricePremiumControl priceBundleControl;
    public ZGDfiMenuPricePremiumControl priceTotalControl;
    public ZGDfiMenuDiscountControl discountControl;

    /// <summary>
    /// Receives HandlePurchase(false) on Cancel and HandlePurchase(true) after a successful
    /// purchase; it must be assigned before the buttons are used.
    /// </summary>
    public ZGDfiIBundlePurchaseDelegate bundlePurchaseDelegate;

    private ZGDfiBundle _bundle;

    private ZGDfiMenuJobPurchaseFactory _jobPurchaseFactory;
    private ZGDfiMenuDataStoragePurchase _dataStoragePurchase;
    private ZGDfiMenuDataStorageDoubleXp _dataStorageDoubleXp;
    private ZGDfiMenuDataStorageCharacter _dataStorageCharacter;
    private ZGDfiMenuDataStoragePremiumPack _dataStoragePremium;
    private ZGDfiMenuDataStorageCoinPack _dataStorageCoin;

    /// <summary>
    /// Child purchase controls collected by SetData; a bundle purchase is shown only when one of
    /// these has a matching purchaseNum.
    /// </summary>
    private readonly List<ZGDfiMenuBundlePurchaseControl> _purchaseControls = new List<ZGDfiMenuBundlePurchaseControl>();
    /// <summary>
    /// Sprite names for character-unlock icons, filled by SetData. Only these four character types
    /// have an entry, so GetSptIcon throws KeyNotFoundException for any other unlocked character.
    /// </summary>
    private Dictionary<ZGDfiMenuCharacterType, string> _characterIconData = new Dictionary<ZGDfiMenuCharacterType, string>();

    /// <summary>
    /// Runs at most once per instance: a second call throws ArgumentException from the dictionary
    /// adds below, and it would also append the child controls to _purchaseControls a second time.
    /// The storages are fetched first because the Get* helpers called in the loop read them.
    /// </summary>
    public void SetData(ZGDfiBundle bundle)
    {
        // Each service is a component on the scene object named "!context"; if that object is
        // missing, GameObject.Find returns null and the GetComponent call throws
        // NullReferenceException.
        _jobPurchaseFactory = GameObject.Find("!context").GetComponent<ZGDfiMenuJobPurchaseFactory>();
        _dataStoragePurchase = GameObject.Find("!context").GetComponent<ZGDfiMenuDataStoragePurchase>();
        _dataStorageDoubleXp = GameObject.Find("!context").GetComponent<ZGDfiMenuDataStorageDoubleXp>();
        _dataStorageCharacter = GameObject.Find("!context").GetComponent<ZGDfiMenuDataStorageCharacter>();
        _dataStoragePremium = GameObject.Find("!context").GetComponent<ZGDfiMenuDataStoragePremiumPack>();
        _dataStorageCoin = GameObject.Find("!context").GetComponent<ZGDfiMenuDataStorageCoinPack>();

        _characterIconData.Add(ZGDfiMenuCharacterType.Wolf, "spt_icon_wolf3");
        _characterIconData.Add(ZGDfiMenuCharacterType.Grim, "spt_icon_grim3");
        _characterIconData.Add(ZGDfiMenuCharacterType.Vampire, "spt_icon_vampire3");
        _characterIconData.Add(ZGDfiMenuCharacterType.Bigfoot, "spt_icon_bigfoot3");

        _bundle = bundle;

        // Every child control is hidden first, so only controls matched to a purchase in the
        // bundle are made visible later, through InitPurchaseControl.
        ZGDfiMenuBundlePurchaseControl[] purchaseControls = gameObject.GetComponentsInChildren<ZGDfiMenuBundlePurchaseControl>();
        _purchaseControls.AddRange(purchaseControls);
        foreach (ZGDfiMenuBundlePurchaseControl item in _purchaseControls)
        {
            // NOTE: Assume init hide all control.
            // In unity3d, if ZGDfiMenuBundlePurchaseControl is gameobject (not scaleable to zero.)
            item.Deactivate();
        }

        // Sums the single prices of the shown items only; purchases without a matching control add
        // nothing. Example: Energy 5 (5 * 10 = 50) plus DoubleCoin (600) gives a total of 650,
        // shown next to _bundle.pricePremium.
        int priceTotal = 0;

        foreach (KeyValuePair<ZGDfiBundlePurchaseNum, object> pIt in _bundle.purchases)
        {
            // List.Find returns the first control whose serialized purchaseNum equals the key, or
            // null when the prefab has no control for it, in which case the purchase is skipped.
            ZGDfiMenuBundlePurchaseControl purchaseControl = _purchaseControls.Find(item => item.purchaseNum == pIt.Key);

            if (purchaseControl != null)
            {
                // The type of value depends on the key: an int for Coin, Energy and character
                // unlocks, and a ZGDfiCharacterLevelSetData for level sets. A different boxed type
                // makes the casts in the helpers throw InvalidCastException.
                ZGDfiLocalizedString description = GetDescription(pIt.Key, pIt.Value);
                int pricePremium = GetPricePremium(pIt.Key, pIt.Value);
                string sptIcon = GetSptIcon(pIt.Key, pIt.Value);

                InitPurchaseControl(purchaseControl, description, pricePremium, sptIcon);

                priceTotal += pricePremium;
            }
        }

        priceTotalControl.SetPrice(priceTotal);
        priceBundleControl.SetPrice(_bundle.pricePremium);
        discountControl.SetData(_bundle.discount);
    }

    /// <summary>
    /// Empty because all setup happens in SetData, which receives the bundle.
    /// </summary>
    protected override void DoStart()
    {
    }

    /// <summary>
    /// Waits one frame, then runs the bundle purchase job and polls it once per frame until it is
    /// fetched. Only a successful job notifies bundlePurchaseDelegate; after a failure nothing is
    /// reported and the dialog stays as it is.
    /// </summary>
    IEnumerator CoPurchase()
    {
        yield return null;

        ZIJob jobPurchase = _jobPurchaseFactory.CreateJobPurchaseBundle(_bundle, "Bundle");
        jobPurchase.Begin();
        while (!jobPurchase.isFetched)
        {
            yield return null;
        }

        if (jobPurchase.isSuccessful)
        {
            bundlePurchaseDelegate.HandlePurchase(jobPurchase.isSuccessful);
        }
    }

    /// <summary>
    /// Returns null for None and for any purchase the switch does not list.
    /// </summary>
    private ZGDfiLocalizedString GetDescription(ZGDfiBundlePurchaseNum purchaseNum, object value)
    {
        ZGDfiLocalizedString description = null;

        switch (purchaseNum)
        {
            case ZGDfiBundlePurchaseNum.Coin:
                int coin = (int)value;
                description = ZLocUtility.StringFormat("bundle_coin", coin);
                break;
            case ZGDfiBundlePurchaseNum.Energy:
                int energy = (int)value;
                description = ZLocUtility.StringFormat("bundle_energy", energy);
                break;
            case ZGDfiBundlePurchaseNum.DoubleXp1Week:
                description = ZLocUtility.String("bundle_double_xp_1_week");
                break;
            case ZGDfiBundlePurchaseNum.DoubleXp2Week:
                description = ZLocUtility.String("bundle_double_xp_2_week");
                break;
            case ZGDfiBundlePurchaseNum.DoubleXpMonth:
                description = ZLocUtility.String("bundle_double_xp_month");
                break;
            case ZGDfiBundlePurchaseNum.DoubleCoin:
                description = ZLocUtility.String("bundle_double_coin");
                break;
            case ZGDfiBundlePurchaseNum.CharacterUnlock0:
            case ZGDfiBundlePurchaseNum.CharacterUnlock1:
                // The boxed int is the menu character type. Its full-name key is read from
                // character storage and localized, and the resulting text is wrapped with
                // DevString so it is displayed as it is.
                ZGDfiMenuCharacterType menuCharacterType = (ZGDfiMenuCharacterType)((int)value);
                string characterNameFullKey = _dataStorageCharacter[menuCharacterType].GetValue<string>(TalmeTro.ZDataKey.characterNameFullKey);
                string characterNameFull = ZLocUtility.String(characterNameFullKey).text;
                description = ZLocUtility.DevString(characterNameFull);
                break;
            case ZGDfiBundlePurchaseNum.CharacterLevelSet0:
            case ZGDfiBundlePurchaseNum.CharacterLevelSet1:
                // Uses the storage entry's name rather than a localized key, formatted together
                // with the level into bundle_level_character.
                ZGDfiCharacterLevelSetData characterLevelSetData = (ZGDfiCharacterLevelSetData)value;
                string characterName = _dataStorageCharacter[characterLevelSetData.characterType].name;
                description = ZLocUtility.StringFormat("bundle_level_character", characterLevelSetData.level, characterName);
                break;
            case ZGDfiBundlePurchaseNum.FullGame:
                description = ZLocUtility.String("bundle_full_game");
                break;
            case ZGDfiBundlePurchaseNum.None:
            default:
                break;
        }

        return description;
    }

    /// <summary>
    /// Returns the premium price the item would cost on its own; this price is used for the row
    /// label and for the summed total. It returns 0 for None and for unlisted purchases.
    /// </summary>
    private int GetPricePremium(ZGDfiBundlePurchaseNum purchaseNum, object value)
    {
        int pricePremium = 0;

        switch (purchaseNum)
        {
            case ZGDfiBundlePurchaseNum.Coin:
                pricePremium = GetCoinPackPrice(value);
                break;
            case ZGDfiBundlePurchaseNum.Energy:
                int energy = (int)value;
                // Example: 5 energy costs 5 * 10 = 50.
                pricePremium = energy * 10;
                break;
            case ZGDfiBundlePurchaseNum.DoubleXp1Week:
                // The three double-xp durations map, in order, to the storage entries DoubleXp0,
                // DoubleXp1 and DoubleXp2.
                pricePremium = _dataStorageDoubleXp[ZGDfiDoubleXpType.DoubleXp0].GetValue<int>(TalmeTro.ZDataKey.doubleXpPricePremium);
                break;
            case ZGDfiBundlePurchaseNum.DoubleXp2Week:
                pricePremium = _dataStorageDoubleXp[ZGDfiDoubleXpType.DoubleXp1].GetValue<int>(TalmeTro.ZDataKey.doubleXpPricePremium);
                break;
            case ZGDfiBundlePurchaseNum.DoubleXpMonth:
                pricePremium = _dataStorageDoubleXp[ZGDfiDoubleXpType.DoubleXp2].GetValue<int>(TalmeTro.ZDataKey.doubleXpPricePremium);
                break;
            case ZGDfiBundlePurchaseNum.DoubleCoin:
                // DoubleCoin and FullGame use fixed amounts written in code rather than values
                // read from storage.
                pricePremium = 600;
                break;
            case ZGDfiBundlePurchaseNum.FullGame:
                pricePremium = 1800;
                break;
            case ZGDfiBundlePurchaseNum.CharacterUnlock0:
            case ZGDfiBundlePurchaseNum.CharacterUnlock1:
                ZGDfiMenuCharacterType menuCharacterType = (ZGDfiMenuCharacterType)((int)value);
                pricePremium = _dataStorageCharacter[menuCharacterType].GetValue<int>(TalmeTro.ZDataKey.characterPricePremium);
                break;
            case ZGDfiBundlePurchaseNum.CharacterLevelSet0:
            case ZGDfiBundlePurchaseNum.CharacterLevelSet1:
                // NOTE - Purchase in this bundle is always free.
                pricePremium = 0;
                break;
            case ZGDfiBundlePurchaseNum.None:
            default:
                break;
        }

        return pricePremium;
    }

    /// <summary>
    /// Only character unlocks get an icon. Every other purchase returns an empty string, which
    /// ZGDfiMenuBundlePurchaseControl.SetData treats as leaving the sprite unchanged.
    /// </summary>
    private string GetSptIcon(ZGDfiBundlePurchaseNum purchaseNum, object value)
    {
        string sptIcon = string.Empty;
        if (purchaseNum == ZGDfiBundlePurchaseNum.CharacterUnlock0 || purchaseNum == ZGDfiBundlePurchaseNum.CharacterUnlock1)
        {
            ZGDfiMenuCharacterType menuCharacterType = (ZGDfiMenuCharacterType)((int)value);
            sptIcon = _characterIconData[menuCharacterType];
        }
        return sptIcon;
    }

    /// <summary>
    /// Fills the control's labels and icon, then makes the control visible by restoring its scale
    /// to one.
    /// </summary>
    static private void InitPurchaseControl(ZGDfiMenuBundlePurchaseControl purchaseControl, ZGDfiLocalizedString description, int pricePremium, string sptIcon = "")
    {
        purchaseControl.SetData(description, pricePremium, sptIcon);
        purchaseControl.Activate();
    }

	/// <summary>
	/// Walks the coin pack types in the order ZEnum.GetValues returns them and takes the price of
	/// the first pack holding at least the requested coins. Example: with packs of 1000 and 5000
	/// coins, a request of 3000 gets the second pack's price; a request above every pack returns 0.
	/// </summary>
	private int GetCoinPackPrice(object value)
	{
		int pricePremium = 0;

		int coinCount = (int)value;
		foreach (ZGDfiMenuCoinPackType menuCoinPackType in ZEnum.GetValues(typeof(ZGDfiMenuCoinPackType)))
		{
			ZGDfiMenuDataStorageCoinPack.DataCoinPack item = _dataStorageCoin[menuCoinPackType];
            int itemCoinCount = item.GetValue<int>(TalmeTro.ZDataKey.coinPackCoinCount);
            if (itemCoinCount >= coinCount)
			{
				pricePremium = item.GetValue<int>(TalmeTro.ZDataKey.coinPackPricePremium);
				break;
			}
		}
		return pricePremium;
	}

    #region ZGDfiIButtonDelegate<ZGDfiMenuBundlePurchaseBtn.BtnType> implementation

    /// <summary>
    /// Each click on Purchase starts its own CoPurchase coroutine.
    /// </summary>
    public void OnClick(ZGDfiMenuBundlePurchaseBtn.BtnType buttonType, object buttonTag)
    {
        switch (buttonType)
        {
            case ZGDfiMenuBundlePurchaseBtn.BtnType.Cancel:
                bundlePurchaseDelegate.HandlePurchase(false);
                break;
            case ZGDfiMenuBundlePurchaseBtn.BtnType.Purchase:
                StartCoroutine(CoPurchase());
                break;
            default:
                break;
        }
    }

    public void OnPress(ZGDfiMenuBundlePurchaseBtn.BtnType buttonType, bool isPressed)
    {
    }

    #endregion
}
