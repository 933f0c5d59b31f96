/*
 * Row cell that shows one friend: the name, a localized status and a background sprite that
 * alternates between even and odd rows. DoAwake looks up the two labels and the sprite by child
 * path, so SetData must run after it. SetData keeps the friend so that OnClick can later send the
 * Remove button's press to friendInviteDelegate with that friend's name.
 */
using System;

using UnityEngine;

using JalriNor;

internal class ZGDfiMenuPanelFriendGameViewCell : ZGDfiMenuPanelFriendGenericCell, ZGDfiIButtonDelegate<ZGDfiMenuPanelFriendGameViewBtn.BtnType> {
  /// <summary>
  /// Background sprite names for even and odd rows.
  /// </summary>
  const string sptBackNameEven = "spt_back18", sptBackNameOdd = "spt_back19";
  /// <summary>
  /// Must be assigned before the Remove button is used, since OnClick calls it directly.
  /// </summary>
  public ZGDfiIMenuPanelFriendGameViewDelegate friendInviteDelegate;

  ZGDfiMenuJobGetFriends.DataFriend _dataFriend;

  ZGDfiLabel _lblName, _lblStatus;
  UISprite _sptBack;

  #region implemented abstract members of ZGDfiMenuPanelFriendGenericCell
  public override DataFriendCellType friendCellType { get { return DataFriendCellType.Data; } }
  #endregion

  protected override void DoAwake() {
    this._lblName = gameObject.transform.Find("container_content/lbl_name").GetComponent<ZGDfiLabel>();
    this._lblStatus = gameObject.transform.Find("container_content/lbl_status").GetComponent<ZGDfiLabel>();
    this._sptBack = gameObject.transform.Find("container_content/spt_back").GetComponent<UISprite>();
  }
  /// <summary>
  /// isEven picks the background: true gives spt_back18, false gives spt_back19.
  /// </summary>
  public void SetData(ZGDfiMenuJobGetFriends.DataFriend dataFriend, bool isEven) {
    this._dataFriend = dataFriend;
    this._lblName.text = dataFriend.friendName;
    switch(dataFriend.status) {
    case TalmeTro.ZPlayerStatus.InMatch: {
      this._lblStatus.SetLocalizedText(TalmeTro.ZLocUtility.String("menu_friend_status_in_match"));
    }   break;
    case TalmeTro.ZPlayerStatus.Menu: {
      this._lblStatus.SetLocalizedText(TalmeTro.ZLocUtility.String("menu_friend_status_in_menu"));
    }   break;
    case TalmeTro.ZPlayerStatus.Offline: {
      this._lblStatus.SetLocalizedText(TalmeTro.ZLocUtility.String("menu_friend_status_offline"));
    }   break;
    // Any other status leaves the status label with whatever text it had before.
    default:
      break;
    }
    this._sptBack.spriteName = isEven ? sptBackNameEven : sptBackNameOdd;
  }
  #region ZGDfiIButtonDelegate implementation
  public void OnClick (ZGDfiMenuPanelFriendGameViewBtn.BtnType buttonType, System.Object buttonTag) {
    switch(buttonType) {
      case ZGDfiMenuPanelFriendGameViewBtn.BtnType.Remove: {
        // Uses the friend stored by the last SetData call.
        this.friendInviteDelegate.HandleFriendRemove(this._dataFriend.friendName);
      }   break;
    }
  }
  public void OnPress (ZGDfiMenuPanelFriendGameViewBtn.BtnType buttonType, bool isPressed) {}
  #endregion
}
