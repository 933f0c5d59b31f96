/*
 * Drives the premium bank panel. On show it refreshes the pack cells, may show a one-time alert,
 * and binds a label to the promotion-activated profile process while filling in the active
 * promotion's description. Hiding only detaches that label. Two dispatcher events repeat the same
 * refresh while the panel exists, and their handlers are removed on destroy only if the dispatcher
 * still exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JalriNor;
using JalriNor.Skeleton;
using JalriNor.Unity3d;
using UnityEngine;
using TalmeTro;

internal class ZGDfiMenuPanelBankPremiumController : ZGDfiMenuPanelBaseController
{
	/// <summary>
	/// Maps each promotion to its localization key; the map is filled in DoStart, so a promotion
	/// missing from it makes the lookup in UpdateData throw.
	/// </summary>
	private Dictionary<ZGDfiPromotionNum, string> _promotionNameKeys = new Dictionary<ZGDfiPromotionNum, string>();
	public ZGDfiLabelProfileProcess lblPromotionProfileProcess;
	public ZGDfiMenuPanelPremiumPackView panelPremiumPackView;
	public ZGDfiLabel lblPromotion;
	public override ZGDfiMenuPanelType panelType {get {return ZGDfiMenuPanelType.BankPremium;}}
	protected override Vector3 anchorOffsetActive {get {return new Vector2(-0.055f, -0.6f);}}
	protected override Vector3 anchorOffsetPassive {get {return new Vector2(-55.055f, -0.6f);}}
	protected override Vector3 localPosActive {get {return new Vector3(-164f, 150f);}}
	protected override Vector3 localPosPassive {get {return new Vector3(-10164f, 150f);}}

	protected override void DoStart()
	{
		_promotionNameKeys.Add(ZGDfiPromotionNum.None, string.Empty);
		_promotionNameKeys.Add(ZGDfiPromotionNum.PremiumX2, "menu_bank_promotion_desc_premium_x2");
		_promotionNameKeys.Add(ZGDfiPromotionNum.PremiumX3, "menu_bank_promotion_desc_premium_x3");
		_promotionNameKeys.Add(ZGDfiPromotionNum.PremiumX4, "menu_bank_promotion_desc_premium_x4");
		_promotionNameKeys.Add(ZGDfiPromotionNum.Character, "menu_bank_promotion_desc_character");
		_promotionNameKeys.Add(ZGDfiPromotionNum.DoubleXpMonth, "menu_bank_promotion_desc_double_xp_month");

		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventProfileProcessBegin += this.OnProfileProcessBegin;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventPromotionActivatedProcessEnd += this.OnPromotionActivatedProcessEnd;
	}

	protected override void DoOnDestroy()
	{
		// Checking hasInstance first avoids requesting sharedInstance once the dispatcher is gone
		// during teardown.
		if (ZScriptEgoist<ZGDfiEventDispatcher>.hasInstance) {
			ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventProfileProcessBegin -= this.OnProfileProcessBegin;
			ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventPromotionActivatedProcessEnd -= this.OnPromotionActivatedProcessEnd;
		}
	}

	protected override void DoShow(object context)
	{
		panelPremiumPackView.UpdateCellsStates();
		// The alert coroutine runs alongside the rest of DoShow, which does not wait for it.
		if (ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.promotionIsCompleteAheadTime) {
			StartCoroutine(CoShowAlert());
		}
		this.UpdateData(true);
	}

	protected override void DoHide()
	{
		this.UpdateData(false);
	}

	private IEnumerator CoShowAlert()
	{
		var jobShowAlert = new ZGDfiJobShowAlert(
			TalmeTro.ZLocUtility.String("alert_view_title_promotion_complete_ahead_time"),
			TalmeTro.ZLocUtility.String("alert_view_message_promotion_complete_ahead_time"),
			-1,
			true,
			new ZGDfiLocalizedString[1]{TalmeTro.ZLocUtility.String("menu_btn_ok")}
		);
		jobShowAlert.Begin();

		while (!jobShowAlert.isFetched) {
			yield return null;
		}
		// Clearing and saving the flag after the alert is fetched keeps DoShow from starting it
		// again.
		ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.promotionIsCompleteAheadTime = false;
		ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();
	}
	
	private void UpdateData(bool shouldObserve)
	{
		var profileProcess = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.TryGetProcess("processs_promotion_activated");

		if (profileProcess != null) {

			// Ending any current observation before starting again keeps repeated calls from show
			// and from both events from observing twice; with shouldObserve false the label is
			// only detached.
			if (lblPromotionProfileProcess.isActive) {
				lblPromotionProfileProcess.EndObserve(profileProcess);
			}

			if (shouldObserve && !lblPromotionProfileProcess.isActive) {
				lblPromotionProfileProcess.StartObserve(profileProcess);
			}
		}

		ZGDfiLocalizedString promotion = null;

		// With no promotion, or with PromotionNum None, the label gets an empty developer string,
		// which clears any earlier text.
		if ((ZScriptEgoist<ZGDfiPromotionManager>.sharedInstance.promotion != null) && ZScriptEgoist<ZGDfiPromotionManager>.sharedInstance.promotion.promotionNum != ZGDfiPromotionNum.None) {
			ZGDfiPromotionNum num = ZScriptEgoist<ZGDfiPromotionManager>.sharedInstance.promotion.promotionNum;
			string ketNum = _promotionNameKeys[num];
			promotion = TalmeTro.ZLocUtility.String(ketNum);
		} else {
			promotion = TalmeTro.ZLocUtility.DevString(string.Empty);
		}
		lblPromotion.SetLocalizedText(promotion);
	}

	private void OnProfileProcessBegin(TalmeTro.ZProfileProcess profileProcess)
	{

		// Only the promotion process refreshes the panel; the id must match the literal used in
		// UpdateData.
		if (profileProcess.processId == "processs_promotion_activated") {
			this.UpdateData(true);
		}
	}

	private void OnPromotionActivatedProcessEnd()
	{
		this.UpdateData(true);
	}
}
