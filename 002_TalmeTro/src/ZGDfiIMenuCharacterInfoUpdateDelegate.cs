/*
 * Notified with the character type whose data changed.
 */
using UnityEngine;

internal interface ZGDfiIMenuCharacterInfoUpdateDelegate
{
	void HandleDataUpdate(ZGDfiMenuCharacterType characterType);
}
