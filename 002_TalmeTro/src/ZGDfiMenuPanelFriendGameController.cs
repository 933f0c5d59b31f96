/*
 * Fetches the player's friend list when the friend panel is shown and turns it into rows for the
 * table view. DoShow turns on camera state for the clipping-text transform and starts
 * CoGetFriends. CoGetFriends polls the fetch job once per frame until it reports fetched. On
 * success it reports the friend count to the event dispatcher, builds rows with GetDataList and
 * hands them to panelFriendGameView.ReloadData. GetDataList puts friends under an online header
 * (in match, then in menu) and an offline header, sorts each group by name, then pads with Empty
 * rows up to five. DoHide turns the camera state back off.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


using JalriNor.Skeleton;

internal class ZGDfiMenuPanelFriendGameController : ZGDfiMenuPanelBaseController, ZGDfiIMenuPanelFriendGameViewDelegate {
  /// <summary>
  /// Minimum row count; shorter lists are padded with Empty rows, so one header plus two friends
  /// (three rows) gets two padding rows.
  /// </summary>
  const int maxVisibleEntriesCount = 5;
  public Transform trCameraClippingText;
  public ZGDfiMenuPanelFriendGameView panelFriendGameView;
  /// <summary>
  /// Rows last handed to the view; replaced as a whole on each successful fetch.
  /// </summary>
  List<ZGDfiMenuPanelFriendGenericCell.FriendCellData> _dataList = new List<ZGDfiMenuPanelFriendGenericCell.FriendCellData>();
  #region implemented abstract members of ZGDfiMenuPanelBaseController
  public override ZGDfiMenuPanelType panelType { get { return ZGDfiMenuPanelType.FriendGame; } }
  protected override Vector3 anchorOffsetActive { get { return new Vector2(-0.055f, -0.6f); } }
  /// <summary>
  /// The passive offset and position differ from the active ones only in x, by 55 and 10000 units,
  /// which moves the panel off to the side while it is passive.
  /// </summary>
  protected override Vector3 anchorOffsetPassive { get { return new Vector2(-55.055f,  -0.6f); } }
  protected override Vector3 localPosActive { get { return new Vector3(-164, 150); } }
  protected override Vector3 localPosPassive { get { return new Vector3(-10164, 150); } }
  #endregion
  #region implemented abstract member
  protected override void DoStart() { }
  protected override void DoShow(System.Object context) {
    ZGDfiMenuTools.ChangeCameraState(this.trCameraClippingText, true);
    StartCoroutine(this.CoGetFriends());
  }
  protected override void DoHide() {
    ZGDfiMenuTools.ChangeCameraState(this.trCameraClippingText, false);
  }
  #endregion
  private IEnumerator CoGetFriends() {
    var jobGetFriends = new ZGDfiMenuJobGetFriends();
    jobGetFriends.Begin();
    // Waits one frame per check; if the job never reports fetched, the coroutine keeps waiting,
    // and on failure nothing is reloaded, so the previous rows stay.
    while(jobGetFriends.isFetched == false) { yield return null; }
    if(jobGetFriends.isSuccessful) {
      var dataFriends = jobGetFriends.ans.dataFriends;
      // Reports the raw number of friends, before headers and padding rows are added.
      ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventFriendListRetrieve(dataFriends.Count);
      this._dataList = this.GetDataList(dataFriends);
      this.panelFriendGameView.ReloadData(this._dataList);
    }
  }
  /// <summary>
  /// Example: friends A (Offline), B (Menu), C (InMatch) give [online header, C, B, offline header,
  /// A]; that is five rows, so no padding is added.
  /// </summary>
  private List<ZGDfiMenuPanelFriendGenericCell.FriendCellData> GetDataList(List<ZGDfiMenuJobGetFriends.DataFriend> dataFriends) {
    var listCellData = new List<ZGDfiMenuPanelFriendGenericCell.FriendCellData>();
    // With no friends both headers are skipped and the result is five Empty rows.
    if(dataFriends.Count > 0) {
      // True if any friend is in a match or in the menu; both statuses share the online header.
      var isInMatchMenu = IsExist(dataFriends, new List<TalmeTro.ZPlayerStatus>() { TalmeTro.ZPlayerStatus.InMatch, TalmeTro.ZPlayerStatus.Menu});
      // True if any friend has Offline status.
      var isInMatchOffline = IsExist(dataFriends, new List<TalmeTro.ZPlayerStatus>() { TalmeTro.ZPlayerStatus.Offline});
      if(isInMatchMenu) {
        var buddyHeaderCell = new ZGDfiMenuPanelFriendGenericCell.FriendCellData(ZGDfiMenuPanelFriendGenericCell.DataFriendCellType.Header, "menu_friend_header_online");
        listCellData.Add(buddyHeaderCell);

        // In-match friends come before menu friends, and each status group is sorted separately by
        // name.
        PopupDataList(listCellData, dataFriends, TalmeTro.ZPlayerStatus.InMatch);
        PopupDataList(listCellData, dataFriends, TalmeTro.ZPlayerStatus.Menu);
      }

      if(isInMatchOffline) {
        var buddyHeaderCell = new ZGDfiMenuPanelFriendGenericCell.FriendCellData(ZGDfiMenuPanelFriendGenericCell.DataFriendCellType.Header, "menu_friend_header_offline");
        listCellData.Add(buddyHeaderCell);

        PopupDataList(listCellData, dataFriends, TalmeTro.ZPlayerStatus.Offline);
      }
    }
    if (listCellData.Count < maxVisibleEntriesCount) {
      for (var i = listCellData.Count; i < maxVisibleEntriesCount; i++) {
        listCellData.Add(new ZGDfiMenuPanelFriendGenericCell.FriendCellData(ZGDfiMenuPanelFriendGenericCell.DataFriendCellType.Empty, null));
      }
    }
    return listCellData;
  }
  private void PopupDataList( List<ZGDfiMenuPanelFriendGenericCell.FriendCellData> listCellData, List<ZGDfiMenuJobGetFriends.DataFriend> dataFriends, TalmeTro.ZPlayerStatus playerStatus) {
    // Keeps only friends with exactly this status, ordered by friendName; friends with any other
    // status never appear in the list.
    var updatedDataFriends = dataFriends.FindAll(item => item.status == playerStatus).OrderBy(item => item.friendName);
    foreach(var dataFriend in updatedDataFriends) {
      var cellData = new ZGDfiMenuPanelFriendGenericCell.FriendCellData(ZGDfiMenuPanelFriendGenericCell.DataFriendCellType.Data, dataFriend);
      listCellData.Add(cellData);
    }
  }
  /// <summary>
  /// True when at least one friend's status is in statusList.
  /// </summary>
  private bool IsExist(List<ZGDfiMenuJobGetFriends.DataFriend> dataFriends, List<TalmeTro.ZPlayerStatus> statusList) {
    var updatedDataFriends = dataFriends.FindAll(item => statusList.Contains(item.status));
    return updatedDataFriends.Count > 0;
  }
  #region ZGDfiIMenuPanelFriendGameViewDelegate implementation
  public void HandleFriendRemove(System.String friendName) {
  }
  #endregion
}
