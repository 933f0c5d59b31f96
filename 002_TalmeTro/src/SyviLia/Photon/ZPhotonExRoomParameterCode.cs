/*
 * Re-exports the room state custom property key from ZPhotonExRoomKey.
 */
namespace SyviLia.Photon
{
    internal class ZPhotonExRoomParameterCode
    {
        public const byte RoomState = ZPhotonExRoomKey.RoomState;
    }
}
