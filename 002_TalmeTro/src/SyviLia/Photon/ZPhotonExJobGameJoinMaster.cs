/*
 * Master-side step that lets a new client join a game already running. It sends the current
 * slot-to-player map, the master number, the arena and the match duration to the new client, waits
 * for that client's RoomPlayerSlaveInfo, then raises GameJoinAccept with the new player under its
 * assigned slot. One real-time deadline set in DoBegin bounds the whole sequence. Every path ends
 * in a single Fetch; only success carries the slot index and player info, and failures carry -1
 * and null.
 */
using System.Collections;
using System.Collections.Generic;

using SyviLia.Photon;

using JalriNor.Photon;

using NorroRel;
using TalmeTro;
using JalriNor.Json;

namespace SyviLia.Photon
{
    internal class ZPhotonExJobGameJoinMaster : ZPhotonJobParallel<ZPhotonExJobGameJoinMaster.Ans>
    {
        public class Ans : ZPhotonAns
        {
            private readonly int _newSlotIndex;
            public ZPhotonPlayerInfo newPlayerInfo { get { return _newPlayerInfo; } }
            private readonly ZPhotonPlayerInfo _newPlayerInfo;

            public Ans(ZPhotonAnsCode code, int newSlotIndex, ZPhotonPlayerInfo newPlayerInfo)
                : base(code)
            {
                this._newSlotIndex = newSlotIndex;
                this._newPlayerInfo = newPlayerInfo;
            }

            public int newSlotIndex
            {
                get { return _newSlotIndex; }
            }
        }

        /// <summary>
        /// A budget for the whole job rather than for each step: if raising GameJoinInfo takes 0.5
        /// s, the wait for the slave's info gets about 10 s.
        /// </summary>
        private const float _masterTimeoutDelay = 10.5f;

        private int _newClientNr;
        private int _roomMasterNr;

        private int _newSlotIndex;

        private Dictionary<int, ZPhotonPlayerInfo> _curPlayersInfo;

        private ZArenaNum _arenaNum;
        private float _matchDuration;

        private JalriNor.ZTime.TimePoint _timeoutTime;

        #region Constructor

        public ZPhotonExJobGameJoinMaster(int newClientNr, int roomMasterNr, int newSlotIndex,
            Dictionary<int, ZPhotonPlayerInfo> curPlayersInfo, ZArenaNum arenaNum, float matchDuration)
        {
            _newClientNr = newClientNr;
            _roomMasterNr = roomMasterNr;

            _newSlotIndex = newSlotIndex;

            _curPlayersInfo = curPlayersInfo;

            _arenaNum = arenaNum;
            _matchDuration = matchDuration;
        }
        #endregion

        #region Protected

        protected override void DoBegin()
        {
            // The deadline is fixed before the coroutine starts, so time spent in the first raise
            // is taken from the later wait.
            _timeoutTime = JalriNor.ZTime.CreateTimePointReal(_masterTimeoutDelay);
            StartCoroutine(CoJoinMaster());
        }

        /// <summary>
        /// Forced answers look like failures: slot -1 and no player info.
        /// </summary>
        protected override Ans CreateForceFetchAns(ZPhotonAnsCode forceAnsCode)
        {
            return new Ans(forceAnsCode, -1, null);
        }
        #endregion

        #region Public properties

        /// <summary>
        /// Known from construction, unlike the Ans, which carries it only after success.
        /// </summary>
        public int newSlotIndex { get { return _newSlotIndex; } }
        #endregion

        #region Private methods

        private IEnumerator CoJoinMaster()
        {
            Ans ans = null;
            var dataGameJoinInfo = new Hashtable();

            ZPhotonExUtility.PackSlotToPlayerDict(_curPlayersInfo, dataGameJoinInfo);

            dataGameJoinInfo[ZPhotonExEventKey.RoomMasterNr] = _roomMasterNr;

            dataGameJoinInfo[ZPhotonExEventKey.ArenaNum] = _arenaNum;
            dataGameJoinInfo[ZPhotonExEventKey.MatchDuration] = _matchDuration;

            // Unlike the later accept, this raise is given the new client's number.
            ZIPhotonJob jobGameJoinInfo = new ZPhotonJobEventRaise(ZPhotonExEventCode.GameJoinInfo, dataGameJoinInfo, true, _newClientNr);
            yield return BeginAndWaitJob(jobGameJoinInfo);

            if (!jobGameJoinInfo.isSuccessful)
            {
                // A failed raise passes on its own answer code.
                ans = new Ans(jobGameJoinInfo.photonAnsCode, -1, null);
            }
            else
            {
                ZPhotonJobEventWait jobWaitSlaveInfo = new ZPhotonJobEventWait(ZPhotonExEventCode.RoomPlayerSlaveInfo,
                    _timeoutTime.timeRest, _newClientNr);

                yield return BeginAndWaitJob(jobWaitSlaveInfo);

                if (!jobWaitSlaveInfo.ans.isSuccessful)
                {
                    // Any wait failure, timeout included, is reported as OperationFailed rather
                    // than the wait's own code.
                    ans = new Ans(ZPhotonAnsCode.OperationFailed, -1, null);
                }
                else
                {
                    var newPlayerInfo = ZPhotonExUtility.DeserializePlayerInfo(jobWaitSlaveInfo.ans.data);

                    Hashtable serializedNewPlayerInfo = new Hashtable();
                    // Keyed by the slot index the master chose in the constructor, not by anything
                    // the new client sent.
                    serializedNewPlayerInfo[_newSlotIndex] = ZPhotonExUtility.SerializePlayerInfo(newPlayerInfo);

                    Hashtable dataGameJoinAccept =
                        ZPhotonUtility.CreateData(ZPhotonExEventKey.SlotToPlayerDict, serializedNewPlayerInfo);
                    // Raised without a client number, unlike the GameJoinInfo event sent to the
                    // new client.
                    ZIPhotonJob jobGameJoinAccept =
                        new ZPhotonJobEventRaise(ZPhotonExEventCode.GameJoinAccept, dataGameJoinAccept, true);
                    yield return BeginAndWaitJob(jobGameJoinAccept);

                    if (!jobGameJoinAccept.isSuccessful)
                    {
                        ans = new Ans(jobGameJoinAccept.photonAnsCode, -1, null);
                    }
                    else
                    {
                        ans = new Ans(ZPhotonAnsCode.Ok, _newSlotIndex, newPlayerInfo);
                    }
                }
            }
            // Reached on every path, so the job answers exactly once.
            Fetch(ans);
        }
        #endregion
    }
}
