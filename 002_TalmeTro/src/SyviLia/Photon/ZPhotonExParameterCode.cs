namespace SyviLia.Photon
{
    /// <summary>
    /// Keys of the master selection and match-make events.
    /// </summary>
    internal class ZPhotonExParameterCode
    {
        public const byte PingRttValue = ZPhotonExEventKey.Rtt;
        public const byte PingRttMaster = ZPhotonExEventKey.RoomMasterNr;
        /// <summary>
        /// The same key as the party creator's success event (167).
        /// </summary>
        public const byte MatchCreateSuccessClients = ZPhotonExEventKey.ClientNrs;
    }
}
