/*
 * Fills a table view with one selectable cell per entry in the character data storage, found on
 * the "!context" object. When the selection changes, the first selected cell's character type is
 * sent to a delegate script taken from goCharacterSelectDelegate. Other menu code can select a
 * character by type, clear the selection, reload, or read the current choice.
 */
using UnityEngine;
using JalriNor.Unity3d;

internal class ZGDfiMenuPanelCharacterSelect : MonoBehaviour, ZGDfiITableViewDataSource, ZGDfiITableViewDelegate {
	public GameObject goCharacterSelectDelegate;
	public GameObject prefabCell;
	private ZGDfiMenuDataStorageCharacter _dataStorageCharacter;
	private ZGDfiIMenuPanelCharacterSelectDelegate _characterSelectDelegate;
	private ZGDfiTableView _tableViewCharacter;

	/// <summary>
	/// Start must have run before any public method, since they all use these references.
	/// </summary>
	public void Start() {
		_dataStorageCharacter = GameObject.Find("!context").GetComponent<ZGDfiMenuDataStorageCharacter>();
		_tableViewCharacter = GetComponent<ZGDfiTableView>();
		_characterSelectDelegate = UGameObjectExt.TryGetScriptOfType<ZGDfiIMenuPanelCharacterSelectDelegate>(goCharacterSelectDelegate);
	}

	/// <summary>
	/// Linear scan over cells. When no cell matches, -1 is passed on to SelectCellAtIndex.
	/// </summary>
	public void SelectCharacter(ZGDfiMenuCharacterType characterType) {
		int indexToBeSelected = -1;
		for (int i = 0; i < numberOfCellsInTableView; ++i) {
			ZGDfiTableViewCell cell = _tableViewCharacter.GetCellAtIndex(i);
			ZGDfiMenuPanelCharacterSelectCell characterCell = cell as ZGDfiMenuPanelCharacterSelectCell;
			if (characterCell.characterType == characterType) {
				indexToBeSelected = i;
				break;
			}
		}

		_tableViewCharacter.SelectCellAtIndex(indexToBeSelected);
	}

	/// <summary>
	/// Calls DeselectAll only when something is selected.
	/// </summary>
	public void ClearSelection() {
		if (_tableViewCharacter.selectedCellIndeces.Count > 0) {
			_tableViewCharacter.DeselectAll();
		}
	}

	/// <summary>
	/// Reload comes first so that the default selection applies to the freshly created cells.
	/// </summary>
	public void ReloadDataAndSelectDefault() {
		_tableViewCharacter.Reload();
		_tableViewCharacter.SelectCellAtIndexDefault();
	}

	/// <summary>
	/// Precondition: at least one cell is selected. Only the first selected cell is read.
	/// </summary>
	public ZGDfiMenuCharacterType GetSelectedCharacter() {
		ZGDfiTableViewCell cell = _tableViewCharacter.selectedCells[0];
		ZGDfiMenuPanelCharacterSelectCell characterCell = cell as ZGDfiMenuPanelCharacterSelectCell;
		return characterCell.characterType;
	}

	#region ZGDfiITableViewDataSource implementation

	/// <summary>
	/// Instantiates a new cell from the prefab on every call and fills it with the storage entry at
	/// the same index, so row order follows storage order.
	/// </summary>
	public ZGDfiTableViewCell GetTableViewCell(ZGDfiTableView tableView, int index) {
		GameObject cellGo = (GameObject)GameObject.Instantiate(prefabCell);

		ZGDfiMenuDataStorageCharacter.DataCharacter dataCharacter = _dataStorageCharacter.GetElementAtIndex(index);
		ZGDfiMenuPanelCharacterSelectCell characterCell = cellGo.GetComponent<ZGDfiMenuPanelCharacterSelectCell>();
		characterCell.SetDataCharacter(dataCharacter);
		characterCell.isSelectable = true;

		return characterCell;
	}

	public int numberOfCellsInTableView {
		get { return _dataStorageCharacter.count; }
	}

	#endregion

	#region ZGDfiITableViewDelegate implementation

	/// <summary>
	/// Every cell may be selected.
	/// </summary>
	public void OnTrySelectCell(ZGDfiTableView tableView, int index, out bool shouldBeSelected) {
		shouldBeSelected = true;
	}

	/// <summary>
	/// Only the first selected index is reported. An empty selection sends nothing to the delegate.
	/// </summary>
	public void OnDidTableChangeSelection(ZGDfiTableView tableView) {
		if (tableView.selectedCellIndeces.Count >= 1) {
			int index = tableView.selectedCellIndeces[0];
			ZGDfiMenuDataStorageCharacter.DataCharacter dataCharacter = _dataStorageCharacter.GetElementAtIndex(index);
			_characterSelectDelegate.HandleCharacterSelect(dataCharacter.characterType);
		}
	}

	#endregion
}
