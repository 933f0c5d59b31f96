/*
 * Receives the DataFriend record chosen for an invite.
 */
using UnityEngine;

internal interface ZGDfiIMenuPanelFriendInviteDelegate
{
	void HandleFriendInvite(ZGDfiMenuJobGetFriends.DataFriend dataFriend);
}
