/*
 * Alert view that hosts a friend invite panel and passes each invite chosen in that panel on to
 * friendInviteDelegate, which ZGDfiJobShowAlertFriendMatchInvite sets.
 */
using UnityEngine;
using System.Collections.Generic;

using JalriNor;
using JalriNor.Unity3d;

using NorroRel;
using NorroRelTypeEnum;
using TalmeTro;

class ZGDfiAlertViewFriendInvite : ZGDfiAlertView, ZGDfiIMenuPanelFriendInviteDelegate
{
    public ZGDfiMenuPanelFriendInvite panelFriendInvite;

    public ZGDfiIMenuPanelFriendInviteDelegate friendInviteDelegate;

    public void ReloadData(List<ZGDfiMenuPanelFriendGenericCell.FriendCellData> dataList)
    {
        panelFriendInvite.ReloadData(dataList);
    }

    protected override void DoStart()
    {
        // Starts with an empty list, so the table shows no rows until ReloadData supplies the
        // friend cells.
        panelFriendInvite.ReloadData(new List<ZGDfiMenuPanelFriendGenericCell.FriendCellData>());
    }

    #region ZGDfiIMenuPanelFriendInviteDelegate implementation

    public void HandleFriendInvite(ZGDfiMenuJobGetFriends.DataFriend dataFriend)
    {
        friendInviteDelegate.HandleFriendInvite(dataFriend);
    }

    #endregion
}
