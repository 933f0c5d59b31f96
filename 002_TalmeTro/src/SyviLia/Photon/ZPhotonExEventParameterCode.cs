namespace SyviLia.Photon
{
    /// <summary>
    /// Keys of the party join events, as the party creator reads and writes them (172, 170, 173).
    /// </summary>
    internal class ZPhotonExEventParameterCode
    {
        public const byte SlotInviteAcceptWho = ZPhotonExEventKey.PartyPlayerId;
        public const byte SlotInviteAcceptInitialParamsData = ZPhotonExEventKey.PartyAllSlotsParamSet;
        public const byte SlotInviteAcceptInitialParamsSlotIndex = ZPhotonExEventKey.PartyPlayerSlotIndex;
    }
}
