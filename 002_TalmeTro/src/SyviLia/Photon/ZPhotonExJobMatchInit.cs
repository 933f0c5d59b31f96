/*
 * Runs the match setup handshake that follows matchmaking, with one room master and any number of
 * slaves. Both roles first run the base class's synchronization job. Each slave then raises event
 * 64 with its packed player info and preferred arena and waits for event 65. The master collects
 * every slave's event 64 and assigns player slots. It draws the arena from all preferences,
 * derives the match duration from the room size and raises event 65 with these to everyone. Each
 * side ends with a single Fetch of an Ans, which carries the slot-to-player map, arena and
 * duration only when the code is Ok.
 */
using System.Collections;
using NorroRel;
using TalmeTro;
using JalriNor;
using JalriNor.DotNet;
using JalriNor.Photon;
using System.Collections.Generic;

namespace SyviLia.Photon
{
    internal class ZPhotonExJobMatchInit : ZPhotonExJobRoomUniformBase<ZPhotonExJobMatchInit.Ans>
    {
        /// <summary>
        /// Result of the handshake; the three data fields stay null unless the full constructor was
        /// given values, as it is only on success.
        /// </summary>
        public class Ans : ZPhotonAns
        {
            private Dictionary<int, ZPhotonPlayerInfo> _dictPlayersInfo;
            private ZArenaNum? _arenaNum;
            private float? _matchDuration;

            public Ans(ZPhotonAnsCode code, Dictionary<int, ZPhotonPlayerInfo> dictPlayersInfo, ZArenaNum? arenaNum, float? matchDuration)
                : base(code)
            {
                _dictPlayersInfo = dictPlayersInfo;
                _arenaNum = arenaNum;
                _matchDuration = matchDuration;
            }

            /// <summary>
            /// Used for every failure and forced answer, so callers must check the code before
            /// reading the nullable data.
            /// </summary>
            public Ans(ZPhotonAnsCode code)
                : this(code, null, null, null)
            {
            }

            public Dictionary<int, ZPhotonPlayerInfo> dictPlayersInfo
            {
                get { return _dictPlayersInfo; }
            }

            public ZArenaNum? arenaNum
            {
                get { return _arenaNum; }
            }

            public float? matchDuration
            {
                get { return _matchDuration; }
            }
        }


        private const float _masterTimeoutDelay = 10.0f;
        /// <summary>
        /// Half a second longer than the master's wait, so a slave still listening for event 65
        /// does not give up just as the master finishes collecting.
        /// </summary>
        private const float _slaveTimeoutDelay = 10.5f;

        private ZPhotonPlayerInfo _localPlayerInfo;
        private ZArenaNum _arenaNum;

        public ZPhotonExJobMatchInit(IEnumerable<int> roomClientNrs, int localClientNr, int roomMasterNr,
            ZPhotonPlayerInfo localPlayerInfo, ZArenaNum arenaNum)
            : base(roomClientNrs, localClientNr, roomMasterNr)
        {
            // Cloned so that later changes to the caller's object cannot alter what gets packed
            // and sent.
            _localPlayerInfo = localPlayerInfo.Clone();
            _arenaNum = arenaNum;
        }

        protected override void DoBegin()
        {
            StartCoroutine(funcCoroutine());
        }

        protected override Ans CreateForceFetchAns(ZPhotonAnsCode forceAnsCode)
        {
            return new Ans(forceAnsCode);
        }

        protected override IEnumerator CoMaster()
        {
            // Begun before synchronization and only awaited after it, so slave events raised while
            // the master is still synchronizing are already being collected; its 10 s timeout runs
            // from here.
            var jobWaitSlavesInfo = new ZPhotonJobEventWaitMultiple(64, otherClientNrs, _masterTimeoutDelay);
            jobWaitSlavesInfo.Begin(this);

            Ans ans = null;

            ZIPhotonJob jobSynchronize = CreateJobSynchronize();
            yield return BeginAndWaitJob(jobSynchronize);

            if (!jobSynchronize.isSuccessful)
            {
                ans = new Ans(ZPhotonAnsCode.OperationFailed);
            }
            else
            {
                yield return WaitJob(jobWaitSlavesInfo);

                if (!jobWaitSlavesInfo.ans.isSuccessful)
                {
                    ans = new Ans(ZPhotonAnsCode.OperationFailed);
                }
                else
                {
                    // Used both to size the map and to pick the match duration, so it counts the
                    // master as well.
                    int roomClientNrsCount = roomClientNrs.Count;

                    var dictPlayersInfo = new Dictionary<int, ZPhotonPlayerInfo>(roomClientNrsCount);
                    var dictArenaWeight = new Dictionary<ZArenaNum, float>();

                    // The master always takes slot 0. Slaves get slots 1, 2, … in the order
                    // allParameters enumerates them, not ordered by client number; with three
                    // slaves the slots are 0 to 3.
                    int itClientNr = 0;
                    dictPlayersInfo[itClientNr] = _localPlayerInfo;
                    dictArenaWeight.AddWeight(_arenaNum);

                    foreach (var pairSlaveInfo in jobWaitSlavesInfo.ans.allParameters)
                    {
                        ++itClientNr;

                        var dataSlaveInfo = pairSlaveInfo.Value.GetParametersData();
                        var slaveInfo = ZPhotonExUtility.UnpackPlayerInfo(dataSlaveInfo);
                        dictPlayersInfo[itClientNr] = slaveInfo;

                        // Key 166 carries the arena preference; the slave writes it under the same
                        // key next to its packed player info.
                        var slaveArenaNum = (ZArenaNum)(int)dataSlaveInfo[(byte)166];
                        dictArenaWeight.AddWeight(slaveArenaNum);
                    }

                    // -- Arena
                    var randomArenaNum = dictArenaWeight.RandomValue();
                    // Every player's preference, the master's included, went through AddWeight
                    // once before the draw.
                    float matchDuration = ZConst.GetMatchDurationForPlayersCount(roomClientNrsCount);

                    var dataMasterInfo = new Hashtable();
                    ZPhotonExUtility.PackSlotToPlayerDict(dictPlayersInfo, dataMasterInfo);
                    // Keys 166 and 164 must match what CoSlave reads back, or the slave's unboxing
                    // casts fail.
                    dataMasterInfo[(byte)166] = randomArenaNum;
                    dataMasterInfo[(byte)164] = matchDuration;

                    ZIPhotonJob jobSendMasterInfo = new ZPhotonJobEventRaise(65, dataMasterInfo, true);
                    yield return BeginAndWaitJob(jobSendMasterInfo);

                    if (!jobSendMasterInfo.isSuccessful)
                    {
                        ans = new Ans(ZPhotonAnsCode.OperationFailed);
                    }
                    else
                    {
                        ans = new Ans(ZPhotonAnsCode.Ok, dictPlayersInfo, randomArenaNum, matchDuration);
                    }
                }
            }

            // Every branch above assigns ans, so exactly one answer is fetched per run.
            Fetch(ans);
        }

        protected override IEnumerator CoSlave()
        {
            // Taken before synchronization, so synchronizing and sending share the 10.5 s budget
            // with the wait for the master's reply below.
            var timeoutTime = ZTime.CreateTimePointReal(_slaveTimeoutDelay);

            Ans ans = null;
            
            ZIPhotonJob jobSynchronize = CreateJobSynchronize();
            yield return BeginAndWaitJob(jobSynchronize);

            if (!jobSynchronize.isSuccessful)
            {
                ans = new Ans(ZPhotonAnsCode.OperationFailed);
            }
            else
            {
                var dataSlaveInfo = new Hashtable();
                ZPhotonExUtility.PackPlayerInfo(_localPlayerInfo, dataSlaveInfo);
                dataSlaveInfo[(byte)166] = _arenaNum;

                ZIPhotonJob jobSendSlaveInfo = new ZPhotonJobEventRaise(64, dataSlaveInfo, true);
                yield return BeginAndWaitJob(jobSendSlaveInfo);

                if (!jobSendSlaveInfo.isSuccessful)
                {
                    ans = new Ans(ZPhotonAnsCode.OperationFailed);
                }
                else
                {
                    ZPhotonJobEventWait jobWaitMasterInfo
                        = new ZPhotonJobEventWait(65, timeoutTime.timeRest);

                    yield return BeginAndWaitJob(jobWaitMasterInfo);

                    if (!jobWaitMasterInfo.isSuccessful)
                    {
                        ans = new Ans(ZPhotonAnsCode.OperationFailed);
                    }
                    else
                    {
                        var dataMasterInfo = jobWaitMasterInfo.ans.data;

                        // The map comes from the master, so every client ends up with the same
                        // slot numbering, the master included.
                        var dictPlayersInfo = ZPhotonExUtility.UnpackSlotToPlayerDict(dataMasterInfo);
                        ZArenaNum arenaNum = (ZArenaNum)(int)dataMasterInfo[(byte)166];
                        float matchDuration = (float)dataMasterInfo[(byte)164];

                        ans = new Ans(ZPhotonAnsCode.Ok, dictPlayersInfo, arenaNum, matchDuration);
                    }
                }
            }

            Fetch(ans);
        }
    }
}
