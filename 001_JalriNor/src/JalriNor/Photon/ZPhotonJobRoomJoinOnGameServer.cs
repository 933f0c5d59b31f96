/*
 * Joins an existing room on the game server through a two-layer job. The outer class passes the
 * room name and optional client properties to a RoomJoinOnGameServerCore. The core locks the
 * photon state and sends operation 226. On a zero return code it keeps the actor property table
 * from parameter 249 if present, then waits for event 255 with the client numbers. It then sets
 * the photon state to GameServerRoom and fetches an Ok answer with the numbers and the stored
 * table, and DoFetch and DoForceFetch both return to Idle and unlock.
 */
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;

using JalriNor.Photon;

namespace JalriNor.Photon
{
    public class ZPhotonJobRoomJoinOnGameServer :
        ZPhotonJobWithCore<ZPhotonJobRoomJoinOnGameServer.Ans,
                           ZPhotonJobRoomJoinOnGameServer.RoomJoinOnGameServerCore>
    {
        public ZPhotonJobRoomJoinOnGameServer(string roomName, Hashtable clientProperties) :
            base(new RoomJoinOnGameServerCore(roomName, clientProperties))
        {
        }

        /// <summary>
        /// A forced answer has null clients, localClientNr 0 and null properties.
        /// </summary>
        protected override Ans CreateForceFetchAns(ZPhotonAnsCode forceAnsCode)
        {
            return new Ans(forceAnsCode, null, 0, null);
        }

        /// <summary>
        /// On success clientsToProperties can still be null, when the operation response had no key
        /// 249.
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
            /// Indexes clientsToProperties directly, so call it only when that table is non-null.
            /// It is null on every failed answer and on a success without key 249.
            /// </summary>
            public Hashtable GetActorProperties(int clientNr)
            {
                var actorProperties = (Hashtable)_clientsToProperties[clientNr];
                return actorProperties;
            }
        }

        public class RoomJoinOnGameServerCore : ZPhotonJobFamilyRival<Ans>
        {
            private string _roomName;
            private Hashtable _clientProperties;
            private State _state;
            /// <summary>
            /// Filled from the operation response and passed into the answer built on event 255. It
            /// is cleared at each execute, so a table from an earlier run is not reused.
            /// </summary>
            private Hashtable _roomActorsToProperties;

            public RoomJoinOnGameServerCore(string roomName, Hashtable clientProperties)
            {
                _roomName = roomName;
                _clientProperties = clientProperties;
            }

            protected override void DoExecute()
            {
                // The lock is held until DoFetch or DoForceFetch releases it.
                photonManager.LockPhotonState(this);

                _state = State.WaitingResponse;
                _roomActorsToProperties = null;

                // Only key 250 set to true and the room name under 255 are sent. Unlike the create
                // jobs, there is no room table under 248.
                var operationParameters = new Dictionary<byte, object>
                                          {
                                             { 250, true        },
                                             { 255, _roomName   }
                                          };

                // With null client properties, key 249 is not added.
                if((object)_clientProperties != null)
                {
                    operationParameters[(byte)249] = _clientProperties;
                }

                // False means nothing was sent, so the failure is fetched at once.
                bool operationCalled = photonPeer.OpCustom((byte)226, operationParameters, true);

                if(!operationCalled)
                {
                    TryFetch(new Ans(ZPhotonAnsCode.OperationFailed, null, 0, null));
                }
            }

            /// <summary>
            /// The fully qualified parameter type is the same nested Ans as elsewhere in this
            /// class.
            /// </summary>
            protected override void DoFetch(JalriNor.Photon.ZPhotonJobRoomJoinOnGameServer.Ans ans)
            {
                _state = State.Idle;
                photonManager.UnlockPhotonState(this);
            }

            protected override void DoForceFetch(ZPhotonAnsCode forceAnsCode, ref ZIJob restoringJob)
            {
                _state = State.Idle;
                photonManager.UnlockPhotonState(this);
            }

            protected override Ans CreateForceFetchAns(ZPhotonAnsCode forceAnsCode)
            {
                return new Ans(forceAnsCode, null, 0, null);
            }

            public override void OnPhotonOperationResponse(OperationResponse operationResponse)
            {
                switch(operationResponse.OperationCode)
                {
                case 226:
                    switch(operationResponse.ReturnCode)
                    {
                    case 0:
                        // Key 249 is optional here. Without it, _roomActorsToProperties stays null
                        // and the answer carries null.
                        if(operationResponse.Parameters.ContainsKey((byte)249))
                        {
                            _roomActorsToProperties = (Hashtable)operationResponse.Parameters[(byte)249];
                        }

                        // A zero code only moves to WaitingEvent; the answer waits for event 255.
                        _state = State.WaitingEvent;
                        break;

                    // These three codes give the same OperationFailed answer as any other non-zero
                    // code.
                    case 32764:
                    case 32765:
                    case 32758:
                        TryFetch(new Ans(ZPhotonAnsCode.OperationFailed, null, 0, null));
                        break;

                    default:
                        TryFetch(new Ans(ZPhotonAnsCode.OperationFailed, null, 0, null));
                        break;
                    }
                    break;
                }
            }

            public override void OnPhotonEvent(EventData eventData)
            {
                switch(_state)
                {
                // Events outside WaitingEvent are dropped, so event 255 counts only after a
                // successful response.
                case State.WaitingEvent:
                    switch(eventData.Code)
                    {
                    case 255:
                        // Parameter 252 must hold an int array and 254 an int, or the casts throw.
                        var roomClientNrs = (int[])eventData.Parameters[(byte)252];
                        var localClientNr = (int)eventData.Parameters[(byte)254];

                        // The photon state changes before the fetch, so DoFetch unlocks with
                        // GameServerRoom already set.
                        photonManager.ChangePhotonState(ZPhotonState.GameServerRoom, this);
                        TryFetch(new Ans(ZPhotonAnsCode.Ok, roomClientNrs, localClientNr, _roomActorsToProperties));
                        break;
                    }
                    break;
                }
            }

            /// <summary>
            /// Idle between runs, WaitingResponse after sending, and WaitingEvent after a zero
            /// return code.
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
