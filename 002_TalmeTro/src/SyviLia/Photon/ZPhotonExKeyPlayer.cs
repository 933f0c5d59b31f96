namespace SyviLia.Photon
{
    /// <summary>
    /// Keys of a player's info table (ZPhotonExUtility.SerializePlayerInfo); the values are the
    /// event keys of the same fields.
    /// </summary>
    internal class ZPhotonExKeyPlayer
    {
        public const byte SlotMasterNr = ZPhotonExEventKey.SlotMasterNr;
        public const byte CharaType = ZPhotonExEventKey.CharacterType;
        public const byte PlayerId = ZPhotonExEventKey.PlayerId;
        public const byte PlayerName = ZPhotonExEventKey.PlayerName;
        public const byte PlayerRating = ZPhotonExEventKey.Rating;
        public const byte PlayerValor = ZPhotonExEventKey.Valor;
        public const byte Skills = ZPhotonExEventKey.Skills;
        public const byte Boosts = ZPhotonExEventKey.Boost;
        public const byte TraitData = ZPhotonExEventKey.TraitData;
        public const byte IsBoostingXp = ZPhotonExEventKey.IsBoostingXp;
        public const byte WinCountDuringDay = ZPhotonExEventKey.WinCountDuringDay;
    }
}
