/*
 * Creates a room from any connection state by walking a fixed chain of steps, each run as a child
 * job under this one. DoExecute picks the first step from the manager's state. Each successful
 * step then calls SwitchToNextState, which advances to the next State value and starts that step's
 * job. The master-server creation step yields the game server's address, after which the job
 * disconnects, connects to that address and creates the room there. Any failed step ends the whole
 * job with that step's answer code, and the final success copies the room's client numbers into
 * the answer.
 */
using JalriNor.Photon;
using ExitGames.Client.Photon;
using Hashtable = System.Collections.Hashtable;


namespace JalriNor.Photon
{
	//===========================================================================
	// Class "ZPhotonJobRoomCreate"
	//===========================================================================
	public class ZPhotonJobRoomCreate : ZPhotonJobFamilyRival<ZPhotonJobRoomCreate.Ans>
	{
		/// <summary>
		/// Set from the master-server creation answer, whether or not that step succeeded. It is
		/// null until that step finishes, and it is reported in every answer, including failures
		/// and forced ones.
		/// </summary>
		private string _gameServerAddress;
        private readonly string _roomName;
	
		/// <summary>
		/// Jobs for the connect and disconnect steps are created anew in ScheduleStateJob and
		/// cleared when this job finishes. The two room-creation jobs, by contrast, are built once
		/// in the constructor and reused.
		/// </summary>
		private ZIPhotonJob _jobPreDisconnect;
		private ZIPhotonJob _jobConnectMasterServer;
        private readonly ZPhotonJobRoomCreateOnMasterServer _jobCreateOnMasterServer;

		private ZIPhotonJob _jobDisconnect;
        private ZIPhotonJob _jobConnectGameServer;
        private readonly ZPhotonJobRoomCreateOnGameServer _jobCreateOnGameServer;

        /// <summary>
        /// The current step. The order of the State values is the order in which the steps run.
        /// </summary>
        private State _state;



        public ZPhotonJobRoomCreate(string roomName,
                                    int maxPlayerCount, bool isOpen, bool isVisible,
                                    Hashtable clientProperties,
                                    Hashtable roomProperties)
        {
            _roomName = roomName;

            // Room properties go only to the master-server request, and client properties go only
            // to the game-server request.
            _jobCreateOnMasterServer = new ZPhotonJobRoomCreateOnMasterServer(roomName, roomProperties,
                maxPlayerCount, isOpen, isVisible);

            _jobCreateOnGameServer = new ZPhotonJobRoomCreateOnGameServer(roomName, maxPlayerCount, isOpen, isVisible, clientProperties);
		}


        // Implement ZPhotonJobFamilyRival<> =================================
        // protected

        override protected void DoExecute()
        {
            // Example: from MasterServerLobby, the job starts at PreCreatingRoom and then runs
            // Disconnecting, ConnectingGameServer and CreatingRoom. From GameServerRoom, it first
            // runs PreDisconnecting and PreConnectingMasterServer before those same steps.
            switch (photonState) {
            case ZPhotonState.Disconnected:
                _state = State.PreConnectingMasterServer;
                break;
            case ZPhotonState.MasterServer:
            case ZPhotonState.MasterServerLobby:
                _state = State.PreCreatingRoom;
                break;
            case ZPhotonState.GameServer:
            case ZPhotonState.GameServerRoom:
                _state = State.PreDisconnecting;
                break;
            }
            ScheduleStateJob();
        }
        override protected void DoFetch(Ans ans)
        {
            _state = State.Idle;
            _jobPreDisconnect = null;
            _jobConnectMasterServer = null;
            _jobDisconnect = null;
            _jobConnectGameServer = null;
        }
        override protected void DoForceFetch(ZPhotonAnsCode forceAnsCode, ref ZIJob restoringJob)
        {
            // Only the current step's child is subscribed, so only its handler is removed. This
            // stops the child's later fetch from advancing a job that has already finished.
            switch (_state) {
            case State.PreDisconnecting:
                _jobPreDisconnect.eventFetch -= OnFetchScheduleNext;
                break;
            case State.PreConnectingMasterServer:
                _jobConnectMasterServer.eventFetch -= OnFetchScheduleNext;
                break;
            case State.PreCreatingRoom:
                _jobCreateOnMasterServer.eventFetch -= OnJobCreateOnMasterServerFetch;
                break;
            case State.Disconnecting:
                _jobDisconnect.eventFetch -= OnFetchScheduleNext;
                break;
            case State.ConnectingGameServer:
                _jobConnectGameServer.eventFetch -= OnFetchScheduleNext;
                break;
            case State.CreatingRoom:
                _jobCreateOnGameServer.eventFetch -= OnJobCreateOnGameServerFetch;
                break;
            }
            _state = State.Idle;
            _jobPreDisconnect = null;
            _jobConnectMasterServer = null;
            _jobDisconnect = null;
            _jobConnectGameServer = null;
        }

        /// <summary>
        /// A forced answer has no client numbers and local client number 0. It carries the game
        /// server address only if the master-server step had already finished.
        /// </summary>
        override protected Ans CreateForceFetchAns(ZPhotonAnsCode forceAnsCode)
        {
            return new Ans(forceAnsCode, _gameServerAddress, _roomName, null, 0);
        }
        // -------------------------------------------------------------------


        private void ScheduleStateJob()
        {
            switch (_state) {
            case State.Idle:
                // invalid!
                break;
            case State.PreDisconnecting:
                _jobPreDisconnect = new ZPhotonJobDisconnect();
                _jobPreDisconnect.eventFetch += OnFetchScheduleNext;
                _jobPreDisconnect.Begin(this);
                break;

            case State.PreConnectingMasterServer:
                _jobConnectMasterServer = new ZPhotonJobConnect(photonManager.photonConfig.masterServer, ZPhotonServerType.Master);
                _jobConnectMasterServer.eventFetch += OnFetchScheduleNext;
                _jobConnectMasterServer.Begin(this);
                break;

            case State.PreCreatingRoom:
                _jobCreateOnMasterServer.eventFetch += OnJobCreateOnMasterServerFetch;
                _jobCreateOnMasterServer.Begin(this);
                break;

            case State.Disconnecting:
                _jobDisconnect = new ZPhotonJobDisconnect();
                _jobDisconnect.eventFetch += OnFetchScheduleNext;
                _jobDisconnect.Begin(this);
                break;

            case State.ConnectingGameServer:
                // The address comes from the master-server creation answer. That step must have
                // succeeded for this state to be reached, because OnJobCreateOnMasterServerFetch
                // advances only on success.
                _jobConnectGameServer = new ZPhotonJobConnect(_jobCreateOnMasterServer.ans.serverAddress, ZPhotonServerType.Game);
                _jobConnectGameServer.eventFetch += OnFetchScheduleNext;
                _jobConnectGameServer.Begin(this);
                break;

            case State.CreatingRoom:
                _jobCreateOnGameServer.eventFetch += OnJobCreateOnGameServerFetch;
                _jobCreateOnGameServer.Begin(this);
                break;
            }
        }
        private void SwitchToNextState()
        {
            // Advancing relies on the declared order of State: for example, PreCreatingRoom plus
            // one is Disconnecting. Reordering or inserting values changes the flow of the whole
            // job.
            _state++;
            ScheduleStateJob();
        }
        private void OnFetchScheduleNext(ZIJob job)
        {
            // This handler is shared by the four connect and disconnect steps. Each child is
            // unsubscribed before the job moves on, so a later fetch of that child is not handled
            // again.
            job.eventFetch -= OnFetchScheduleNext;
            if (job.isSuccessful == true) {
                SwitchToNextState();
            }
            else {
                ZIPhotonJob _job = (ZIPhotonJob)job;
                // A failed step passes its own answer code on, so the caller sees which failure
                // ended the chain, for example a refused game-server connection.
                Fetch(new Ans(_job.photonAnsCode, _gameServerAddress, _roomName, null, 0));
            }
        }
        private void OnJobCreateOnMasterServerFetch(ZIJob job)
        {
            ZIPhotonJob _job = (ZIPhotonJob)job;

			// The address is stored before the success check, so a failure answer still carries
			// whatever address the master-server answer held.
			_gameServerAddress = _jobCreateOnMasterServer.ans.serverAddress;

			_jobCreateOnMasterServer.eventFetch -= OnJobCreateOnMasterServerFetch;
			if (_jobCreateOnMasterServer.isSuccessful == true) {
				SwitchToNextState();
			}
			else {
                Fetch(new Ans(_job.photonAnsCode, _gameServerAddress, _roomName, null, 0));
            }
		}
        private void OnJobCreateOnGameServerFetch(ZIJob job)
        {
            ZIPhotonJob _job = (ZIPhotonJob)job;

            _jobCreateOnGameServer.eventFetch -= OnJobCreateOnGameServerFetch;
			if (_jobCreateOnGameServer.isSuccessful == true) {
                // The success answer takes its code, client numbers and local client number from
                // the game-server creation answer.
                Fetch(new Ans(_jobCreateOnGameServer.ans, _gameServerAddress, _roomName));
			}
			else {
                Fetch(new Ans(_job.photonAnsCode, _gameServerAddress, _roomName, null, 0));
            }
        }




        // Nested Types ==========================================================
        // public
        public class Ans : ZPhotonAns
        {
            private readonly string _gameServerAddress;
            private readonly string _roomName;
            private readonly int[] _roomClientNrs;
            private readonly int _localClientNr;


            public Ans(ZPhotonAnsCode ansCode, string gameServerAddress, string roomName, int[] roomClientNrs, int localClientNr) : base(ansCode)
            {
                _gameServerAddress = gameServerAddress;
                _roomName = roomName;

                _roomClientNrs = roomClientNrs;
                _localClientNr = localClientNr;
            }

            /// <summary>
            /// Builds the final answer from the game-server creation answer, keeping the address
            /// and room name this job already holds.
            /// </summary>
            public Ans(ZPhotonJobRoomCreateOnGameServer.Ans ans, string gameServerAddress, string roomName) :
                this(ans.code, gameServerAddress, roomName, ans.roomClientNrs, ans.localClientNr)
            {
            }


            public string gameServerAddress
            {
                get { return _gameServerAddress; }
            }
            public string roomName
            {
                get { return _roomName; }
            }
            public int[] roomClientNrs
            {
                get { return _roomClientNrs; }
            }
            /// <summary>
            /// 0 in every answer that was built without a game-server answer, that is, in failed
            /// and forced ones.
            /// </summary>
            public int localClientNr
            {
                get { return _localClientNr; }
            }
        }


        // Types private;
        private enum State
        {
            Idle,
            PreDisconnecting,
            PreConnectingMasterServer,
            PreCreatingRoom,
            Disconnecting,
            ConnectingGameServer,
            CreatingRoom
        }
    }
}
