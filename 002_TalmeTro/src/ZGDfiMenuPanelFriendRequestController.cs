/*
 * Fetches pending friend requests when the request panel is shown and handles accepting or
 * rejecting them. DoShow turns on camera state and starts CoGetRequests, which polls the job each
 * frame. On success it builds rows sorted by name and padded to five with Empty rows, reloads
 * panelFriendRequestView, then reports the request count. Accept and reject first drop the
 * player's row from _dataList and reload the view, then start CoChangeRequestStatus. That
 * coroutine sends the new status and raises a status-change event only on success; the row is
 * removed locally whether or not that call succeeds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


using JalriNor.Skeleton;

internal class ZGDfiMenuPanelFriendRequestController : ZGDfiMenuPanelBaseController, ZGDfiIMenuPanelFriendRequestViewDelegate {
  /// <summary>
  /// Minimum row count; shorter lists are padded with Empty rows.
  /// </summary>
  const int maxVisibleEntriesCount = 5;
  public Transform trCameraClippingText;
  public ZGDfiMenuPanelFriendRequestView panelFriendRequestView;
  /// <summary>
  /// Current rows, rebuilt on each fetch and on each accept or reject.
  /// </summary>
  List<ZGDfiMenuPanelFriendGenericCell.FriendCellData> _dataList = new List<ZGDfiMenuPanelFriendGenericCell.FriendCellData>();
  #region implemented abstract members of ZGDfiMenuPanelBaseController
  public override ZGDfiMenuPanelType panelType { get { return ZGDfiMenuPanelType.FriendRequest; } }
  protected override Vector3 anchorOffsetActive { get { return new Vector2(-0.055f, -0.6f); } }
  protected override Vector3 anchorOffsetPassive { get { return new Vector2(-55.055f,  -0.6f); } }
  protected override Vector3 localPosActive { get { return new Vector3(-164, 150); } }
  protected override Vector3 localPosPassive { get { return new Vector3(-10164, 150); } }
  #endregion
  #region implemented abstract member
  protected override void DoStart() { }
  protected override void DoShow(System.Object context) {
    ZGDfiMenuTools.ChangeCameraState(this.trCameraClippingText, true);
    StartCoroutine(this.CoGetRequests());
  }
  protected override void DoHide() {
    ZGDfiMenuTools.ChangeCameraState(this.trCameraClippingText, false);
  }
  #endregion
  private IEnumerator CoGetRequests() {
    var jobGetRequests = new ZGDfiMenuJobGetRequests();
    jobGetRequests.Begin();
    // Waits one frame per check; on failure the view is not reloaded and no event is raised.
    while(jobGetRequests.isFetched == false) { yield return null; }
    if(jobGetRequests.isSuccessful) {
      var dataRequests = jobGetRequests.ans.dataRequests;
      this._dataList = this.GetDataList(dataRequests);
      this.panelFriendRequestView.ReloadData(this._dataList);
      // Raised after the reload, with the raw request count rather than the padded row count.
      ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventFriendRequestListRetrieve(dataRequests.Count);
    }
  }
  /// <summary>
  /// No headers here. Example: two requests give two Data rows and three Empty rows.
  /// </summary>
  private List<ZGDfiMenuPanelFriendGenericCell.FriendCellData> GetDataList(List<ZGDfiMenuJobGetRequests.DataRequest> dataFriends) {
    var listCellData = new List<ZGDfiMenuPanelFriendGenericCell.FriendCellData>();
    if(dataFriends.Count > 0) {
      this.PopupDataList(listCellData, dataFriends);
    }
    if (listCellData.Count < maxVisibleEntriesCount) {
      for (var i = listCellData.Count; i < maxVisibleEntriesCount; i++) {
        listCellData.Add(new ZGDfiMenuPanelFriendGenericCell.FriendCellData(ZGDfiMenuPanelFriendGenericCell.DataFriendCellType.Empty, null));
      }
    }
    return listCellData;
  }
  private void PopupDataList( List<ZGDfiMenuPanelFriendGenericCell.FriendCellData> listCellData, List<ZGDfiMenuJobGetRequests.DataRequest> dataRequests) {
    // Every request is listed, with no status filtering, sorted by friendName.
    var updatedDataFriends = dataRequests.OrderBy(item => item.friendName);
    foreach(var dataFriend in updatedDataFriends) {
      var cellData = new ZGDfiMenuPanelFriendGenericCell.FriendCellData(ZGDfiMenuPanelFriendGenericCell.DataFriendCellType.Data, dataFriend);
      listCellData.Add(cellData);
    }
  }
  /// <summary>
  /// The same playerId is sent to the job and, on success, to the status-change event.
  /// </summary>
  private IEnumerator CoChangeRequestStatus(System.String playerId, ZGDfiMenuJobRequestAcceptOrReject.Status status) {
    var jobAcceptOrReject = new ZGDfiMenuJobRequestAcceptOrReject(playerId, status);
    jobAcceptOrReject.Begin();
    while(jobAcceptOrReject.isFetched == false) { yield return null; }
    if(jobAcceptOrReject.isSuccessful) {
      ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventFriendRequestStatusChange(playerId);
    }
  }
  /// <summary>
  /// Example: rows [Anna, Ben, Empty, Empty, Empty] with Ben's id give [Anna, Empty, Empty, Empty],
  /// then one Empty is added to make five; with seven requests, removing one leaves six rows and
  /// adds no padding.
  /// </summary>
  private List<ZGDfiMenuPanelFriendGenericCell.FriendCellData> GetFilteredList(System.String playerId) {
    var result = new List<ZGDfiMenuPanelFriendGenericCell.FriendCellData>();
    foreach(var friendCellData in this._dataList) {
      if(friendCellData.dataFriendCellType == ZGDfiMenuPanelFriendGenericCell.DataFriendCellType.Data) {
        // Data rows hold a DataRequest as their content, as PopupDataList builds them.
        var dataRequest = (ZGDfiMenuJobGetRequests.DataRequest)friendCellData.content;
        // Drops every Data row whose friendId equals playerId; other rows, including existing
        // Empty rows, are kept.
        if(dataRequest.friendId.Equals(playerId) == false) {
          result.Add(friendCellData);
        }
      } else {
        result.Add(friendCellData);
      }
    }
    if(result.Count < maxVisibleEntriesCount) {
      for (var i = result.Count; i < maxVisibleEntriesCount; i++) {
        result.Add(new ZGDfiMenuPanelFriendGenericCell.FriendCellData(ZGDfiMenuPanelFriendGenericCell.DataFriendCellType.Empty, null));
      }
    }
    return result;
  }
  #region ZGDfiIMenuPanelFriendRequestViewDelegate implementation
  public void HandleFriendReject(System.String playerId) {
    // The list is updated before the server call, so the row disappears at once.
    this._dataList = this.GetFilteredList(playerId);
    this.panelFriendRequestView.ReloadData(this._dataList);
    StartCoroutine(this.CoChangeRequestStatus(playerId, ZGDfiMenuJobRequestAcceptOrReject.Status.Rejected));
  }
  public void HandleFriendAccept(System.String playerId) {
    this._dataList = this.GetFilteredList(playerId);
    this.panelFriendRequestView.ReloadData(this._dataList);
    StartCoroutine(this.CoChangeRequestStatus(playerId, ZGDfiMenuJobRequestAcceptOrReject.Status.Accepted));
  }
  #endregion
}
