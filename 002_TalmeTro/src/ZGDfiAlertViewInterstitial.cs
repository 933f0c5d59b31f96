/*
 * Alert view that offers one premium purchase, chosen by interstitialType. On start it gets the
 * job factory and the double-xp and character storages from the "!context" object, reads the price
 * for the type, and shows the price control only when that price is above zero. A Purchase click
 * runs the matching purchase job in a coroutine and hides the view once the job succeeds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using JalriNor;
using JalriNor.Unity3d;

using NorroRel;
using NorroRelTypeEnum;
using TalmeTro;

class ZGDfiAlertViewInterstitial : ZGDfiAlertView, ZGDfiIButtonDelegate<ZGDfiMenuInterstitialPurchaseBtn.BtnType>
{
    public ZGDfiMenuInterstitialType interstitialType;
    public ZGDfiMenuPricePremiumControl pricePremiumControl;

    private ZGDfiMenuJobPurchaseFactory _jobPurchaseFactory;
    private ZGDfiMenuDataStorageDoubleXp _dataStorageDoubleXp;
    private ZGDfiMenuDataStorageCharacter _dataStorageCharacter;

    protected override void DoStart()
    {
        _jobPurchaseFactory = GameObject.Find("!context").GetComponent<ZGDfiMenuJobPurchaseFactory>();
        _dataStorageDoubleXp = GameObject.Find("!context").GetComponent<ZGDfiMenuDataStorageDoubleXp>();
        _dataStorageCharacter = GameObject.Find("!context").GetComponent<ZGDfiMenuDataStorageCharacter>();

        // Types that GetPricePremium does not handle yield 0, so their price control is hidden.
        int pricePremium = GetPricePremium(interstitialType);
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

    /// <summary>
    /// Polls the job once per frame; after a failure the view stays open and nothing else happens.
    /// </summary>
    IEnumerator CoPurchase()
    {
        ZIJob jobPurchase = _jobPurchaseFactory.CreateJobPurchaseInterstitial(interstitialType);
        jobPurchase.Begin();
        while (!jobPurchase.isFetched)
        {
            yield return null;
        }

        if (jobPurchase.isSuccessful)
        {
            Hide();
        }
    }

    /// <summary>
    /// Character types are priced from the character storage and DoubleXp1 from the double-xp
    /// storage; every other type returns 0.
    /// </summary>
    private int GetPricePremium(ZGDfiMenuInterstitialType interstitialType)
    {
        int pricePremium = 0;
        switch (interstitialType)
        {
            case ZGDfiMenuInterstitialType.Wolf:
                pricePremium = GetPriceCharacter(NorroRel.ZCharacterType.Wolf);
                break;
            case ZGDfiMenuInterstitialType.Grim:
                pricePremium = GetPriceCharacter(NorroRel.ZCharacterType.Grim);
                break;
            case ZGDfiMenuInterstitialType.Vampire:
                pricePremium = GetPriceCharacter(NorroRel.ZCharacterType.Vampire);
                break;
            case ZGDfiMenuInterstitialType.Bigfoot:
                pricePremium = GetPriceCharacter(NorroRel.ZCharacterType.Bigfoot);
                break;
            case ZGDfiMenuInterstitialType.DoubleXp1:
                pricePremium = GetPriceDoubleXp(ZGDfiDoubleXpType.DoubleXp1);
            break;
            default:
                break;
        }

        return pricePremium;
    }

    private int GetPriceCharacter(NorroRel.ZCharacterType characterType)
    {
        // Converts the shared character enum to the menu enum before the storage lookup.
        return _dataStorageCharacter[characterType.ToMenuCharacterType()].GetValue<int>(TalmeTro.ZDataKey.characterPricePremium);
    }

    private int GetPriceDoubleXp(ZGDfiDoubleXpType doubleXpType)
    {
		return _dataStorageDoubleXp[doubleXpType].GetValue<int>(TalmeTro.ZDataKey.doubleXpPricePremium);
    }

    #region ZGDfiIButtonDelegate<ZGDfiMenuInterstitialPurchaseBtn.BtnType> implementation

    public void OnClick(ZGDfiMenuInterstitialPurchaseBtn.BtnType buttonType, object buttonTag)
    {
        switch (buttonType)
        {
            case ZGDfiMenuInterstitialPurchaseBtn.BtnType.Purchase:
                StartCoroutine(CoPurchase());
                break;
            default:
                break;
        }
    }

    public void OnPress(ZGDfiMenuInterstitialPurchaseBtn.BtnType buttonType, bool isPressed)
    {
    }

    #endregion
}
