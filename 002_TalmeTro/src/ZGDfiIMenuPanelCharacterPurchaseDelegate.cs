/*
 * Purchase callback that names the player, the character and the currency type used.
 */
using UnityEngine;

internal interface ZGDfiIMenuPanelCharacterPurchaseDelegate
{
	void HandleCharacterPurchase(ZGDfiMenuPlayerType playerType, ZGDfiMenuCharacterType characterType, ZGDfiMenuCurrencyType currencyType);
}
