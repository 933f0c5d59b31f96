using UnityEngine;
using FF.Utility;
using JalriNor.Unity3d;

/// <summary>
/// Trait list panel. Its cells are the existing children of "table", and each cell supplies its own
/// trait type.
/// </summary>
class SyviLiaMenuPanelTraitUpgrade : MonoBehaviour, SyviLiaIMenuPanelTraitUpgradeDelegate, SyviLiaITableViewDataSource, SyviLiaITableViewDelegate
{
	public GameObject goTraitUpgradeDelegate;
	
	SyviLiaIMenuPanelTraitUpgradeDelegate _traitUpgradeDelegate;
	
	SyviLiaMenuDataStorageTrait _dataStorageTrait;
	
	SyviLiaTableView _tableViewTrait;
	
	Transform _trTable;

	SyviLiaMenuCharacterType _characterType = SyviLiaMenuCharacterType.None;

	public void Start()
	{
		_traitUpgradeDelegate = goTraitUpgradeDelegate.TryGetScriptOfType<SyviLiaIMenuPanelTraitUpgradeDelegate>();
		
		_trTable = gameObject.transform.Find("table");
		
		_dataStorageTrait = GameObject.Find("!context").GetComponent<SyviLiaMenuDataStorageTrait>();
		
		_tableViewTrait = GetComponent<SyviLiaTableView>();
	}

	public void ReloadData(SyviLiaMenuCharacterType characterType)
	{
		_characterType = characterType;

		// Refreshes the existing cells in place for the new character, with no table reload.
		for (var i = 0; i < numberOfCellsInTableView; i++)
		{
			var cell = _tableViewTrait.GetCellAtIndex(i);
			var cellTrait = cell as SyviLiaMenuPanelTraitUpgradeCell;
			
			var traitType = cellTrait.traitType;

			var dataTrait = _dataStorageTrait[traitType];
			cellTrait.SetDataTrait(dataTrait, _characterType);
		}
	}

	/// <summary>
	/// Returns the child already placed at this index instead of making a new one, then fills in
	/// its data.
	/// </summary>
	public SyviLiaTableViewCell GetTableViewCell(SyviLiaTableView tableView, int index)
	{
		var trCell = _trTable.transform.GetChild(index);
		var cell = trCell.gameObject.TryGetScriptOfType<SyviLiaMenuPanelTraitUpgradeCell>();
		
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
	
	public void OnTrySelectCell(SyviLiaTableView tableView, int index, out bool shouldBeSelected)
	{
		shouldBeSelected = true;
	}
	
	public void OnDidTableChangeSelection(SyviLiaTableView tableView)
	{
		if (tableView.selectedCellIndeces.Count == 1)
		{
			var cell = tableView.selectedCells[0];
			var trait = cell.gameObject.GetComponent<SyviLiaMenuPanelTraitUpgradeCell>();
		}
	}

	/// <summary>
	/// Passes the upgrade request on to the delegate set in the Inspector.
	/// </summary>
	public void HandleTraitUpgrade(SyviLiaMenuTraitType traitType)
	{
		_traitUpgradeDelegate.HandleTraitUpgrade(traitType);
	}
}
