namespace SyviLia.Photon
{
    /// <summary>
    /// Custom room property keys under the names the room jobs use.
    /// </summary>
    internal class ZPhotonExKeyRoom
    {
        public const byte ModeType = ZPhotonExRoomKey.GpModeType;
        public const byte Grade = ZPhotonExRoomKey.Grade;
        public const byte RoomState = ZPhotonExRoomKey.RoomState;
    }
}
