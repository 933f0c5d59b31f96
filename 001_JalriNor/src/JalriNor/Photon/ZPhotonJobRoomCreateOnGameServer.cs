/*
 * Creates a room on the game server through a two-layer job. The outer class passes its arguments
 * to a RoomCreateOnGameServerCore and only supplies answers for forced fetches. When it executes,
 * the core locks the photon state and sends operation 227 with the room settings and any client
 * properties. It then waits in WaitingResponse for a zero return code, and in WaitingEvent for
 * event 255, which carries the room's client numbers. On that event it switches the photon state
 * to GameServerRoom and fetches an Ok answer; DoFetch and DoForceFetch both return to Idle and
 * release the lock taken in DoExecute.
 */
using System.Collections;
using System.Collections.Generic;

using ExitGames.Client.Photon;

using JalriNor.Photon;

namespace JalriNor.Photon
{
    public class ZPhotonJobRoomCreateOnGameServer :
        ZPhotonJobWithCore<ZPhotonJobRoomCreateOnGameServer.Ans,
                           ZPhotonJobRoomCreateOnGameServer.RoomCreateOnGameServerCore>
    {
        /// <summary>
        /// The arguments are stored in the core unchanged. A maxPlayerCount of zero or less is
        /// handled only at execute time, by leaving key 255 out of the room table.
        /// </summary>
        public ZPhotonJobRoomCreateOnGameServer(string roomName, int maxPlayerCount, bool isOpen, bool isVisible,
                                                Hashtable clientProperties) :
            base(new RoomCreateOnGameServerCore(roomName, maxPlayerCount, isOpen, isVisible, clientProperties))
        {
        }

        /// <summary>
        /// A forced answer carries no client data: roomClientNrs is null and localClientNr is 0, so
        /// read them only after checking the code.
        /// </summary>
        protected override Ans CreateForceFetchAns(ZPhotonAnsCode forceAnsCode)
        {
            return new Ans(forceAnsCode, null, 0);
        }

        /// <summary>
        /// On success both values come from event 255. Every failed or forced answer holds null and
        /// 0.
        /// </summary>
        public class Ans : ZPhotonAns
        {
            private int[] _roomClientNrs;
            private int   _localClientNr;

            /// <summary>
            /// The fields are assigned the same way whatever isSuccessful reports.
            /// </summary>
            public Ans(ZPhotonAnsCode code, int[] roomClientNrs, int localClientNr) : base(code)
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
            }

            public int[] roomClientNrs
            {
                get { return _roomClientNrs; }
            }

            public int localClientNr
            {
                get { return _localClientNr; }
            }
        }

        public class RoomCreateOnGameServerCore : ZPhotonJobFamilyRival<Ans>
        {
            private string   _roomName;
            private int      _maxPlayerCount;
            private bool     _isOpen;
            private bool     _isVisible;
            private Hashtable _clientProperties;
            /// <summary>
            /// OnPhotonEvent acts only while this is WaitingEvent, so any event that arrives before
            /// a successful operation response is ignored.
            /// </summary>
            private State        _state;

            public RoomCreateOnGameServerCore(string roomName, int maxPlayerCount, bool isOpen, bool isVisible,
                                              Hashtable clientProperties)
            {
                _roomName         = roomName;
                _maxPlayerCount     = maxPlayerCount;
                _isOpen             = isOpen;
                _isVisible          = isVisible;
                _clientProperties   = clientProperties;
            }

            protected override void DoExecute()
            {
                // The lock is taken before anything is sent and is released only in DoFetch or
                // DoForceFetch, so each way out of the job has to pass through one of them.
                photonManager.LockPhotonState(this);
                _state = State.WaitingResponse;

                var customRoomProperties = new Hashtable();

                // A count of zero or less omits key 255 entirely. For example, a count of 0 sends
                // only keys 253 and 254 in the nested table.
                if(_maxPlayerCount > 0)
                {
                    customRoomProperties[(byte)255] = _maxPlayerCount;
                }
                customRoomProperties[(byte)253] = _isOpen;
                customRoomProperties[(byte)254] = _isVisible;

                // The room settings travel as a nested table under key 248, beside the room name
                // under 255 and two flags set to true.
                var operationParameters = new Dictionary<byte, object>
                                          {
                                             { 248, customRoomProperties },
                                             { 241, true                 },
                                             { 250, true                 },
                                             { 255, _roomName            }
                                          };
                
                // Client properties are optional; with null, key 249 is simply not added. The
                // object cast makes this a plain reference comparison.
                if((object)_clientProperties != null)
                {
                    operationParameters[(byte)249] = _clientProperties;
                }

                // False means nothing was sent, so no response can move the job on; the failure is
                // fetched at once instead.
                bool operationCalled = photonPeer.OpCustom((byte)227, operationParameters, true);

                if(!operationCalled)
                {
                    TryFetch(new Ans(ZPhotonAnsCode.OperationFailed, null, 0));
                }
            }

            /// <summary>
            /// Resets to Idle and releases the photon-state lock whatever the answer's code is.
            /// </summary>
            protected override void DoFetch(Ans ans)
            {
                _state = State.Idle;
                photonManager.UnlockPhotonState(this);
            }

            /// <summary>
            /// The same cleanup as DoFetch for a forced end; restoringJob is not touched here.
            /// </summary>
            protected override void DoForceFetch(ZPhotonAnsCode forceAnsCode, ref ZIJob restoringJob)
            {
                _state = State.Idle;
                photonManager.UnlockPhotonState(this);
            }

            protected override Ans CreateForceFetchAns(ZPhotonAnsCode forceAnsCode)
            {
                return new Ans(forceAnsCode, null, 0);
            }

            public override void OnPhotonOperationResponse(OperationResponse operationResponse)
            {
                switch(operationResponse.OperationCode)
                {
                // Responses with any other operation code are ignored.
                case 227:
                    switch(operationResponse.ReturnCode)
                    {
                    // A zero code does not finish the job. It only moves to WaitingEvent, and the
                    // answer comes later from event 255.
                    case 0:
                        _state = State.WaitingEvent;
                        break;

                    // 32766 and every other non-zero return code end the job with OperationFailed.
                    case 32766:
                    default:
                        TryFetch(new Ans(ZPhotonAnsCode.OperationFailed, null, 0));
                        break;
                    }
                    break;
                }
            }

            public override void OnPhotonEvent(EventData eventData)
            {
                switch(_state)
                {
                // In Idle or WaitingResponse every event is dropped, so event 255 counts only
                // after a successful operation response.
                case State.WaitingEvent:
                    switch(eventData.Code)
                    {
                    case 255:
                        // Parameter 252 must hold an int array and parameter 254 an int, or these
                        // casts throw.
                        var roomClientNrs = (int[])eventData.Parameters[(byte)252];
                        var localClientNr = (int)eventData.Parameters[(byte)254];

                        // The photon state becomes GameServerRoom before the fetch, so the unlock
                        // in DoFetch happens with the new state already set.
                        photonManager.ChangePhotonState(ZPhotonState.GameServerRoom, this);
                        TryFetch(new Ans(ZPhotonAnsCode.Ok, roomClientNrs, localClientNr));
                        break;
                    }
                    break;
                }
            }

            /// <summary>
            /// Idle between runs, WaitingResponse after the request is sent, and WaitingEvent after
            /// a zero return code.
            /// </summary>
            private enum State
            {
                Idle = 0,
                WaitingResponse,
                WaitingEvent
            }
        }
    }
}
