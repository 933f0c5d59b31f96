using System.Collections.Generic;
using JalriNor.Photon;

internal partial class ZGDfiDevMenuPanelRoomSelect
{
    /// <summary>
    /// Rebuilds the entries from the lobby's room list, in its order; the count reads
    /// "current/max".
    /// </summary>
    private void UpdateRoomEntries(IEnumerable<ZPhotonRoomInfo> roomInfoList)
    {
        _roomEntries.Clear();
        foreach (var roomInfo in roomInfoList)
        {
            _roomEntries.Add(new RoomEntry {
                roomName = roomInfo.roomName,
                playerCount = string.Format("{0}/{1}", roomInfo.curPlayerCount, roomInfo.maxPlayerCount),
                isOpen = roomInfo.isOpen,
                isExist = true
            });
        }
    }
}
