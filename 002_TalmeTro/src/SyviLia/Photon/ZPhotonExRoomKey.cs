/*
 * Byte keys for Photon room properties: mode type, grade and room state.
 */
namespace SyviLia.Photon
{
    internal class ZPhotonExRoomKey
    {
        public const byte GpModeType = 1;
        public const byte Grade = 2;
        public const byte RoomState = 3;
    }
}
