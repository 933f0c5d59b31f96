/*
 * Receives the leader type chosen in its select panel.
 */
using UnityEngine;

internal interface ZGDfiIMenuPanelLeaderTypeSelectDelegate
{
	void HandleLeaderTypeSelect(ZGDfiMenuLeaderType leaderType);
}
