/*
 * Serves the coin bank table. Each table index maps to both a data storage element and the child
 * transform at the same index. A cell's purchase request starts a coin pack purchase job that is
 * polled each frame until fetched. Selection is always refused.
 */
using System.Collections;
using System.Collections.Generic;
using JalriNor;
using JalriNor.Unity3d;
using UnityEngine;
using TalmeTro;

internal class ZGDfiMenuPanelCoinPackView : MonoBehaviour, ZGDfiIMenuPanelCoinPackPurchaseDelegate, ZGDfiITableViewDataSource, ZGDfiITableViewDelegate
{
	private ZGDfiMenuDataStorageCoinPack _dataStorageCoinPack;
	private ZGDfiMenuJobPurchaseFactory _jobPurchaseFactory;
	private Transform _trTable;

	public void Start()
	{
		_trTable = gameObject.transform.Find("table");
		// Both services are fetched from a scene object named !context, which must exist when
		// Start runs.
		_dataStorageCoinPack = GameObject.Find("!context").GetComponent<ZGDfiMenuDataStorageCoinPack>();
		_jobPurchaseFactory = GameObject.Find("!context").GetComponent<ZGDfiMenuJobPurchaseFactory>();
	}

	private void TryPurchase(ZGDfiMenuCoinPackType coinPackType)
	{
		StartCoroutine(CoPurchase(coinPackType));
	}

	private IEnumerator CoPurchase(ZGDfiMenuCoinPackType coinPackType)
	{
		var jobPurchaseCoinPack = _jobPurchaseFactory.CreateJobPurchaseCoinPackPremium(coinPackType, "Bank", false);
		jobPurchaseCoinPack.Begin();

		// Nothing is done with the result; the wait only keeps the job polled in this coroutine.
		while (!jobPurchaseCoinPack.isFetched) {
			yield return null;
		}
	}

	#region ZGDfiITableViewDataSource

	public ZGDfiTableViewCell GetTableViewCell(ZGDfiTableView tableView, int index)
	{
		// Data order and child order must line up, because the cell count comes from the child
		// count and not from storage.
		var dataCoinPack = _dataStorageCoinPack.GetElementAtIndex(index);
		var trCell = _trTable.transform.GetChild(index);

		var menuPanelCoinPackViewCell = trCell.gameObject.TryGetScriptOfType<ZGDfiMenuPanelCoinPackViewCell>();
		menuPanelCoinPackViewCell.SetData(dataCoinPack);
		return menuPanelCoinPackViewCell;
	}

	public int numberOfCellsInTableView {
		get {return _trTable.childCount;}
	}

	#endregion
	
	#region ZGDfiITableViewDelegate

	public void OnTrySelectCell(ZGDfiTableView tableView, int index, out bool shouldBeSelected)
	{
		shouldBeSelected = false;
	}

	public void OnDidTableChangeSelection(ZGDfiTableView tableView)
	{
	}

	#endregion

	#region ZGDfiIMenuPanelCoinPackPurchaseDelegate

	public void HandlePackPurchase(ZGDfiMenuCoinPackType coinPackType)
	{
		this.TryPurchase(coinPackType);
	}

	#endregion
}
