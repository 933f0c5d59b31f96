/*
 * Has separate callbacks for buying a character type and for selecting one.
 */
using UnityEngine;

public interface ZGDfiIMenuPanelCharacterManageDelegate
{
	void HandleCharacterPurchase(ZGDfiMenuCharacterType characterType);
	void HandleCharacterSelect(ZGDfiMenuCharacterType characterType);
}
