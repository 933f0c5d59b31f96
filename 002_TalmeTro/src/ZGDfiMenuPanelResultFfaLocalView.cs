/*
 * Acts as data source and delegate for a table view listing local free-for-all results.
 * SetDataAndReload replaces the result list and reloads the table. The table then asks for the row
 * count and builds each row through GetTableViewCell. Start takes the table view from this object,
 * so it must run before either reload method.
 */
using System.Collections.Generic;
using UnityEngine;
using TalmeTro;

class ZGDfiMenuPanelResultFfaLocalView
	: MonoBehaviour,
	ZGDfiITableViewDataSource, ZGDfiITableViewDelegate
{
	public GameObject prefabCell;
	
	private ZGDfiTableView _tableView;
	private List<ZGDfiMenuScreenResultFfaLocalController.DataResult> _dataResults = new List<ZGDfiMenuScreenResultFfaLocalController.DataResult>();

	public void Start()
	{
		_tableView = GetComponent<ZGDfiTableView>();
	}
	
	public void SetDataAndReload(List<ZGDfiMenuScreenResultFfaLocalController.DataResult> dataResults)
	{
		_dataResults = dataResults;
		_tableView.Reload();
	}
	
	public void ReloadData()
	{
		_tableView.Reload();
	}

	public ZGDfiTableViewCell GetTableViewCell(ZGDfiTableView tableView,  int index)
	{
		// Each call creates a fresh cell from the prefab.
		var obj = (GameObject)Instantiate(prefabCell);
		var dataResult = _dataResults[index];
		var cell = obj.GetComponent<ZGDfiMenuPanelResultFfaLocalCell>();
		cell.SetData(dataResult, index % 2 == 0);
		return cell;
	}
	
	public int numberOfCellsInTableView
	{
		get
		{
			return _dataResults.Count;
		}
	}
	
	public void OnTrySelectCell(ZGDfiTableView tableView, int index, out bool shouldBeSelected)
	{
		// Rows can never be selected.
		shouldBeSelected = false;
	}
	
	public void OnDidTableChangeSelection(ZGDfiTableView tableView)
	{
	}
}
