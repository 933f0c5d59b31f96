/*
 * Joins a room on a known game-server address, whatever the current connection. DoBegin builds a
 * job list that starts with a disconnect when the shared manager's photonState is not
 * Disconnected. It then adds a connect to serverAddress and a game-server join without client
 * properties, and runs the list as a ZPhotonJobSequence. When the sequence fetches, a failure
 * passes on its answer code, and a success copies the client numbers and properties out of the
 * join job's answer.
 */
using System.Collections;
using System.Collections.Generic;

using ExitGames.Client.Photon;
using Hashtable = System.Collections.Hashtable;

using JalriNor.Photon;
using JalriNor.Skeleton;

namespace JalriNor.Photon
{
    public class ZPhotonJobRoomJoinOnGameServerLong : ZPhotonJobParallel<ZPhotonJobRoomJoinOnGameServerLong.Ans>
    {
        private readonly string _serverAddress;
        private readonly string _roomName;
        /// <summary>
        /// Kept so OnSequenceFetch can read the join answer after the sequence ends.
        /// </summary>
        private ZPhotonJobRoomJoinOnGameServer _jobJoin;

        public ZPhotonJobRoomJoinOnGameServerLong(string serverAddress, string roomName)
        {
            _serverAddress = serverAddress;
            _roomName = roomName;
        }

        protected override void DoBegin()
        {
            var jobsSequence = new List<ZIPhotonJob>();

            // Example: while connected to any server the sequence is disconnect, connect, join;
            // while Disconnected it is just connect, join.
            if(ZScriptEgoist<JalriNorPhotonManager>.sharedInstance.photonState != ZPhotonState.Disconnected)
            {
                var jobDisconnect = new ZPhotonJobDisconnect();
                jobsSequence.Add(jobDisconnect);
            }

            ZIPhotonJob jobConnectToGameServer = new ZPhotonJobConnect(_serverAddress, ZPhotonServerType.Game);
            jobsSequence.Add(jobConnectToGameServer);

            // Null client properties, so key 249 is not sent with the join.
            _jobJoin = new ZPhotonJobRoomJoinOnGameServer(_roomName, null);
            jobsSequence.Add(_jobJoin);

            var jobSequence = new ZPhotonJobSequence(jobsSequence);
            // Subscribed before Begin so the handler is attached even if the sequence fetches
            // during Begin.
            jobSequence.eventFetch += OnSequenceFetch;
            jobSequence.Begin();
        }

        protected override Ans CreateForceFetchAns(ZPhotonAnsCode forceAnsCode)
        {
            return new Ans(forceAnsCode, null, 0, null);
        }

        private void OnSequenceFetch(ZIJob job)
        {
            var photonJob = (ZIPhotonJob)job;

            // On failure only the sequence's answer code is passed on, with null clients, 0 and
            // null properties.
            if(!photonJob.isSuccessful)
            {
                Fetch(new Ans(photonJob.photonAnsCode, null, 0, null));
            }
            else
            {
                // Reads the join job's answer directly; the sequence's own answer serves only for
                // the success check.
                Fetch(new Ans(ZPhotonAnsCode.Ok, _jobJoin.ans.roomClientNrs, _jobJoin.ans.localClientNr, _jobJoin.ans.clientsToProperties));
            }
        }

        /// <summary>
        /// Failed and forced answers carry null clients, localClientNr 0 and null properties.
        /// </summary>
        public class Ans : ZPhotonAns
        {
            private readonly int[] _roomClientNrs;
            private readonly int _localClientNr;
            private readonly Hashtable _clientsToProperties;

            public Ans(ZPhotonAnsCode code, int[] roomClientNrs, int localClientNr, Hashtable clientsToProperties) :
                base(code)
            {
                if(isSuccessful)
                {
                    // Accepted ans and its params
                }
                else
                {
                    // Rejected ans and its params
                }

                _roomClientNrs = roomClientNrs;
                _localClientNr = localClientNr;
                _clientsToProperties = clientsToProperties;
            }

            public int[] roomClientNrs
            {
                get { return _roomClientNrs; }
            }

            public int localClientNr
            {
                get { return _localClientNr; }
            }

            public Hashtable clientsToProperties
            {
                get { return _clientsToProperties; }
            }

            /// <summary>
            /// Indexes clientsToProperties directly, so call it only on a successful answer whose
            /// table is non-null; a missing client number returns null.
            /// </summary>
            public Hashtable GetActorProperties(int clientNr)
            {
                var actorProperties = (Hashtable)_clientsToProperties[clientNr];
                return actorProperties;
            }
        }
    }
}
