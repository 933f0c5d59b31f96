/*
 * Runs the creating side of random matchmaking. It creates a room for up to three players, tagged
 * with the owner's mode type and grade, and collects client numbers from Join and Leave events.
 * The match is settled once enough clients have arrived or a deadline passes. DoBegin sets the
 * deadline, resets the client set and starts CoMatchCreateStrategy; the State field decides which
 * joins are still accepted. On success the room is marked as playing and the collected clients are
 * told; DoForceFetch instead queues a cancel event and forces the pending locking job, returning
 * both as one restoring sequence.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using JalriNor;
using JalriNor.Photon;
using Hashtable = System.Collections.Hashtable;

namespace SyviLia.Photon
{
    internal class ZPhotonExJobMatchMakeRandomCreate : ZPhotonJobParallel<ZPhotonExAnsMatchMake>
    {
        /// <summary>
        /// PreWait covers room creation, Waiting covers the collecting loop and PostWait the
        /// closing steps; Join events are accepted only in the first two.
        /// </summary>
        private enum State
        {
            PreWait,
            Waiting,
            PostWait
        }

        /// <summary>
        /// Used both as the room capacity given to the create job and as the client count that ends
        /// the waiting loop early.
        /// </summary>
        private const int _maxPlayerCount = 3;

        private readonly ZPhotonExJobMatchMakeRandom _owner;

        /// <summary>
        /// Client numbers seen joining the room; as a set it counts a repeated Join once, and a
        /// Leave for an unknown number changes nothing.
        /// </summary>
        private readonly HashSet<int> _clientNrs = new HashSet<int>();

        private State _state;

        private ZTime.TimePoint _timeoutTime;

        private ZIPhotonJob _curLockingJob;

        public ZPhotonExJobMatchMakeRandomCreate(ZPhotonExJobMatchMakeRandom owner)
        {
            _owner = owner;
        }

        public static ZPhotonExJobMatchMakeRandomCreate Create(ZPhotonExJobMatchMakeRandom owner)
        {
            return new ZPhotonExJobMatchMakeRandomCreate(owner);
        }

        /// <summary>
        /// The own deadline is derived from the base create duration and a scatter value; the
        /// waiting loop also stops at the owner's timeout, whichever comes first.
        /// </summary>
        protected override void DoBegin()
        {
            float duration = TalmeTro.ZConst.matchMakeRandomCreateDt;
            duration = ZTime.GenerateDuration(duration, TalmeTro.ZConst.matchMakeRandomCreateScatter);
            _timeoutTime = duration.CreateTimePointReal();

            _clientNrs.Clear();

            _state = State.PreWait;
            StartCoroutine(CoMatchCreateStrategy());
        }

        protected override void DoForceFetch(ZPhotonAnsCode forceAnsCode, ref ZIJob restoringJob)
        {
            var restoringJobs = new List<ZIJob>();

            // A cancel event is queued only when already inside a game server room, so clients
            // that joined stop waiting for this match.
            if (photonState == ZPhotonState.GameServerRoom)
            {
                ZIJob restoringJob0 = new ZPhotonJobEventRaise((byte) ZPhotonExEventCode.MatchCreateCancel, null, true);
                restoringJobs.Add(restoringJob0);
            }

            // A locking job that never began has nothing to undo and is skipped; its own restoring
            // job, if any, runs after the cancel.
            if ((_curLockingJob != null) && (_curLockingJob.isBegun))
            {
                ZIJob restoringJob1 = null;
                _curLockingJob.ForceFetch(forceAnsCode, ref restoringJob1);
                _curLockingJob = null;

                if (restoringJob1 != null)
                {
                    restoringJobs.Add(restoringJob1);
                }
            }

            // With nothing to restore, the ref argument is left as it was.
            if (restoringJobs.Count > 0)
            {
                restoringJob = new ZJobSequenceBreakable(restoringJobs);
            }
        }

        protected override ZPhotonExAnsMatchMake CreateForceFetchAns(ZPhotonAnsCode forceAnsCode)
        {
            return new ZPhotonExAnsMatchMake(forceAnsCode);
        }

        public override void OnPhotonEvent(EventData eventData)
        {
            int clientNr;
            switch (eventData.Code)
            {
                case ZPhotonEventCode.Join:
                    clientNr = ZPhotonUtility.GetClientNr(eventData.Parameters);
                    // Joins arriving after the state moves to PostWait are ignored, so the client
                    // list sent with MatchCreateSuccess stays fixed.
                    bool b0State = (_state == State.PreWait) || (_state == State.Waiting);
                    bool b0CountLimit = (_clientNrs.Count <= _maxPlayerCount);
                    if (b0State && b0CountLimit)
                    {
                        _clientNrs.Add(clientNr);

                        // Replies with MatchCreateJoined, passing the joiner's client number; the
                        // job is started but not awaited because this void handler cannot yield.
                        ZPhotonJobEventRaise job = new ZPhotonJobEventRaise((byte) ZPhotonExEventCode.MatchCreateJoined,
                            null, true, clientNr);
                        job.Begin(this);
                    }

                    break;

                case ZPhotonEventCode.Leave:
                    clientNr = ZPhotonUtility.GetClientNr(eventData.Parameters);
                    _clientNrs.Remove(clientNr);
                    break;
            }
        }

        private IEnumerator CoMatchCreateStrategy()
        {
            ZPhotonExAnsMatchMake ans = null;

            string roomName = ZPhotonUtility.GetFreeRoomName();
            Hashtable roomProperties = ZPhotonExUtility.CreateRoomProperties(ZPhotonExRoomState.MatchMake, _owner.gpModeType, _owner.grade);
            ZPhotonJobRoomCreate jobRoomCreate = new ZPhotonJobRoomCreate(roomName, _maxPlayerCount, true, true, _owner.localClientProperties,
                roomProperties);
            _curLockingJob = jobRoomCreate;
            yield return BeginAndWaitJob(jobRoomCreate);
            if (!jobRoomCreate.isSuccessful)
            {
                ans = new ZPhotonExAnsMatchMake(jobRoomCreate.photonAnsCode);
            }
            else
            {
                _state = State.Waiting;
                // Checks once per yield until three clients are recorded or either deadline
                // passes; Leave events can lower the count meanwhile.
                while ((_clientNrs.Count < _maxPlayerCount) && (_timeoutTime.isInFuture) && (_owner.timeoutTime.isInFuture))
                {
                    yield return null;
                }

                // One or zero recorded clients is no match: a count of 1 at timeout gives
                // NoFreePlayers, while 2 goes on to start the game.
                if (_clientNrs.Count <= 1)
                {
                    ans = new ZPhotonExAnsMatchMake(ZPhotonAnsCode.NoFreePlayers);
                }
                else
                {
                    _state = State.PostWait;
                    ZPhotonAnsCode? failureCode = null;

                    // Setting the room state to PlayingGame stops the room from passing the
                    // joiners' MatchMake filter.
                    Hashtable roomData = ZPhotonUtility.CreateData((byte)ZPhotonExRoomParameterCode.RoomState, ZPhotonExRoomState.PlayingGame);
                    ZIPhotonJob jobRoomSetPlayingGame = new ZPhotonJobRoomSetProperties(roomData, true);
                    yield return BeginAndWaitJob(jobRoomSetPlayingGame);

                    if (!jobRoomSetPlayingGame.isSuccessful)
                    {
                        failureCode = jobRoomSetPlayingGame.photonAnsCode;
                    }
                    else
                    {
                        var dataSendSuccess = new Hashtable();
                        dataSendSuccess[(byte) ZPhotonExParameterCode.MatchCreateSuccessClients] = _clientNrs.ToArray();
                        ZIPhotonJob jobSendSuccess = new ZPhotonJobEventRaise((byte) ZPhotonExEventCode.MatchCreateSuccess, dataSendSuccess, true, _clientNrs);
                        yield return BeginAndWaitJob(jobSendSuccess);

                        if (!jobSendSuccess.isSuccessful)
                        {
                            failureCode = jobSendSuccess.photonAnsCode;
                        }
                        else
                        {
                            ans = new ZPhotonExAnsMatchMake(ZPhotonAnsCode.Ok, roomName, _clientNrs.ToArray(), jobRoomCreate.ans.localClientNr);
                        }
                    }

                    // If either closing step failed, the cancel is raised without awaiting and
                    // that step's failure code becomes the answer.
                    if (failureCode.HasValue)
                    {
                        ZIPhotonJob jobMatchMakeCancel = new ZPhotonJobEventRaise((byte) ZPhotonExEventCode.MatchCreateCancel, null, true);
                        jobMatchMakeCancel.Begin(this);
                        ans = new ZPhotonExAnsMatchMake(failureCode.Value);
                    }
                }
            }

            Fetch(ans);
        }
    }
}
