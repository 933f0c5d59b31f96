/*
 * Receives the RoomEntry chosen in the dev menu room panel.
 */
using UnityEngine;

internal interface ZGDfiIDevMenuPanelRoomSelectDelegate
{
	void HandleRoomSelect(ZGDfiDevMenuPanelRoomSelect.RoomEntry roomEntry);
}
