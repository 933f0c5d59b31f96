/*
 * Accept and reject callbacks, each keyed by a player id string.
 */
using UnityEngine;

internal interface ZGDfiIMenuPanelFriendRequestViewDelegate
{
	void HandleFriendReject(string playerId);
	void HandleFriendAccept(string playerId);
}
