/*
 * Receives the string id of the reward the player claims.
 */
using UnityEngine;

internal interface ZGDfiIMenuPanelAchViewDelegate
{
	void HandleGetReward(string id);
}
