/*
 * Shows one coin pack with its price, coin count, optional remark and optional free-bonus
 * percentage, and forwards a purchase click to a delegate found on an inspector-set object.
 * DoAwake caches the child widgets, SetData fills them from the pack record, and OnClick uses the
 * pack type stored by the last SetData.
 */
using System;
using JalriNor;
using JalriNor.Unity3d;
using UnityEngine;
using TalmeTro;

internal class ZGDfiMenuPanelCoinPackViewCell : ZGDfiTableViewCell, ZGDfiIButtonDelegate<ZGDfiMenuPanelCoinPackViewBtn.BtnType>
{
	public GameObject goCoinPackPurchaseDelegate;
	private ZGDfiMenuDataStoragePurchase _dataStoragePurchase;
	private ZGDfiMenuDataStorageCoinPack.DataCoinPack _dataCoinPack;
	private ZGDfiIMenuPanelCoinPackPurchaseDelegate _coinPackPurchaseDelegate;
	private ZGDfiLabel _lblPrice;
	private ZGDfiLabel _lblCoin;
	private ZGDfiLabel _lblCoinFree;
	private ZGDfiLabel _lblRemark;
	private UISprite _sptCoinPack;


	protected override void DoAwake()
	{
		var lblCoin = transform.Find("container_coin_pack_price/lbl_coin");
		_lblCoin = lblCoin.GetComponent<ZGDfiLabel>();
		var lblFree = transform.Find("container_free/lbl_free");
		_lblCoinFree = lblFree.GetComponent<ZGDfiLabel>();
		var lblRemark = transform.Find("container_remark/lbl_remark");
		_lblRemark = lblRemark.GetComponent<ZGDfiLabel>();
		var sptCoinPack = transform.Find("spt_coin_pack");
		_sptCoinPack = sptCoinPack.GetComponent<UISprite>();
		// The delegate script is taken from goCoinPackPurchaseDelegate, which must be assigned in
		// the inspector.
		_coinPackPurchaseDelegate = goCoinPackPurchaseDelegate.TryGetScriptOfType<ZGDfiIMenuPanelCoinPackPurchaseDelegate>();
		var lblPrice = transform.Find("btn_purchase/label");
		_lblPrice = lblPrice.GetComponent<ZGDfiLabel>();
	}

	protected override void DoStart()
	{
		_dataStoragePurchase = GameObject.Find("!context").GetComponent<ZGDfiMenuDataStoragePurchase>();
	}

	public void SetData(ZGDfiMenuDataStorageCoinPack.DataCoinPack dataCoinPack)
	{
		_dataCoinPack = dataCoinPack;
		var promotionValue = dataCoinPack.GetValue<int>(ZDataKey.coinPackPercentFree);
		_lblRemark.SetLocalizedText(TalmeTro.ZLocUtility.String(dataCoinPack.GetValue<string>(ZDataKey.coinPackRemarkKey)));
		// The remark container shows only when the localized remark text is non-empty, so a remark
		// that localizes to nothing hides it.
		var isVisibleRemark = !string.IsNullOrEmpty(_lblRemark.text);
		ZGDfiMenuTools.SetChildActiveRecursively(gameObject, "container_remark", isVisibleRemark);
		// The free bonus shows only for a positive percentage; for example, 0 hides it, and its
		// label is not rewritten.
		ZGDfiMenuTools.SetChildActiveRecursively(gameObject, "container_free", (promotionValue > 0));
		var premium = dataCoinPack.GetValue<int>(ZDataKey.coinPackPricePremium);
		// The price is shown as a raw premium count, passed as a developer string instead of a
		// localization key.
		_lblPrice.SetLocalizedText(TalmeTro.ZLocUtility.DevString(premium.ToString()));
		var coinValue = dataCoinPack.GetValue<int>(ZDataKey.coinPackCoinCount);
		_lblCoin.text = string.Format("{0}", coinValue);

		if (promotionValue > 0) {
			_lblCoinFree.SetLocalizedText(TalmeTro.ZLocUtility.StringFormat("menu_store_free", promotionValue));
		}
		_sptCoinPack.spriteName = string.Format("{0}", dataCoinPack.GetValue<string>(ZDataKey.coinPackSpt));
	}

	#region ZGDfiIButtonDelegate
	
	public void OnClick(ZGDfiMenuPanelCoinPackViewBtn.BtnType buttonType, object buttonTag)
	{
		// Every button type triggers the purchase, because the button type is not checked.
		_coinPackPurchaseDelegate.HandlePackPurchase(_dataCoinPack.coinPackType);
	}
	
	public void OnPress(ZGDfiMenuPanelCoinPackViewBtn.BtnType buttonType, bool isPressed)
	{
	}
	#endregion
}
