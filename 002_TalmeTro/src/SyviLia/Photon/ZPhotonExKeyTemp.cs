namespace SyviLia.Photon
{
    /// <summary>
    /// Keys of the room synchronization events.
    /// </summary>
    internal class ZPhotonExKeyTemp
    {
        public const byte SyncToken = ZPhotonExEventKey.SyncToken;
    }
}
