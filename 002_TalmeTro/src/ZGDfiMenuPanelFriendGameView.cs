/*
 * Acts as table-view data source and delegate for the friend game panel. It keeps the row list
 * passed to ReloadData and builds one cell per row through builderCell, choosing the builder
 * method by the row's cell type. Awake caches the ZGDfiTableView on the same object and resolves
 * the remove delegate from goPanelFriendViewDelegate, so both must be in place before a reload or
 * a remove relay. Data cells get this view as their delegate, and HandleFriendRemove passes the
 * name on to the resolved delegate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using JalriNor.Unity3d;

internal class ZGDfiMenuPanelFriendGameView : MonoBehaviour, ZGDfiIMenuPanelFriendGameViewDelegate, ZGDfiITableViewDataSource, ZGDfiITableViewDelegate {
  public ZGDfiMenuPanelFriendViewBulderCell builderCell;
  public GameObject goPanelFriendViewDelegate;
  ZGDfiIMenuPanelFriendGameViewDelegate _friendDelegate;
  ZGDfiTableView _tableView;
  List<ZGDfiMenuPanelFriendGenericCell.FriendCellData> _dataList = new List<ZGDfiMenuPanelFriendGenericCell.FriendCellData>();
  public void Awake() {
    this._tableView = GetComponent<ZGDfiTableView>();
    this._friendDelegate = this.goPanelFriendViewDelegate.TryGetScriptOfType<ZGDfiIMenuPanelFriendGameViewDelegate>();
  }
  /// <summary>
  /// The caller's list is stored as is, not copied, so the view and the controller share one list.
  /// </summary>
  public void ReloadData (List<ZGDfiMenuPanelFriendGenericCell.FriendCellData> dataList) {
    var uiPanel = GetComponent<UIDraggablePanel>();
    // Resets the draggable panel before the new rows are loaded, so the list is not shown at the
    // old scroll offset.
    uiPanel.ResetPosition();
    this._dataList = dataList;
    // Runs after _dataList is assigned, because the table reads its count and cells through this
    // data source.
    this._tableView.Reload();
  }
  #region Touch Handlers
  public void OnClick(){}
  #endregion
  #region ZGDfiITableViewDataSource implementation
  public ZGDfiTableViewCell GetTableViewCell (ZGDfiTableView tableView, int index) {
    ZGDfiTableViewCell result = null;
    var dataFriend = this._dataList[index];
    switch(dataFriend.dataFriendCellType) {
    case ZGDfiMenuPanelFriendGenericCell.DataFriendCellType.Unknown: break;
    case ZGDfiMenuPanelFriendGenericCell.DataFriendCellType.Empty: {
      result = this.builderCell.GetFriendEmptyCell(index, dataFriend);
    }   break;
    case ZGDfiMenuPanelFriendGenericCell.DataFriendCellType.Header: {
      result = this.builderCell.GetFriendHeaderCell(index, dataFriend);
    }   break;
    case ZGDfiMenuPanelFriendGenericCell.DataFriendCellType.Data: {
      // Data cells get this view as their delegate, so their remove presses come back through
      // HandleFriendRemove.
      result = this.builderCell.GetFriendGameCell(this, index, dataFriend);
    }   break;
    }
    // Each cell is named by its index, e.g. index 3 gives "friend_cell3".
    result.name = string.Format("friend_cell{0}", index);
    return result;
  }
  /// <summary>
  /// The count includes header rows and Empty padding rows, not just friends.
  /// </summary>
  public int numberOfCellsInTableView { get { return this._dataList.Count; } }
  #endregion
  #region ZGDfiITableViewDelegate implementation
  public void OnTrySelectCell (ZGDfiTableView tableView, int index, out bool shouldBeSelected) {
    // Every row accepts selection.
    shouldBeSelected = true;
  }
  public void OnDidTableChangeSelection (ZGDfiTableView tableView) { }
  #endregion
  #region ZGDfiIMenuPanelFriendGameViewDelegate implementation
  public void HandleFriendRemove (System.String friendName) {
    this._friendDelegate.HandleFriendRemove(friendName);
  }
  #endregion
}
