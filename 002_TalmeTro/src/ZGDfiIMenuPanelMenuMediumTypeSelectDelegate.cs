/*
 * Receives the medium menu type chosen in its panel.
 */
using UnityEngine;

internal interface ZGDfiIMenuPanelMenuMediumTypeSelectDelegate
{
	void HandleMenuMediumTypeSelect(ZGDfiMenuMediumType mediumType);
}
