/*
 * Table cell that shows one premium pack offer and forwards purchase button clicks. DoAwake finds
 * the labels and pack sprite by child path, the purchase storage on the "!context" object and the
 * purchase delegate on goPremiumPackPurchaseDelegate, and fills the table of promotion
 * localization keys. SetData fills price, premium count, remark, free percent and sprite from the
 * pack. UpdateControlsStates then shows either the promotion or the remark, based on the promotion
 * manager's current state, so it should run after SetData has set the remark label. A click on any
 * of the cell's buttons asks the delegate to buy the stored pack type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using JalriNor;
using JalriNor.Skeleton;

using Toaster;


using JalriNor.Unity3d;
using JalriNor.Unity3ddebug;

using HotFixHeaders;


using FF.Utility;

internal class ZGDfiMenuPanelPremiumPackViewCell : ZGDfiTableViewCell, ZGDfiIButtonDelegate<ZGDfiMenuPanelPremiumPackViewBtn.BtnType> {
  public GameObject goPremiumPackPurchaseDelegate;
  private ZGDfiMenuDataStoragePurchase _dataStoragePurchase;
  private ZGDfiMenuDataStoragePremiumPack.DataPremiumPack _dataPremiumPack;
  private ZGDfiIMenuPanelPremiumPackPurchaseDelegate _premiumPackPurchaseDelegate;
  private ZGDfiLabel _lblPrice, _lblPremium, _lblPremiumFree, _lblRemark, _lblPromotion;
  private UISprite _sptPremiumPack;
  /// <summary>
  /// UpdateControlsStates indexes this table directly, so each promotion value GetPromotionNum can
  /// return needs an entry here or the lookup throws.
  /// </summary>
  private readonly Dictionary<ZGDfiPromotionNum, string> _promotionKeys = new Dictionary<ZGDfiPromotionNum, string>();
  protected override void DoAwake() {
    this._lblPremium = transform.Find("container_premium_pack_price/lbl_premium").GetComponent<ZGDfiLabel>();
    this._lblPremiumFree = transform.Find("container_free/lbl_free").GetComponent<ZGDfiLabel>();
    this._lblRemark = transform.Find("container_remark/lbl_remark").GetComponent<ZGDfiLabel>();
    this._lblPromotion = transform.Find("container_promotion/lbl_promotion").GetComponent<ZGDfiLabel>();
    this._sptPremiumPack = transform.Find("spt_premium_pack").GetComponent<UISprite>();
    this._lblPrice = transform.Find("btn_purchase/label").GetComponent<ZGDfiLabel>();
    // Purchase storage is taken from the scene object named "!context", which must exist when the
    // cell wakes.
    this._dataStoragePurchase = GameObject.Find("!context").GetComponent<ZGDfiMenuDataStoragePurchase>();
    this._premiumPackPurchaseDelegate = this.goPremiumPackPurchaseDelegate.TryGetScriptOfType<ZGDfiIMenuPanelPremiumPackPurchaseDelegate>();
    // None maps to an empty key, so the promotion label can still be set while its container is
    // hidden.
    this._promotionKeys.Add(ZGDfiPromotionNum.None, string.Empty);
    this._promotionKeys.Add(ZGDfiPromotionNum.PremiumX2, "menu_bank_promotion_premium_x2");
    this._promotionKeys.Add(ZGDfiPromotionNum.PremiumX3, "menu_bank_promotion_premium_x3");
    this._promotionKeys.Add(ZGDfiPromotionNum.PremiumX4, "menu_bank_promotion_premium_x4");
    this._promotionKeys.Add(ZGDfiPromotionNum.Character, "menu_bank_promotion_character");
    this._promotionKeys.Add(ZGDfiPromotionNum.DoubleXpMonth, "menu_bank_promotion_double_xp_month");
  }
  public void SetData(ZGDfiMenuDataStoragePremiumPack.DataPremiumPack dataPremiumPack) {
    this._dataPremiumPack = dataPremiumPack;
    var percentFree = this._dataPremiumPack.GetValue<System.Int32>(TalmeTro.ZDataKey.premiumPackPercentFree);
    this._lblRemark.SetLocalizedText(TalmeTro.ZLocUtility.String(this._dataPremiumPack.GetValue<System.String>(TalmeTro.ZDataKey.premiumPackRemarkKey)));

    // The free container is shown only for a positive percent; at 0 it is hidden and its label is
    // not updated below.
    ZGDfiMenuTools.SetChildActiveRecursively(gameObject, "container_free", percentFree > 0);
    // The price text comes from the purchase storage, looked up by the pack type's enum id.
    var coins = ZGDfiMenuUtility.GetPriceLocalCurrency(this._dataStoragePurchase, this._dataPremiumPack.premiumPackType.ToEnumId());
    this._lblPrice.text = coins;

    var premiumCount = _dataPremiumPack.GetValue<int>(TalmeTro.ZDataKey.premiumPackPremiumCount);
    _lblPremium.text = string.Format("{0}", premiumCount);
	// Only a positive percent rewrites the free label; otherwise it keeps its old text inside the
	// hidden container.
	if(percentFree > 0) {
    _lblPremiumFree.SetLocalizedText(TalmeTro.ZLocUtility.StringFormat("menu_store_free", percentFree));
	}
    this._sptPremiumPack.spriteName = string.Format("{0}", this._dataPremiumPack.GetValue<System.String>(TalmeTro.ZDataKey.premiumPackSpt));
  }
  public void UpdateControlsStates() {
    var promotionNum = GetPromotionNum();
    var isPromotion = promotionNum != ZGDfiPromotionNum.None;
    // The remark is shown only when its label has text and no promotion is running; e.g. with
    // PremiumX2 active the promotion shows and the remark hides, even if it has text.
    var isRemark = !string.IsNullOrEmpty(this._lblRemark.text) && (!isPromotion);

    ZGDfiMenuTools.SetChildActiveRecursively(gameObject, "container_remark", isRemark ? true : false);
    ZGDfiMenuTools.SetChildActiveRecursively(gameObject, "container_promotion", isPromotion ? true : false);

    var promotionKey = this._promotionKeys[promotionNum];
    this._lblPromotion.SetLocalizedText(TalmeTro.ZLocUtility.String(promotionKey));
  }
  /// <summary>
  /// Returns None when the promotion manager has no current promotion.
  /// </summary>
  private static ZGDfiPromotionNum GetPromotionNum() {
    var result = ZGDfiPromotionNum.None;
    if(ZScriptEgoist<ZGDfiPromotionManager>.sharedInstance.promotion != null) {
      result = ZScriptEgoist<ZGDfiPromotionManager>.sharedInstance.promotion.promotionNum;
    }
    return result;
  }
  #region ZGDfiIButtonDelegate implementation
  /// <summary>
  /// The button type is ignored, so any of the cell's buttons buys the stored pack.
  /// </summary>
  public void OnClick(ZGDfiMenuPanelPremiumPackViewBtn.BtnType buttonType, System.Object buttonTag) {
      this._premiumPackPurchaseDelegate.HandlePackPurchase(this._dataPremiumPack.premiumPackType);
  }
  public void OnPress(ZGDfiMenuPanelPremiumPackViewBtn.BtnType buttonType, bool isPressed) {}
  #endregion
}
