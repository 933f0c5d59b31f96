/*
 * Receives the arena type chosen in the arena select panel.
 */
using UnityEngine;

internal interface ZGDfiIMenuPanelArenaSelectDelegate
{
	void HandleArenaSelect(ZGDfiMenuArenaType arenaType);
}
