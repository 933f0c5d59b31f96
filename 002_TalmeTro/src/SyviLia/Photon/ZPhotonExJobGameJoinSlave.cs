using System.Collections;
using System.Collections.Generic;

using JalriNor;
using JalriNor.Photon;

using NorroRel;

namespace SyviLia.Photon
{
    /// <summary>
    /// Newcomer side of joining a running match, the counterpart of ZPhotonExJobGameJoinMaster. It
    /// joins the room, takes the room state the master sends it, sends its own player info to the
    /// master and waits for the master to announce it with its slot.
    /// </summary>
    internal class ZPhotonExJobGameJoinSlave : ZPhotonJobParallel<ZPhotonExJobGameJoinSlave.Ans>
    {
        public class Ans : ZPhotonAns
        {
            private readonly ZArenaNum _arenaNum;
            private readonly float _matchDuration;
            private readonly int _localClientNr;
            private readonly int _roomMasterNr;
            private readonly Dictionary<int, ZPhotonPlayerInfo> _dictPlayersInfo;

            public Ans(ZPhotonAnsCode code, ZArenaNum arenaNum, float matchDuration, int localClientNr, int roomMasterNr,
                Dictionary<int, ZPhotonPlayerInfo> dictPlayersInfo)
                : base(code)
            {
                _arenaNum = arenaNum;
                _matchDuration = matchDuration;
                _localClientNr = localClientNr;
                _roomMasterNr = roomMasterNr;
                _dictPlayersInfo = dictPlayersInfo;
            }

            public Ans(ZPhotonAnsCode code)
                : this(code, default(ZArenaNum), 0f, 0, 0, null)
            {
            }

            public ZArenaNum arenaNum { get { return _arenaNum; } }
            public float matchDuration { get { return _matchDuration; } }
            public int localClientNr { get { return _localClientNr; } }
            public int roomMasterNr { get { return _roomMasterNr; } }
            /// <summary>
            /// Every slot of the match by slot index, this client's own included.
            /// </summary>
            public Dictionary<int, ZPhotonPlayerInfo> dictPlayersInfo { get { return _dictPlayersInfo; } }
        }

        /// <summary>
        /// The limit covers the whole join, like the master's.
        /// </summary>
        private const float _slaveTimeoutDelay = 10.5f;

        private string _roomName;
        private ZPhotonPlayerInfo _localPlayerInfo;

        public ZPhotonExJobGameJoinSlave(string roomName, ZPhotonPlayerInfo localPlayerInfo)
        {
            _roomName = roomName;
            // Cloned, because the client number is written into it once the room is joined.
            _localPlayerInfo = localPlayerInfo.Clone();
        }

        protected override void DoBegin()
        {
            StartCoroutine(CoJoinSlave());
        }

        protected override Ans CreateForceFetchAns(ZPhotonAnsCode forceAnsCode)
        {
            return new Ans(forceAnsCode);
        }

        private IEnumerator CoJoinSlave()
        {
            var timeoutTime = ZTime.CreateTimePointReal(_slaveTimeoutDelay);
            Ans ans = null;

            // The master sends the room state as soon as it sees this client join, so the wait
            // begins before the join.
            var jobWaitJoinInfo = new ZPhotonJobEventWait(ZPhotonExEventCode.GameJoinInfo, timeoutTime.timeRest);
            jobWaitJoinInfo.Begin(this);

            var jobRoomJoin = new ZPhotonJobRoomJoin(_roomName, null);
            yield return BeginAndWaitJob(jobRoomJoin);

            if (!jobRoomJoin.isSuccessful)
            {
                ans = new Ans(jobRoomJoin.ans.code);
            }
            else
            {
                yield return WaitJob(jobWaitJoinInfo);

                if (!jobWaitJoinInfo.isSuccessful)
                {
                    ans = new Ans(ZPhotonAnsCode.OperationFailed);
                }
                else
                {
                    int localClientNr = jobRoomJoin.ans.localClientNr;
                    var dataJoinInfo = jobWaitJoinInfo.ans.data;
                    var dictPlayersInfo = ZPhotonExUtility.UnpackSlotToPlayerDict(dataJoinInfo);
                    int roomMasterNr = (int)dataJoinInfo[ZPhotonExEventKey.RoomMasterNr];
                    var arenaNum = (ZArenaNum)System.Convert.ToInt32(dataJoinInfo[ZPhotonExEventKey.ArenaNum]);
                    float matchDuration = System.Convert.ToSingle(dataJoinInfo[ZPhotonExEventKey.MatchDuration]);

                    var jobWaitAccept = new ZPhotonJobEventWait(ZPhotonExEventCode.GameJoinAccept, timeoutTime.timeRest, roomMasterNr);
                    jobWaitAccept.Begin(this);

                    _localPlayerInfo.slotMasterNr = localClientNr;
                    ZIPhotonJob jobSendInfo = new ZPhotonJobEventRaise(ZPhotonExEventCode.RoomPlayerSlaveInfo,
                        ZPhotonExUtility.SerializePlayerInfo(_localPlayerInfo), true, roomMasterNr);
                    yield return BeginAndWaitJob(jobSendInfo);

                    if (!jobSendInfo.isSuccessful)
                    {
                        ans = new Ans(jobSendInfo.photonAnsCode);
                    }
                    else
                    {
                        yield return WaitJob(jobWaitAccept);

                        if (!jobWaitAccept.isSuccessful)
                        {
                            ans = new Ans(ZPhotonAnsCode.OperationFailed);
                        }
                        else
                        {
                            // The accept holds the one new slot: this client's.
                            foreach (var pIt in ZPhotonExUtility.UnpackSlotToPlayerDict(jobWaitAccept.ans.data))
                            {
                                dictPlayersInfo[pIt.Key] = pIt.Value;
                            }
                            ans = new Ans(ZPhotonAnsCode.Ok, arenaNum, matchDuration, localClientNr, roomMasterNr, dictPlayersInfo);
                        }
                    }
                }
            }

            Fetch(ans);
        }
    }
}
