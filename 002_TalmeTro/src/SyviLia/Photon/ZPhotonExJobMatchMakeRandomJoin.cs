/*
 * Runs the joining side of random matchmaking. After joining the lobby, it repeatedly picks a
 * random open MatchMake room that has the owner's mode type and grade, has a free slot and has not
 * been tried yet, then joins it. Before each join it starts waits for the creator's
 * MatchCreateJoinedAccepted, MatchCreateSuccess and MatchCreateCancel events. After a successful
 * join it waits for acceptance, then for whichever of success or cancel comes first. A success
 * answer carries the room name, the creator's client list and the local client number.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using JalriNor;
using JalriNor.Photon;
using Hashtable = System.Collections.Hashtable;

namespace SyviLia.Photon
{
    internal class ZPhotonExJobMatchMakeRandomJoin : ZPhotonJobParallel<ZPhotonExAnsMatchMake>
    {
        private readonly ZPhotonExJobMatchMakeRandom _owner;

        private ZTime.TimePoint _timeoutTime;

        /// <summary>
        /// The job forced on a force fetch: first the lobby join, then the latest room join.
        /// </summary>
        private ZIPhotonJob _curLockingJob;

        private readonly HashSet<int> _roomClientNrs = new HashSet<int>();

        private readonly Hashtable _roomClientProperties = new Hashtable();

        public ZPhotonExJobMatchMakeRandomJoin(ZPhotonExJobMatchMakeRandom owner)
        {
            _owner = owner;
        }

        public static ZPhotonExJobMatchMakeRandomJoin Create(ZPhotonExJobMatchMakeRandom owner)
        {
            return new ZPhotonExJobMatchMakeRandomJoin(owner);
        }

        protected override void DoBegin()
        {
            float duration = TalmeTro.ZConst.matchMakeRandomJoinDt;
            duration = ZTime.GenerateDuration(duration, TalmeTro.ZConst.matchMakeRandomJoinScatter);
            _timeoutTime = duration.CreateTimePointReal();

            _roomClientNrs.Clear();
            _roomClientProperties.Clear();

            StartCoroutine(CoMatchJoinStrategy());
        }

        protected override void DoForceFetch(ZPhotonAnsCode forceAnsCode, ref ZIJob restoringJob)
        {
            // The locking job's restoring job is passed straight out as this job's restoring job.
            if ((_curLockingJob != null) && (_curLockingJob.isBegun))
            {
                _curLockingJob.ForceFetch(forceAnsCode, ref restoringJob);
                _curLockingJob = null;
            }
        }

        protected override ZPhotonExAnsMatchMake CreateForceFetchAns(ZPhotonAnsCode forceAnsCode)
        {
            return new ZPhotonExAnsMatchMake(forceAnsCode);
        }

        private IEnumerator CoMatchJoinStrategy()
        {
            ZPhotonExAnsMatchMake ans = null;

            ZPhotonJobLobbyJoin jobLobbyJoin = new ZPhotonJobLobbyJoin();
            _curLockingJob = jobLobbyJoin;
            yield return BeginAndWaitJob(jobLobbyJoin);
            if (!jobLobbyJoin.isSuccessful)
            {
                ans = new ZPhotonExAnsMatchMake(jobLobbyJoin.photonAnsCode);
            }
            else
            {
                // Each pass rereads the room list, so rooms that filled up or changed state since
                // the last pass drop out.
                while (_timeoutTime.isInFuture)
                {
                    var availableRoomInfos = photonManager.roomList;

                    var matchingRoomInfos = availableRoomInfos.Where(x =>
                        (x.isOpen == true)
                        && (x.GetRoomState() == ZPhotonExRoomState.MatchMake)
                        && (x.GetGpModeType() == _owner.gpModeType)
                        && (x.GetGrade() == _owner.grade)
                        && (x.curPlayerCount < x.maxPlayerCount)
                        && (!_owner.triedRoomNames.Contains(x.roomName))
                    ).ToList();

                    // When no candidate is left, the search ends at once with NoFreePlayers
                    // instead of waiting for new rooms.
                    if (matchingRoomInfos.Count == 0)
                    {
                        ans = new ZPhotonExAnsMatchMake(ZPhotonAnsCode.NoFreePlayers);
                        break;
                    }

                    var random = new Random();
                    int roomIndex = random.Next(matchingRoomInfos.Count);
                    ZPhotonRoomInfo roomInfo = matchingRoomInfos.ElementAt(roomIndex);

                    // Recorded on the owner before joining, so a failed or cancelled room is not
                    // picked again in later passes.
                    _owner.triedRoomNames.Add(roomInfo.roomName);

                    // The waits are begun before the room join so events raised right after the
                    // join are not missed; the accept wait lasts the remaining search time plus
                    // two seconds.
                    var jobWaitAccept = new ZPhotonJobEventWait((byte)ZPhotonExEventCode.MatchCreateJoinedAccepted, _timeoutTime.timeRest + 2.0f);
                    jobWaitAccept.Begin(this);

                    // Success and cancel waits last the sum of the creator's base duration and its
                    // scatter value.
                    float createStrategyMaxDuration = TalmeTro.ZConst.matchMakeRandomCreateDt + TalmeTro.ZConst.matchMakeRandomCreateScatter;

                    var jobWaitSuccess = new ZPhotonJobEventWait((byte) ZPhotonExEventCode.MatchCreateSuccess, createStrategyMaxDuration);
                    jobWaitSuccess.Begin(this);

                    var jobWaitCancel = new ZPhotonJobEventWait((byte) ZPhotonExEventCode.MatchCreateCancel, createStrategyMaxDuration);
                    jobWaitCancel.Begin(this);

                    ZPhotonJobRoomJoin jobRoomJoin = new ZPhotonJobRoomJoin(roomInfo.roomName, _owner.localClientProperties);
                    _curLockingJob = jobRoomJoin;
                    yield return BeginAndWaitJob(jobRoomJoin);
                    // A failed room join falls through to the next pass, which tries another room
                    // while time remains.
                    if (jobRoomJoin.isSuccessful)
                    {
                        yield return WaitJob(jobWaitAccept);
                        if (!jobWaitAccept.isSuccessful)
                        {
                            ans = new ZPhotonExAnsMatchMake(jobWaitAccept.photonAnsCode);
                            break;
                        }

                        yield return WaitFirstJob(jobWaitSuccess, jobWaitCancel);
                        // When the cancel wait finished first, a received cancel gives
                        // OperationFailed and, with no break, the loop goes on to another room.
                        if (jobWaitCancel.isFetched)
                        {
                            if (jobWaitCancel.isSuccessful)
                            {
                                ans = new ZPhotonExAnsMatchMake(ZPhotonAnsCode.OperationFailed);
                            }

                            else
                            {
                                ans = new ZPhotonExAnsMatchMake(jobWaitCancel.photonAnsCode);
                            }
                        }

                        else
                        {
                            if (!jobWaitSuccess.isSuccessful)
                            {
                                ans = new ZPhotonExAnsMatchMake(jobWaitSuccess.photonAnsCode);
                                break;
                            }
                            else
                            {
                                var matchData = ZPhotonUtility.GetParametersData(jobWaitSuccess.ans.parameters);
                                // The client numbers are read from the MatchCreateSuccessClients
                                // entry that the creator put into the success event.
                                int[] clientNrs = ZPhotonUtility.GetDataArray<int>(matchData, (byte)ZPhotonExParameterCode.MatchCreateSuccessClients);
                                ans = new ZPhotonExAnsMatchMake(ZPhotonAnsCode.Ok, jobRoomJoin.ans.roomName, clientNrs, jobRoomJoin.ans.localClientNr);
                                break;
                            }
                        }
                    }
                }
            }

            // Reached when the deadline passes without a decisive answer, for example after only
            // failed joins or cancels.
            if(ans == null)
            {
                ans = new ZPhotonExAnsMatchMake(ZPhotonAnsCode.OperationFailed);
            }

            Fetch(ans);
        }
    }
}
