/*
 * Byte codes for the game's custom Photon events, grouped by the objects they concern: game
 * objects, match setup, party and dev. Senders and receivers compare the raw byte, so every client
 * in a room must use the same values, and two names with one value are indistinguishable on the
 * wire. Values are not contiguous: groups start at round numbers and leave gaps, and some later
 * names are aliases of earlier codes rather than new numbers.
 */
namespace SyviLia.Photon
{
    internal class ZPhotonExEventCode
    {
        // GameObject
        public const byte OrderProduce = 1;
        public const byte OrderEnd = 2;
        public const byte OrderRemove = 3;
        public const byte Pvd = 4;
        public const byte HealthUpdate = 5;
        public const byte RageUpdate = 6;
        public const byte RageAdd = 7;

        // EPhotonExOrderedGameObject
        public const byte ActionSyncBegin = 8;
        public const byte ActionAsyncBegin = 9;
        public const byte ActionAsyncEnd = 10;
        public const byte MasterSelectorReady = 11;
        public const byte SendRtt = 12;
        public const byte MasterSelected = 13;
        /// <summary>
        /// Both aliases reuse existing codes, so a handler for 12 or 13 also receives these events.
        /// </summary>
        public const byte PingCompleted = SendRtt;
        public const byte PingRttMasterSelected = MasterSelected;
        public const byte MasterReady = 14;
        public const byte SyncTransform = 15;
        public const byte TakeHit = 16;
        public const byte AcceptHit = 17;
        public const byte ImpactStateTryAttach = 18;
        public const byte StatusSet = 19;
        public const byte StatusUnset = 20;

        public const byte BulletCreate = 21;
        public const byte BulletDestroy = 22;
        public const byte ActorDie = 23;

        public const byte PlatformBeginMove = 30;

        public const byte BonusCreate = 40;
        public const byte BonusPickedUp = 41;
        public const byte BonusDestroy = 42;

        public const byte PlayerParamChange = 50;

        // Match
        public const byte SyncReq = 60;
        public const byte SyncAck = 61;
        /// <summary>
        /// Placed at 87, outside the 60s match block; the party block 81–86 skips 84, and 87 is
        /// taken here.
        /// </summary>
        public const byte SyncOk = 87;

        public const byte MatchConfirmBySlave = 62;
        public const byte MatchConfirmByMaster = 63;

        public const byte RoomPlayerSlaveInfo = 64;
        public const byte RoomPlayerMasterInfo = 65;

        public const byte GameJoinInfo = 66;
        public const byte GameJoinAccept = 67;

        public const byte MatchEnd = 68;

        public const byte MatchMakeSuccess = 69;
        public const byte MatchMakeCancel = 70;
        public const byte MatchMakeJoinAccept = 71;

        // The names the random match-make jobs use: the creator's acknowledgement and the joiner's
        // wait must be one code.
        public const byte MatchCreateSuccess = MatchMakeSuccess;
        public const byte MatchCreateCancel = MatchMakeCancel;
        public const byte MatchCreateJoined = MatchMakeJoinAccept;
        /// <summary>
        /// Joined and JoinedAccepted are both 71, so a wait for one also completes on the other.
        /// </summary>
        public const byte MatchCreateJoinedAccepted = MatchMakeJoinAccept;

        // Photon party
        public const byte PartyJoinRequest = 81;
        public const byte PartyJoinAllow = 82;
        public const byte PartyReadyForMatchMake = 83;
        public const byte PartySyncAllSlots = 85;
        public const byte PartySyncLocalSlot = 86;
        // The names the party join job uses; the party creator answers 81 with 82.
        public const byte SlotInvieteAccept = PartyJoinRequest;
        public const byte SlotInvieteAcceptInitialParams = PartyJoinAllow;

        /// <summary>
        /// 90 follows the party block; the dev code at 100 is the highest value here.
        /// </summary>
        public const byte RespawnPlayEffect = 90;

        // dev
        public const byte DevSynchTime = 100;
    }
}
