/*
 * Supplies arena cells to the picker view on the same object and passes selection changes on to a
 * delegate. Start gathers the delegate from goArenaSelectDelegate, the arena storage from the
 * "!context" object and the picker; the picker then asks GetPickerViewCell for each index, and
 * each call instantiates a fresh prefab cell filled with that arena. ReloadDataAndSelectArena
 * reloads the picker and selects the first cell whose arena matches.
 */
using System;

using UnityEngine;

using JalriNor.Unity3d;

/// <summary>
/// Panel ArenaSelect.
/// </summary>
internal class ZGDfiMenuPanelArenaSelect : MonoBehaviour, ZGDfiIPickerViewDataSource, ZGDfiIPickerViewDelegate {
  //
  public GameObject goArenaSelectDelegate;
  public GameObject prefabCell;

  //
  private ZGDfiIMenuPanelArenaSelectDelegate _arenaSelectDelegate;
  private ZGDfiMenuDataStorageArena _dataStorageArena;
  private ZGDfiPickerView _pickerViewArena;

  #region Unity lifecycle
  public void Start() {
    this._arenaSelectDelegate = this.goArenaSelectDelegate.TryGetScriptOfType<ZGDfiIMenuPanelArenaSelectDelegate>();
    this._dataStorageArena = GameObject.Find("!context").GetComponent<ZGDfiMenuDataStorageArena>();
    this._pickerViewArena = this.GetComponent<ZGDfiPickerView>();
  }
  #endregion

  #region util methods
  public void ReloadDataAndSelectArena(ZGDfiMenuArenaType arenaTypeToSelect) {
    var arenaIndex = this.GetArenaIndex(arenaTypeToSelect);
    this._pickerViewArena.ReloadAndSelectCellAtIndex(arenaIndex);
  }
  #endregion

  #region API
  public ZGDfiPickerViewCell GetSelectedCell() {
    return this._pickerViewArena.selectedCell;
  }
  #endregion

  #region private methods
  private int GetArenaIndex(ZGDfiMenuArenaType arenaType) {
    var ret = -1;

    // The search spans the arena count times the picker's loop count, e.g. 3 arenas and 2 loops
    // check indices 0 to 5; it returns the first match, or -1 if there is none. Every cell must be
    // a ZGDfiMenuPanelArenaSelectCell, or the as-cast gives null and reading arenaType throws.
    for (var i = 0; i < this.numberOfCellsInPickerView * this._pickerViewArena.loopsCount; ++i) {
      var cell = this._pickerViewArena.GetCellAtIndex(i);
      var arenaCell = cell as ZGDfiMenuPanelArenaSelectCell;
      if (arenaCell.arenaType == arenaType) {
        ret = i;
        break;
      }
    }

    return ret;
  }
  #endregion

  #region ZGDfiIPickerViewDataSource implementation
  public ZGDfiPickerViewCell GetPickerViewCell(ZGDfiPickerView pickerView, int index) {
    var go = (GameObject)UnityEngine.Object.Instantiate(this.prefabCell);
    var dataArena = this._dataStorageArena.GetElementAtIndex(index);
    var pickerCell = go.GetComponent<ZGDfiMenuPanelArenaSelectCell>();
    pickerCell.SetArena(dataArena);

    return pickerCell;
  }

  public int numberOfCellsInPickerView { get { return this._dataStorageArena.Count; } }
  #endregion

  #region ZGDfiIPickerViewDelegate implementation
  public void OnDidPickerChangeSelection(ZGDfiPickerView pickerView) {
    // The storage is indexed with the selected cell's index, and the delegate receives that
    // arena's type.
    var dataArena = this._dataStorageArena.GetElementAtIndex(pickerView.selectedCell.index);
    var selectedArena = dataArena;
    this._arenaSelectDelegate.HandleArenaSelect(selectedArena.arenaType);
  }

  public void OnScrollBegin() {}
  public void OnScrollEnd() {}
  #endregion
}
