/*
 * Byte keys for the entries of custom Photon event data Hashtables, for example
 * dataGameJoinInfo[ZPhotonExEventKey.RoomMasterNr] in the game-join job. Every value in this class
 * is distinct, so keys from different groups can share one Hashtable without collision. The values
 * are not in declaration order: position keys, for example, are spread over 8–11, 25–26, 28–29 and
 * 40–44. Unused numbers such as 47–49 and 54–60 are free for new keys, but one must first check
 * that nothing below already holds the number.
 */
namespace SyviLia.Photon
{
    internal class ZPhotonExEventKey
    {
        public const byte Context = 100;
        public const byte PackageId = 101;
        public const byte ParamType = 102;
        public const byte DeltaValue = 103;

        /// <summary>
        /// 45 and 46 fill a gap between the hit-context keys (30–38) and the PVD-context keys
        /// (40–44).
        /// </summary>
        public const byte OwnerSlotIndex = 45;
        public const byte GoPath = 46;

        // Order
        public const byte OrderType = 1;
        public const byte OrderState = 2;
        public const byte OrderIsJustHappened = 3;
        public const byte OrderTimeStart = 4;
        public const byte OrderTimeStateChange = 5;
        public const byte OrderRestTimeToLive = 6;
        public const byte OrderContextDirHoriz = 7;

        // PVD
        public const byte InWorldPositionX = 8;
        public const byte InWorldPositionY = 9;

        /// <summary>
        /// A separate pair from the world position at 8 and 9.
        /// </summary>
        public const byte InCameraPositionX = 25;
        public const byte InCameraPositionY = 26;

        public const byte RevicePositionX = 28;
        public const byte RevicePositionY = 29;

        public const byte VelocityX = 10;
        public const byte VelocityY = 11;
        public const byte DirHoriz = 12;
        /// <summary>
        /// DirWay sits at 61, away from DirHoriz at 12.
        /// </summary>
        public const byte DirWay = 61;

        public const byte Health = 13;
        /// <summary>
        /// HealthMax uses 91, far from Health at 13.
        /// </summary>
        public const byte HealthMax = 91;
        public const byte Rage = 14;
        public const byte Enrage = 27;

        public const byte ActionName = 15;
        public const byte ModeType = 63;

        public const byte Time = 16;
        public const byte Status = 62;
        public const byte IsLanded = 39;

        public const byte BulletPrefabShell = 50;
        public const byte BulletImpactToAttach = 51;

        public const byte BulletId = 52;

        public const byte BulletIsKill = 53;

        public const byte Rtt = 17;

        /// <summary>
        /// Sent in the game-join info together with ArenaNum and MatchDuration.
        /// </summary>
        public const byte RoomMasterNr = 18;
        public const byte SlotIndex = 19;

        public const byte SyncTransformData = 20;
        public const byte EulerAnglesX = 21;
        public const byte EulerAnglesY = 22;
        public const byte EulerAnglesZ = 23;
        public const byte HittedClientNr = 24;

        public const byte OrderContextHitAngle = 30;
        public const byte OrderContextHitVelocity = 31;
        public const byte OrderContextHitIsFlip = 32;
        public const byte OrderContextHitType = 33;
        public const byte OrderContextHitPowerType = 34;
        public const byte OrderContextHitDuration = 35;
        public const byte OrderContextHitDirection = 36;
        public const byte OrderContextHitDamage = 37;
        public const byte OrderContextHitDeltaRage = 38;

        public const byte OrderContextPvdPositionX = 40;
        public const byte OrderContextPvdPositionY = 41;
        public const byte OrderContextPvdVelocityX = 42;
        public const byte OrderContextPvdVelocityY = 43;
        public const byte OrderContextPvdDirection = 44;

        public const byte OrderContextDieKillerActor = 80;
        public const byte OrderContextDieByDeadZone = 81;

        // Bonus
        public const byte BonusName = 70;

        // Match
        public const byte SyncToken = 150;
        public const byte ConfirmValue = 151;
        public const byte RejectList = 152;
        /// <summary>
        /// From here to 169 there is one key for each field of ZPhotonPlayerInfo.
        /// </summary>
        public const byte SlotMasterNr = 153;
        public const byte CharacterType = 154;
        public const byte PlayerId = 155;
        public const byte PlayerName = 156;
        public const byte Skills = 157;
        public const byte Boost = 158;
        public const byte TraitData = 159;
        public const byte IsBoostingXp = 160;
        public const byte WinCountDuringDay = 161;
        /// <summary>
        /// In the game-join accept its value maps a slot index to serialized player info.
        /// </summary>
        public const byte SlotToPlayerDict = 162;
        public const byte PlayerInfo = 163;
        public const byte MatchDuration = 164;
        public const byte TimeElapsed = 165;
        public const byte ArenaNum = 166;
        public const byte ClientNrs = 167;
        public const byte Rating = 168;
        public const byte Valor = 169;

        // photon party
        public const byte PartyAllSlotsParamSet = 170;
        public const byte PartyLocalSlotParamSet = 171;
        public const byte PartyPlayerId = 172;
        public const byte PartyPlayerSlotIndex = 173;
    }
}
