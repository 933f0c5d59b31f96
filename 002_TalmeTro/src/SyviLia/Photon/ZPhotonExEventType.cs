namespace SyviLia.Photon
{
    /// <summary>
    /// Event codes of the room synchronization.
    /// </summary>
    internal class ZPhotonExEventType
    {
        public const byte SyncReq = ZPhotonExEventCode.SyncReq;
        public const byte SyncAck = ZPhotonExEventCode.SyncAck;
        public const byte SyncOk = ZPhotonExEventCode.SyncOk;
    }
}
