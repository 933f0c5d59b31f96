/*
 * Receives the server region chosen in the server select panel.
 */
using UnityEngine;
using JalriNor.Photon;

internal interface ZGDfiIMenuPanelServerSelectDelegate
{
	void HandleServerSelect(ZPhotonServerRegion serverRegion);
}
