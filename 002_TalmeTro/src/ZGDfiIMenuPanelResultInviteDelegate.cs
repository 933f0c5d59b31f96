/*
 * Receives a result row index and that player's name to invite.
 */
using UnityEngine;

internal interface ZGDfiIMenuPanelResultInviteDelegate
{
	void HandleInvite(int resultIndex, string playerName);
}
