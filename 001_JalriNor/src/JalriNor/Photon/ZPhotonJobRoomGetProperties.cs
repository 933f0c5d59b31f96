/*
 * Reads room properties from the server with operation 251 and returns them as a Hashtable.
 * DoExecute sends parameter 251 set to 1 and, when keys are given, the byte keys to ask for under
 * 248. A zero return code fetches Ok with the table from response parameter 248. Any other code,
 * or a send that fails, fetches OperationFailed with no table.
 */
using System.Collections;
using System.Collections.Generic;

using ExitGames.Client.Photon;
using JalriNor.Photon;

namespace JalriNor.Photon
{
    public class ZPhotonJobRoomGetProperties : ZPhotonJobFamilyRival<ZPhotonJobRoomGetProperties.Ans>
    {
        /// <summary>
        /// The array is held by reference, so any change the caller makes to it before DoExecute
        /// runs is what gets sent.
        /// </summary>
        private readonly byte[] _keys;

        public ZPhotonJobRoomGetProperties(byte[] keys)
        {
            _keys = keys;
        }

        protected override void DoExecute()
        {
            var operationParameters = new Dictionary<byte, object>
                                      {
                                          { 251, (byte)1 }
                                      };

            // With null keys, parameter 248 is left out of the request.
            if(_keys != null)
            {
                operationParameters[(byte)248] = _keys;
            }

            // False means nothing was sent, so the failure is fetched at once because no response
            // will come.
            bool operationCalled = photonPeer.OpCustom((byte)251, operationParameters, true);

            if(!operationCalled)
            {
                TryFetch(new Ans(ZPhotonAnsCode.OperationFailed, null));
            }
        }

        protected override Ans CreateForceFetchAns(ZPhotonAnsCode forceAnsCode)
        {
            return new Ans(forceAnsCode, null);
        }

        public override void OnPhotonOperationResponse(OperationResponse operationResponse)
        {
            switch(operationResponse.OperationCode)
            {
            case 251:
                {
                    switch(operationResponse.ReturnCode)
                    {
                    case 0:
                        {
                            // Whatever the server puts under 248 is cast to Hashtable and becomes
                            // RoomProperties unchanged.
                            var roomProperties = (Hashtable)operationResponse.Parameters[(byte)248];
                            TryFetch(new Ans(ZPhotonAnsCode.Ok, roomProperties));
                            break;
                        }

                    default:
                        TryFetch(new Ans(ZPhotonAnsCode.OperationFailed, null));
                        break;
                    }
                }
                break;
            }
        }

        public class Ans : ZPhotonAns
        {
            private readonly Hashtable _roomProperties;

            public Ans(ZPhotonAnsCode code, Hashtable roomProperties) : base(code)
            {
                if(isSuccessful)
                {
                    // Accepted ans and its params
                }
                else
                {
                    // Rejected ans and its params
                }

                _roomProperties = roomProperties;
            }

            /// <summary>
            /// Null on failed and forced answers.
            /// </summary>
            public Hashtable RoomProperties
            {
                get { return _roomProperties; }
            }

            /// <summary>
            /// Looks up the entry keyed by the boxed client number and casts it. A missing key
            /// yields null, because Hashtable returns null for absent keys. Call this only on a
            /// successful answer, since _roomProperties is null otherwise.
            /// </summary>
            public Hashtable GetActorProperties(int clientNr)
            {
                var actorProperties = (Hashtable)_roomProperties[clientNr];
                return actorProperties;                
            }
        }
    }
}
