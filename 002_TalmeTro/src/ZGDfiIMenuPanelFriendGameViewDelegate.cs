/*
 * Receives a friend to remove, identified by name rather than by id.
 */
using UnityEngine;

internal interface ZGDfiIMenuPanelFriendGameViewDelegate
{
	void HandleFriendRemove(string friendName);
}
