/*
 * Receives the character type chosen in the select panel.
 */
using UnityEngine;

internal interface ZGDfiIMenuPanelCharacterSelectDelegate
{
	void HandleCharacterSelect(ZGDfiMenuCharacterType characterType);
}
