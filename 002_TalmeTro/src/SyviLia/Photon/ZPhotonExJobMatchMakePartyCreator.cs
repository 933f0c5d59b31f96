/*
 * Lets the leader of a party host a matchmaking room and admit outside players up to four in
 * total. It marks the room's state property (key 3) as MatchMake. It then accepts Photon join
 * events until the set is full or the party timeout passes, answering each admitted client with
 * event 71. If more than one client is accepted, it marks the room PlayingGame and raises event 69
 * to the accepted clients. Event 69 lists them under key 167, and the joiners wait for it. A
 * failure after the wait, or a forced stop, raises event 70 so joiners can cancel.
 */
using System;
using System.Collections;
using System.Linq;
using NorroRel;
using TalmeTro;
using JalriNor;
using JalriNor.DotNet;
using JalriNor.Photon;
using System.Collections.Generic;

namespace SyviLia.Photon
{
    internal class ZPhotonExJobMatchMakePartyCreator : ZPhotonJobParallel<ZPhotonExAnsMatchMake>
    {
        public ZPhotonExJobMatchMakePartyCreator(string roomName, int localClientNr, IEnumerable<int> partyClientNrs)
        {
            _roomName = roomName;
            _localClientNr = localClientNr;
            _partyClientNrs = partyClientNrs;
        }

        protected override void DoBegin()
        {
            // The deadline is set when the job begins, not at construction, so each run gets the
            // full party duration.
            _timeoutTime = ZTime.CreateTimePointReal(ZConst.matchMakePartyDuration);

            // Seeded with the party members so they count toward the four-player cap; a party of 3
            // leaves room for one outsider.
            _acceptedClientNrs.Clear();
            foreach (int e in _partyClientNrs)
                _acceptedClientNrs.Add(e);

            _state = State.Waiting;

            StartCoroutine(CoPartyCreatorStrategy());
        }

        protected override void DoForceFetch(ZPhotonAnsCode forceAnsCode, ref ZIJob restoringJob)
        {
            // Whatever the forced code, joiners are told to cancel through event 70.
            restoringJob = new ZPhotonJobEventRaise(70, null, true);
        }

        protected override ZPhotonExAnsMatchMake CreateForceFetchAns(ZPhotonAnsCode forceAnsCode)
        {
            return new ZPhotonExAnsMatchMake(forceAnsCode);
        }

        public override void OnPhotonEvent(ExitGames.Client.Photon.EventData eventData)
        {
            int joinClientNr = 0;

            switch (eventData.Code)
            {
                // Photon's join event. A client is admitted only while still Waiting and under the
                // cap. Once PostWait is set, late joiners are no longer added or answered.
                case 255:
                    joinClientNr = ZPhotonUtility.GetClientNr(eventData.Parameters);

                    bool b1 = _state == State.Waiting;
                    bool b2 = _acceptedClientNrs.Count < _maxPlayerCount;

                    if (b1 && b2)
                    {
                        // The set ignores a duplicate, but event 71 is still raised to that client
                        // again.
                        _acceptedClientNrs.Add(joinClientNr);
                        ZIPhotonJob jobJoinSuccess = new ZPhotonJobEventRaise(71, null, true, joinClientNr);
                        jobJoinSuccess.Begin(this);
                    }
                    break;

                // Photon's leave event; dropping the client frees a slot during the wait. It also
                // keeps a departed client out of the final list sent with event 69.
                case 254:
                    joinClientNr = ZPhotonUtility.GetClientNr(eventData.Parameters);
                    _acceptedClientNrs.Remove(joinClientNr);
                    break;
            }
        }

        private IEnumerator CoPartyCreatorStrategy()
        {
            ZPhotonExAnsMatchMake ans = null;

            Hashtable dataRoomMatchMake = ZPhotonUtility.CreateData((byte)3, ZPhotonExRoomState.MatchMake);

            ZIPhotonJob jobRoomSetMatchMake = new ZPhotonJobRoomSetProperties(dataRoomMatchMake, true);
            yield return BeginAndWaitJob(jobRoomSetMatchMake);

            if (!jobRoomSetMatchMake.isSuccessful)
            {
                ans = new ZPhotonExAnsMatchMake(ZPhotonAnsCode.OperationFailed);
            }
            else
            {
                // Polled once per frame; it ends early when the fourth client is accepted,
                // otherwise at the deadline.
                while (_acceptedClientNrs.Count < _maxPlayerCount && _timeoutTime.isInFuture)
                {
                    yield return null;
                }

                // One or no accepted client means nobody besides the creator joined, so no match
                // is started.
                if (_acceptedClientNrs.Count <= 1)
                {
                    ans = new ZPhotonExAnsMatchMake(ZPhotonAnsCode.NoFreePlayers);
                }
                else
                {
                    // Set before the awaited room update so that joins arriving during the
                    // following steps are turned away.
                    _state = State.PostWait;

                    ZPhotonAnsCode? failureCode;
                    failureCode = null;

                    Hashtable dataRoomPlayingGame = ZPhotonUtility.CreateData((byte)3, ZPhotonExRoomState.PlayingGame);

                    ZIPhotonJob jobRoomSetPlayingGame = new ZPhotonJobRoomSetProperties(dataRoomPlayingGame, true);
                    yield return BeginAndWaitJob(jobRoomSetPlayingGame);

                    if (!jobRoomSetPlayingGame.isSuccessful)
                    {
                        failureCode = jobRoomSetPlayingGame.photonAnsCode;
                    }
                    else
                    {
                        var dataSendSuccess = new Hashtable();
                        dataSendSuccess[(byte)167] = _acceptedClientNrs.ToArray();

                        // Sent only to the accepted clients, with their numbers as an array under
                        // key 167 for the joiners to read.
                        ZIPhotonJob jobSendSuccess = new ZPhotonJobEventRaise(69, dataSendSuccess, true, _acceptedClientNrs);
                        yield return BeginAndWaitJob(jobSendSuccess);

                        if (!jobSendSuccess.isSuccessful)
                        {
                            failureCode = jobSendSuccess.photonAnsCode;
                        }
                        else
                        {
                            ans = new ZPhotonExAnsMatchMake(ZPhotonAnsCode.Ok, _roomName, _acceptedClientNrs.ToArray(), _localClientNr);
                        }
                    }

                    // Failures of either room update or event send end here, so joiners hear event
                    // 70 and the answer keeps that step's Photon code.
                    if (failureCode.HasValue)
                    {
                        ZIPhotonJob jobMatchMakeCancel = new ZPhotonJobEventRaise(70, null, true);
                        jobMatchMakeCancel.Begin(this);

                        ans = new ZPhotonExAnsMatchMake(failureCode.Value);
                    }
                }
            }

            Fetch(ans);
        }


        private enum State
        {
            Waiting,
            PostWait
        }

        private const int _maxPlayerCount = 4;
        private string _roomName;
        private int _localClientNr;
        private IEnumerable<int> _partyClientNrs;
        private State _state;
        private ZTime.TimePoint _timeoutTime;
        private HashSet<int> _acceptedClientNrs = new HashSet<int>();
    }
}
