/*
 * Has separate callbacks for choosing a player and for refreshing a cell's data.
 */
using UnityEngine;

internal interface ZGDfiIMenuPanelPlayerSelectDelegate
{
	void HandlePlayerSelect(ZGDfiMenuPlayerType playerType, ZGDfiMenuCharacterType characterType);
	void HandleCellDataUpdate(ZGDfiMenuPlayerType playerType, ZGDfiMenuCharacterType characterType);
}
