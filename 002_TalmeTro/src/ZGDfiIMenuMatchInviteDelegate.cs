/*
 * Receives the player data and player type for a friend invite that was sent.
 */
using UnityEngine;

internal interface ZGDfiIMenuMatchInviteDelegate
{
	void HandleFriendInviteSend(ZGDfiMenuDataPlayer dataPlayer, ZGDfiMenuPlayerType playerType);
}
