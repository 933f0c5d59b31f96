/*
 * Acts as table-view data source and delegate for the friend request panel, building Empty, Header
 * or request cells from the row list that ReloadData stores. Awake caches the ZGDfiTableView on
 * the same object and resolves the request delegate from goPanelFriendRequestViewDelegate. Request
 * cells get this view as their delegate, and accept and reject go on to the resolved delegate.
 * DisableCell walks the rows and disables the buttons on each Data cell.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using JalriNor.Unity3d;

internal class ZGDfiMenuPanelFriendRequestView : MonoBehaviour, ZGDfiIMenuPanelFriendRequestViewDelegate, ZGDfiITableViewDataSource, ZGDfiITableViewDelegate {
  const int _outerGroupIndex = 1;
  public GameObject goPanelFriendRequestViewDelegate;
  public ZGDfiMenuPanelFriendViewBulderCell builderCell;
  ZGDfiIMenuPanelFriendRequestViewDelegate _friendDelegate;
  ZGDfiTableView _tableView;
  List<ZGDfiMenuPanelFriendGenericCell.FriendCellData> _dataList = new List<ZGDfiMenuPanelFriendGenericCell.FriendCellData>();
  public void Awake() {
    this._tableView = GetComponent<ZGDfiTableView>();
    this._friendDelegate = this.goPanelFriendRequestViewDelegate.TryGetScriptOfType<ZGDfiIMenuPanelFriendRequestViewDelegate>();
  }
  /// <summary>
  /// The caller's list is stored as is, not copied.
  /// </summary>
  public void ReloadData (List<ZGDfiMenuPanelFriendGenericCell.FriendCellData> dataList) {
    var uiPanel = GetComponent<UIDraggablePanel>();
    // Resets the draggable panel before the new rows are loaded, so the list is not shown at the
    // old scroll offset.
    uiPanel.ResetPosition();
    this._dataList = dataList;
    this._tableView.Reload();
  }
  public void DisableCell (System.String playerId) {
    // Indexes come from the current row list, so the table's cells must match the list passed to
    // the last ReloadData.
    for(var index = 0; index < numberOfCellsInTableView; index++) {
      var tableViewCell = this._tableView.GetCellAtIndex(index);
      var friendCell = tableViewCell as ZGDfiMenuPanelFriendGenericCell;
      // A Data cell here is one built by GetFriendRequestCell, which is why the next cast is to
      // the request cell type.
      if(friendCell.friendCellType == ZGDfiMenuPanelFriendGenericCell.DataFriendCellType.Data) {
        var friendRequestCell = friendCell as ZGDfiMenuPanelFriendRequestViewCell;
        friendRequestCell.DisableBtns();
      } 
    }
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
      // Request cells get this view as their delegate, so accept and reject presses come back
      // through the handlers below.
      result = this.builderCell.GetFriendRequestCell(this, index, dataFriend);
    }   break;
    }
    // Each cell is named by its index, e.g. index 0 gives "friend_cell0".
    result.name = string.Format("friend_cell{0}", index);
    return result;
  }
  /// <summary>
  /// The count includes Empty padding rows.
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
  #region ZGDfiIMenuPanelFriendRequestViewDelegate implementation
  public void HandleFriendReject(System.String playerId) {
    this._friendDelegate.HandleFriendReject(playerId);
  }
  public void HandleFriendAccept(System.String playerId) {
    this._friendDelegate.HandleFriendAccept(playerId);
  }
  #endregion
}
