/*
 * Fills a trait table whose cells are the existing children of the "table" transform, giving each
 * the stored data for its trait type and the current character. Start resolves the delegate, the
 * table transform, the trait storage on "!context" and the table view; ReloadData then refreshes
 * every cell for a new character. Upgrade requests reaching this class are passed on to the outer
 * delegate.
 */
using UnityEngine;
using FF.Utility;
using JalriNor.Unity3d;

class ZGDfiMenuPanelTraitUpgrade : MonoBehaviour, ZGDfiIMenuPanelTraitUpgradeDelegate, ZGDfiITableViewDataSource, ZGDfiITableViewDelegate
{
	public GameObject goTraitUpgradeDelegate;
	
	ZGDfiIMenuPanelTraitUpgradeDelegate _traitUpgradeDelegate;
	
	ZGDfiMenuDataStorageTrait _dataStorageTrait;
	
	ZGDfiTableView _tableViewTrait;
	
	Transform _trTable;

	ZGDfiMenuCharacterType _characterType = ZGDfiMenuCharacterType.None;

	public void Start()
	{
		_traitUpgradeDelegate = goTraitUpgradeDelegate.TryGetScriptOfType<ZGDfiIMenuPanelTraitUpgradeDelegate>();
		
		_trTable = gameObject.transform.Find("table");
		
		_dataStorageTrait = GameObject.Find("!context").GetComponent<ZGDfiMenuDataStorageTrait>();
		
		_tableViewTrait = GetComponent<ZGDfiTableView>();
	}

	public void ReloadData(ZGDfiMenuCharacterType characterType)
	{
		_characterType = characterType;

		// The count is the table's child count, so each child cell is refreshed in place rather
		// than rebuilt.
		for (var i = 0; i < numberOfCellsInTableView; i++)
		{
			var cell = _tableViewTrait.GetCellAtIndex(i);
			var cellTrait = cell as ZGDfiMenuPanelTraitUpgradeCell;
			
			var traitType = cellTrait.traitType;

			var dataTrait = _dataStorageTrait[traitType];
			cellTrait.SetDataTrait(dataTrait, _characterType);
		}
	}

	public ZGDfiTableViewCell GetTableViewCell(ZGDfiTableView tableView, int index)
	{
		// No cells are instantiated: index i is the i-th child of the table transform.
		var trCell = _trTable.transform.GetChild(index);
		var cell = trCell.gameObject.TryGetScriptOfType<ZGDfiMenuPanelTraitUpgradeCell>();
		
		var traitType = cell.traitType;
		
		var dataTrait = _dataStorageTrait[traitType];
		cell.SetDataTrait(dataTrait, _characterType);
				
		return cell;
	}
	
	public int numberOfCellsInTableView
	{
		get
		{
			return _trTable.childCount;
		}
	}
	
	public void OnTrySelectCell(ZGDfiTableView tableView, int index, out bool shouldBeSelected)
	{
		shouldBeSelected = true;
	}
	
	public void OnDidTableChangeSelection(ZGDfiTableView tableView)
	{
		if (tableView.selectedCellIndeces.Count == 1)
		{
			var cell = tableView.selectedCells[0];
			var trait = cell.gameObject.GetComponent<ZGDfiMenuPanelTraitUpgradeCell>();
		}
	}

	/// <summary>
	/// Forwards unchanged to the delegate resolved in Start.
	/// </summary>
	public void HandleTraitUpgrade(ZGDfiMenuTraitType traitType)
	{
		_traitUpgradeDelegate.HandleTraitUpgrade(traitType);
	}
}
