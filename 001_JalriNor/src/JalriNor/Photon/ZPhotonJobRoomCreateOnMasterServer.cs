/*
 * Asks the master server to create a room and returns the server address it reports. DoExecute
 * merges the caller's custom properties with fixed keys and sends operation 227. If the call
 * cannot be sent, it fetches OperationFailed at once. OnPhotonOperationResponse maps the return
 * code to an answer: 0 gives Ok with the address from parameter 230, 32762 gives ServerFull, and
 * every other code gives OperationFailed. Unlike the game-server create, it takes no photon-state
 * lock and keeps no state of its own.
 */
using System.Collections;
using System.Collections.Generic;

using ExitGames.Client.Photon;
using JalriNor.Photon;

namespace JalriNor.Photon
{
    public class ZPhotonJobRoomCreateOnMasterServer : ZPhotonJobFamilyRival<ZPhotonJobRoomCreateOnMasterServer.Ans>
    {
        private string _roomName;
        private int _maxPlayerCount;
        private bool _isOpen;
        private bool _isVisible;
        private Hashtable _customRoomProperties;

        public ZPhotonJobRoomCreateOnMasterServer(string roomName, Hashtable customRoomProperties, int maxPlayerCount,
                                                  bool isOpen, bool isVisible)
        {
            _roomName = roomName;
            _customRoomProperties = customRoomProperties;
            _maxPlayerCount = maxPlayerCount;
            _isOpen = isOpen;
            _isVisible = isVisible;
        }

        protected override void DoExecute()
        {
            // Include user custom properties into a new definitive room (custom) properties

            var roomCustomProperties = new Hashtable();

            // Each caller entry is copied into a fresh table, so the fixed keys written next never
            // change the caller's Hashtable.
            if((object)_customRoomProperties != null)
            {
                foreach(object key in _customRoomProperties.Keys)
                {
                    roomCustomProperties[key] = _customRoomProperties[key];
                }
            }

            // Include fixed properties
            
            if(_maxPlayerCount > 0)
            {
                // The fixed keys are written after the copy, so they override caller entries under
                // byte keys 253 and 254, and under 255 when the count is positive. For example,
                // with maxPlayerCount 0, a caller value under 255 is sent as given.
                roomCustomProperties[(byte)255] = _maxPlayerCount;
            }
            roomCustomProperties[(byte)253] = _isOpen;
            roomCustomProperties[(byte)254] = _isVisible;

            // Setup operation parameters

            var operationParameters = new Dictionary<byte, object>
                                      {
                                          { 248, roomCustomProperties },
                                          { 241, true },
                                          { 250, true },
                                          { 255, _roomName }
                                      };

            // False means nothing was sent and no response will follow, so the failure answer is
            // fetched right away.
            bool operationCalled = photonPeer.OpCustom((byte)227, operationParameters, true);

            if(!operationCalled)
            {
                TryFetch(new Ans(ZPhotonAnsCode.OperationFailed, null));
            }
        }

        /// <summary>
        /// A forced answer carries no server address.
        /// </summary>
        protected override Ans CreateForceFetchAns(ZPhotonAnsCode forceAnsCode)
        {
            return new Ans(forceAnsCode, null);
        }

        public override void OnPhotonOperationResponse(OperationResponse operationResponse)
        {
            switch(operationResponse.OperationCode)
            {
            case 227:
                {
                    switch(operationResponse.ReturnCode)
                    {
                    case 0:
                        {
                            // The address is read only on a zero return code, and its value is
                            // cast to string.
                            string serverAddress = (string)operationResponse.Parameters[(byte)230];
                            TryFetch(new Ans(ZPhotonAnsCode.Ok, serverAddress));
                            break;
                        }

                    // Gives the same OperationFailed answer as the default branch.
                    case 32766:
                        {
                            TryFetch(new Ans(ZPhotonAnsCode.OperationFailed, null));
                            break;
                        }

                    // Apart from 0, this is the only return code with its own answer code, so
                    // callers can tell a full server from other failures.
                    case 32762:
                        {
                            TryFetch(new Ans(ZPhotonAnsCode.ServerFull, null));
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

        /// <summary>
        /// serverAddress is set only on Ok answers; failed and forced answers hold null.
        /// </summary>
        public class Ans : ZPhotonAns
        {
            private string _serverAddress;

            public Ans(ZPhotonAnsCode code, string serverAddress) : base(code)
            {
                if(isSuccessful)
                {
                    // Accepted ans and its params
                }
                else
                {
                    // Rejected ans and its params
                }

                _serverAddress = serverAddress;
            }

            public string serverAddress
            {
                get { return _serverAddress; }
            }
        }
    }
}
