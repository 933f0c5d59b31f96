/*
 * Serves the premium bank table the same way as the coin pack view, mapping each index to a
 * storage element and to the child at that index. A purchase records the current promotion, runs a
 * purchase job polled each frame, and on success refreshes every cell's controls. The bank panel
 * also calls that refresh when it is shown.
 */
using System.Collections;
using System.Collections.Generic;
using JalriNor;
using JalriNor.Skeleton;
using JalriNor.Unity3d;
using UnityEngine;
using TalmeTro;

internal class ZGDfiMenuPanelPremiumPackView : MonoBehaviour, ZGDfiIMenuPanelPremiumPackPurchaseDelegate, ZGDfiITableViewDataSource, ZGDfiITableViewDelegate
{
	private ZGDfiMenuDataStoragePremiumPack _dataStoragePremiumPack;
	private ZGDfiMenuJobPurchaseFactory _jobPurchaseFactory;
	private Transform _trTable;

	public void Start()
	{
		_trTable = gameObject.transform.Find("table");
		// Start must run before UpdateCellsStates, since the table transform is cached here.
		_dataStoragePremiumPack = GameObject.Find("!context").GetComponent<ZGDfiMenuDataStoragePremiumPack>();
		_jobPurchaseFactory = GameObject.Find("!context").GetComponent<ZGDfiMenuJobPurchaseFactory>();
	}

	public void UpdateCellsStates()
	{
		// Each child of the table must carry a premium pack cell script.
		for (var i = 0; i < numberOfCellsInTableView; i++) {
			var trCell = _trTable.transform.GetChild(i);
			var menuPanelPremiumPackViewCell = trCell.gameObject.TryGetScriptOfType<ZGDfiMenuPanelPremiumPackViewCell>();
			menuPanelPremiumPackViewCell.UpdateControlsStates();
		}
	}
	
	private IEnumerator CoPurchase(ZGDfiMenuPremiumPackType premiumPackType)
	{
		// A missing promotion object counts as None.
		ZGDfiPromotionNum promotion = ZScriptEgoist<ZGDfiPromotionManager>.sharedInstance.promotion != null
			? ZScriptEgoist<ZGDfiPromotionManager>.sharedInstance.promotion.promotionNum
			: ZGDfiPromotionNum.None;
		
		// The promotion is read when the purchase starts, so a change during the purchase does not
		// affect this job.
		var jobPurchasePremiumPack = _jobPurchaseFactory.CreateJobPurchasePremiumPack(premiumPackType, promotion, "Bank");
		jobPurchasePremiumPack.Begin();
		
		while (!jobPurchasePremiumPack.isFetched) {
			yield return null;
		}

		// A failed purchase leaves the cells as they are.
		if (jobPurchasePremiumPack.isSuccessful) {
			UpdateCellsStates();
		}
	}

	#region ZGDfiITableViewDataSource

	public ZGDfiTableViewCell GetTableViewCell(ZGDfiTableView tableView, int index)
	{
		var dataPremiumPack = _dataStoragePremiumPack.GetElementAtIndex(index);
		var trCell = _trTable.transform.GetChild(index);
		
		var menuPanelBankPremiumViewCell = trCell.gameObject.TryGetScriptOfType<ZGDfiMenuPanelPremiumPackViewCell>();
		menuPanelBankPremiumViewCell.SetData(dataPremiumPack);
		return menuPanelBankPremiumViewCell;
	}

	public int numberOfCellsInTableView {
		get {return _trTable.childCount;}
	}

	#endregion

	#region ZGDfiITableViewDelegate

	public void OnTrySelectCell(ZGDfiTableView tableView, int index, out bool shouldBeSelected)
	{
		// Cells are never selectable; purchases arrive through HandlePackPurchase instead.
		shouldBeSelected = false;
	}

	public void OnDidTableChangeSelection(ZGDfiTableView tableView)
	{
	}

	#endregion

	#region ZGDfiIMenuPanelPremiumPackPurchaseDelegate

	public void HandlePackPurchase(ZGDfiMenuPremiumPackType premiumPackType)
	{
		StartCoroutine(CoPurchase(premiumPackType));
	}

	#endregion
}
