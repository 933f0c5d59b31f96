/*
 * Receives the opponent type chosen in its select panel.
 */
using UnityEngine;

internal interface ZGDfiIMenuPanelOpponentSelectDelegate
{
	void HandleOpponentSelect(ZGDfiMenuOpponentType opponentType);
}
