namespace SyviLia.Photon
{
    /// <summary>
    /// Keys of the match set-up events: one player's info, and the slot-to-player table. The table
    /// key is the one the game-join accept event sends its table under.
    /// </summary>
    internal class ZPhotonExKeyTeamWar
    {
        public const byte PlayerInfo = ZPhotonExEventKey.PlayerInfo;
        public const byte SlotProperties = ZPhotonExEventKey.SlotToPlayerDict;
    }
}
