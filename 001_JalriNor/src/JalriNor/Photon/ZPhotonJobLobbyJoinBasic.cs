/*
 * Joins the lobby while already connected to the master server, through a thin outer job wrapping
 * LobbyJoinCore. The core locks the manager's Photon state, fails unless that state is
 * MasterServer, and sends the lobby-join operation. A successful response moves the core to
 * waiting for the room-list event. That event sets the manager's state to MasterServerLobby and
 * finishes the job with Ok and the room-list Hashtable; a failed response finishes with
 * OperationFailed. The State enum gates which callbacks act, and fetching or forcing resets it to
 * Idle and releases the lock.
 */
using System.Collections;
using JalriNor.Photon;
using ExitGames.Client.Photon;
using Hashtable = System.Collections.Hashtable;


namespace JalriNor.Photon
{
    //===========================================================================
    // Class "ZPhotonJobLobbyJoinBasic"
    //===========================================================================
    public class ZPhotonJobLobbyJoinBasic : ZPhotonJobWithCore<ZPhotonJobLobbyJoinBasic.Ans, ZPhotonJobLobbyJoinBasic.LobbyJoinCore>
    {
        public ZPhotonJobLobbyJoinBasic() : base(new LobbyJoinCore())
        {
        }


        // Implement ZPhotonJobWithCore<,> ===================================
        // protected

        override protected Ans CreateForceFetchAns(ZPhotonAnsCode forceAnsCode)
        {
            return new Ans(forceAnsCode, null);
        }
        // -------------------------------------------------------------------


        //=======================================================================
        // Class "Ans"
        //=======================================================================
        public class Ans : ZPhotonAns
        {
            private Hashtable _roomList;


            /// <summary>
            /// roomList is null in every failed or forced answer and is set only from the room-list
            /// event.
            /// </summary>
            public Ans(ZPhotonAnsCode code, Hashtable roomList) : base(code)
            {
                _roomList = roomList;
            }


            public Hashtable roomList
            {
                get { return _roomList; }
            }
        }


        //=======================================================================
        // Class "LobbyJoinCore"
        //=======================================================================
        public class LobbyJoinCore : ZPhotonJobFamilyRival<Ans>
        {
            const byte OPERATION_CODE_LOBBY_JOIN = (byte)229;
            const byte EVENT_CODE_ROOM_LIST = (byte)230;
            const byte PARAMETER_CODE_ROOM_LIST = (byte)222;


            /// <summary>
            /// Tracks the step the core has reached: Idle before execution and after finishing,
            /// WaitingResponse after sending, and WaitingEvent after a successful response.
            /// </summary>
            private State _state;


            public LobbyJoinCore()
            {
            }


            // Implement ZPhotonJobFamilyRival<,> ================================
            // protected
            override protected void DoExecute()
            {
                // The lock is taken before the state check, so even the early failure leaves a
                // lock for DoFetch to release.
                photonManager.LockPhotonState(this);
                if (photonState != ZPhotonState.MasterServer) {
                    Fetch(new Ans(ZPhotonAnsCode.OperationFailed, null));
                    return;
                }

                _state = State.WaitingResponse;
                // No parameters are sent; the request goes reliably on channel 0. A false result
                // fails at once, while true leaves the core waiting for the response.
                bool photonResult = photonPeer.OpCustom(OPERATION_CODE_LOBBY_JOIN, null, true, (byte)0);
                if (photonResult == false) {
                    TryFetch(new Ans(ZPhotonAnsCode.OperationFailed, null));
                }
            }
            override protected void DoFetch(Ans ans)
            {
                _state = State.Idle;
                photonManager.UnlockPhotonState(this);
            }
            override protected void DoForceFetch(ZPhotonAnsCode forceAnsCode, ref ZIJob restoringJob)
            {
                _state = State.Idle;
                // Only an executed core holds the lock; a core forced to finish before it ran must
                // not release one.
                if (isExecuted) {
                    photonManager.UnlockPhotonState(this);
                }
            }

            override protected Ans CreateForceFetchAns(ZPhotonAnsCode forceAnsCode)
            {
                return new Ans(forceAnsCode, null);
            }
            // -------------------------------------------------------------------


            // Implement ZPhotonJobFamilyRival<,> ================================
            // public

            // override
            override public void OnPhotonOperationResponse(OperationResponse operationResponse)
            {
                switch(operationResponse.OperationCode) {
                case OPERATION_CODE_LOBBY_JOIN:
                    // A return code of 0 does not finish the job. It only allows the next
                    // room-list event to do so.
                    if (operationResponse.ReturnCode == 0) {
                        _state = State.WaitingEvent;
                    }
                    else {
                        Fetch(new Ans(ZPhotonAnsCode.OperationFailed, null));
                    }
                    break;
                }
            }
            override public void OnPhotonEvent(EventData eventData)
            {
                // Events that arrive before the successful response, or after the job has
                // finished, are ignored because _state is not WaitingEvent.
                if (_state == State.WaitingEvent) {
                    switch(eventData.Code) {
                    case EVENT_CODE_ROOM_LIST:
                        // The manager's state changes before the fetch, so listeners to the fetch
                        // already see the lobby state.
                        photonManager.ChangePhotonState(ZPhotonState.MasterServerLobby, this);

                        // The parameter is cast to a Hashtable. A missing key throws
                        // KeyNotFoundException from the Dictionary indexer.
                        Hashtable roomList = (Hashtable)eventData.Parameters[PARAMETER_CODE_ROOM_LIST];
                        TryFetch(new Ans(ZPhotonAnsCode.Ok, roomList));
                        break;
                    }
                }
            }
            // -------------------------------------------------------------------


            // Types
            private enum State
            {
                Idle,
                WaitingResponse,
                WaitingEvent
            }
        }
    }
}
