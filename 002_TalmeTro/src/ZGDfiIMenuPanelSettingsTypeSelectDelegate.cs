/*
 * Receives the settings type chosen in its select panel.
 */
using UnityEngine;

internal interface ZGDfiIMenuPanelSettingsTypeSelectDelegate
{
	void HandleSettingsTypeSelect(ZGDfiMenuSettingsType settingsType);
}
