/*
 * Joins a named room from any connection state by chaining child jobs. DoExecute picks a starting
 * State from the current photon state. ScheduleStateJob then starts that State's job, subscribes a
 * completion handler, and begins the child with this job as parent. When a child succeeds,
 * SwitchToNextState moves to the next enum value, so the steps run in order: disconnect, connect
 * to the master server, join on the master server, disconnect, connect to the game server at the
 * address the master returned, and join on the game server. The first child that fails ends the
 * whole job with its answer code, and a forced fetch cancels whichever child is running.
 */
using System.Collections;

using ExitGames.Client.Photon;
using JalriNor.Photon;

namespace JalriNor.Photon
{
    public class ZPhotonJobRoomJoin : ZPhotonJobFamilyRival<ZPhotonJobRoomJoin.Ans>
    {
        private readonly string _roomName;

        /// <summary>
        /// The disconnect and connect jobs are created fresh in ScheduleStateJob and cleared on
        /// fetch. The two join jobs are built once in the constructor and reused.
        /// </summary>
        private ZIPhotonJob _jobPreDisconnect;
        private ZIPhotonJob _jobConnectMasterServer;
        private ZPhotonJobRoomJoinOnMasterServer _jobJoinOnMasterServer;
        private ZIPhotonJob _jobDisconnect;
        private ZIPhotonJob _jobConnectGameServer;
        private ZPhotonJobRoomJoinOnGameServer _jobJoinOnGameServer;
        private State _state;

        public ZPhotonJobRoomJoin(string roomName, Hashtable clientProperties)
        {
            _roomName = roomName;
            // Only the game-server join receives clientProperties.
            _jobJoinOnMasterServer = new ZPhotonJobRoomJoinOnMasterServer(roomName);
            _jobJoinOnGameServer = new ZPhotonJobRoomJoinOnGameServer(roomName, clientProperties);
        }

        public string roomName
        {
            get { return _roomName; }
        }

        protected override void DoExecute()
        {
            // Example: from MasterServerLobby the job starts at PreJoiningRoom and skips the first
            // disconnect and connect. From GameServer it starts at PreDisconnecting and runs all
            // six steps. Any other photonState leaves _state unchanged, and when that is Idle no
            // child is started.
            switch(photonState)
            {
            case ZPhotonState.Disconnected:
                _state = State.PreConnectingMasterServer;
                break;

            case ZPhotonState.MasterServer:
            case ZPhotonState.MasterServerLobby:
                _state = State.PreJoiningRoom;
                break;

            case ZPhotonState.GameServer:
            case ZPhotonState.GameServerRoom:
                _state = State.PreDisconnecting;
                break;
            }

            ScheduleStateJob();
        }

        /// <summary>
        /// Drops references to the per-run disconnect and connect jobs. The join jobs are kept
        /// because they belong to this instance.
        /// </summary>
        protected override void DoFetch(Ans ans)
        {
            _state = State.Idle;
            _jobPreDisconnect = null;
            _jobConnectMasterServer = null;
            _jobDisconnect = null;
            _jobConnectGameServer = null;
        }

        protected override void DoForceFetch(ZPhotonAnsCode forceAnsCode, ref ZIJob restoringJob)
        {
            // Only the child for the current State is running, so only it is unsubscribed and
            // forced. Unsubscribing first keeps its fetch from advancing to the next step.
            switch(_state)
            {
            case State.PreDisconnecting:
                _jobPreDisconnect.eventFetch -= OnFetchScheduleNext;
                _jobPreDisconnect.ForceFetch(forceAnsCode, ref restoringJob);
                break;

            case State.PreConnectingMasterServer:
                _jobConnectMasterServer.eventFetch -= OnFetchScheduleNext;
                _jobConnectMasterServer.ForceFetch(forceAnsCode, ref restoringJob);
                break;

            case State.PreJoiningRoom:
                _jobJoinOnMasterServer.eventFetch -= OnJobJoinOnMasterServerFetch;
                // The join children are forced with OperationCancelled rather than forceAnsCode,
                // and without restoringJob.
                _jobJoinOnMasterServer.ForceFetch(ZPhotonAnsCode.OperationCancelled);
                break;

            case State.Disconnecting:
                _jobDisconnect.eventFetch -= OnFetchScheduleNext;
                _jobDisconnect.ForceFetch(forceAnsCode, ref restoringJob);
                break;

            case State.ConnectingGameServer:
                _jobConnectGameServer.eventFetch -= OnFetchScheduleNext;
                _jobConnectGameServer.ForceFetch(forceAnsCode, ref restoringJob);
                break;

            case State.JoiningRoom:
                _jobJoinOnGameServer.eventFetch -= OnJobJoinOnGameServerFetch;
                _jobJoinOnGameServer.ForceFetch(ZPhotonAnsCode.OperationCancelled);
                break;
            }

            // The same cleanup as DoFetch, leaving the job Idle and ready for another run.
            _state = State.Idle;
            _jobPreDisconnect = null;
            _jobConnectMasterServer = null;
            _jobDisconnect = null;
            _jobConnectGameServer = null;
        }

        protected override Ans CreateForceFetchAns(ZPhotonAnsCode forceAnsCode)
        {
            // A forced answer keeps the room name but has null clients, localClientNr 0 and null
            // properties.
            return new Ans(forceAnsCode, _roomName, null, 0, null);
        }

        private void ScheduleStateJob()
        {
            switch(_state)
            {
            case State.Idle:
                break;

            case State.PreDisconnecting:
                _jobPreDisconnect = new ZPhotonJobDisconnect();
                // Subscribing before Begin means that even a child which fetches during Begin
                // reaches OnFetchScheduleNext.
                _jobPreDisconnect.eventFetch += OnFetchScheduleNext;
                _jobPreDisconnect.Begin(this);
                break;

            case State.PreConnectingMasterServer:
                _jobConnectMasterServer =
                    new ZPhotonJobConnect(photonManager.photonConfig.masterServer, ZPhotonServerType.Master);
                _jobConnectMasterServer.eventFetch += OnFetchScheduleNext;
                _jobConnectMasterServer.Begin(this);
                break;

            case State.PreJoiningRoom:
                _jobJoinOnMasterServer.eventFetch += OnJobJoinOnMasterServerFetch;
                _jobJoinOnMasterServer.Begin(this);
                break;

            case State.Disconnecting:
                _jobDisconnect = new ZPhotonJobDisconnect();
                _jobDisconnect.eventFetch += OnFetchScheduleNext;
                _jobDisconnect.Begin(this);
                break;

            case State.ConnectingGameServer:
                // This State is reached only after the master-server join succeeded, so its answer
                // holds the game-server address.
                _jobConnectGameServer =
                    new ZPhotonJobConnect(_jobJoinOnMasterServer.ans.serverAddress, ZPhotonServerType.Game);
                _jobConnectGameServer.eventFetch += OnFetchScheduleNext;
                _jobConnectGameServer.Begin(this);
                break;

            case State.JoiningRoom:
                _jobJoinOnGameServer.eventFetch += OnJobJoinOnGameServerFetch;
                _jobJoinOnGameServer.Begin(this);
                break;
            }
        }

        private void SwitchToNextState()
        {
            // Relies on enum order. For example, PreJoiningRoom (3) + 1 is Disconnecting (4), so
            // reordering the members reorders the steps.
            _state = _state + 1;
            ScheduleStateJob();
        }

        /// <summary>
        /// Shared by the disconnect and connect steps. It removes itself from the child so it runs
        /// once per child.
        /// </summary>
        private void OnFetchScheduleNext(ZIJob job)
        {
            job.eventFetch -= OnFetchScheduleNext;

            if(job.isSuccessful)
            {
                SwitchToNextState();
            }
            else
            {
                // The cast holds for every child subscribed to this handler, since each is a
                // ZIPhotonJob.
                var photonJob = (ZIPhotonJob)job;
                Fetch(new Ans(photonJob.photonAnsCode, _roomName, null, 0, null));
            }
        }

        private void OnJobJoinOnMasterServerFetch(ZIJob job)
        {
            _jobJoinOnMasterServer.eventFetch -= OnJobJoinOnMasterServerFetch;

            if(_jobJoinOnMasterServer.isSuccessful)
            {
                SwitchToNextState();
            }
            else
            {
                Fetch(new Ans(_jobJoinOnMasterServer.photonAnsCode, _roomName, null, 0, null));
            }
        }

        private void OnJobJoinOnGameServerFetch(ZIJob job)
        {
            _jobJoinOnGameServer.eventFetch -= OnJobJoinOnGameServerFetch;

            if(_jobJoinOnGameServer.isSuccessful)
            {
                // Copies the clients and properties from the game-server join answer and adds the
                // room name.
                Fetch(new Ans(_jobJoinOnGameServer.ans, _roomName));
            }
            else
            {
                Fetch(new Ans(_jobJoinOnGameServer.photonAnsCode, _roomName, null, 0, null));
            }
        }

        /// <summary>
        /// Built from the game-server join answer on success. Otherwise it comes from a bare code
        /// with null clients, localClientNr 0 and null properties.
        /// </summary>
        public class Ans : ZPhotonAns
        {
            private readonly string _roomName;
            private readonly int[] _roomClientNrs;
            private readonly int _localClientNr;
            private readonly Hashtable _clientsToProperties;

            public Ans(ZPhotonAnsCode code, string roomName, int[] roomClientNrs, int localClientNr,
                       Hashtable clientsToProperties) : base(code)
            {
                _roomName = roomName;
                _roomClientNrs = roomClientNrs;
                _localClientNr = localClientNr;
                _clientsToProperties = clientsToProperties;
            }

            public Ans(ZPhotonJobRoomJoinOnGameServer.Ans ans, string roomName) : this(ans.code, roomName, ans.roomClientNrs, ans.localClientNr, ans.clientsToProperties)
            {
            }

            public string roomName
            {
                get { return _roomName; }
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
            /// Use only when clientsToProperties is non-null. A client number with no entry returns
            /// null.
            /// </summary>
            public Hashtable GetClientProperties(int clientNr)
            {
                var clientProperties = (Hashtable)_clientsToProperties[clientNr];
                return clientProperties;
            }
        }

        /// <summary>
        /// The member order is the step order, because SwitchToNextState adds one. JoiningRoom is
        /// never advanced past, since its handler fetches instead.
        /// </summary>
        private enum State
        {
            Idle = 0,

            PreDisconnecting,
            PreConnectingMasterServer,
            PreJoiningRoom,

            Disconnecting,
            ConnectingGameServer,
            JoiningRoom
        }
    }
}
