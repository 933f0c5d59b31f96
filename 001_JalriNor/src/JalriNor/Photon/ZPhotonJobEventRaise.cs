/*
 * Raises a custom event on the connected Photon peer as a single job. The constructor stores the
 * event code, the Hashtable payload, the reliability flag and an optional list of target client
 * numbers. DoExecute packs these into a parameter dictionary keyed by the byte codes above and
 * sends them with OpCustom. The job finishes within that same call: Ok when OpCustom accepts the
 * operation, and OperationFailed when the peer is not connected or OpCustom returns false. No
 * server response is awaited.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JalriNor.Photon;
using ExitGames.Client.Photon;
using Hashtable = System.Collections.Hashtable;


namespace JalriNor.Photon
{
    //===========================================================================
    // Class "ZPhotonJobEventRaise"
    //===========================================================================
    public class ZPhotonJobEventRaise : ZPhotonJobFamilyRival<ZPhotonAns>
    {
        const byte OPERATION_CODE_DATA = (byte)245;
        const byte OPERATION_CODE_NUMBER_EVENT_TYPE = (byte)244;
        const byte OPERATION_CODE_TARGET_CLIENT_NR = (byte)252;
        const byte OPERATION_CODE_EVENT_RAISE = (byte)253;


        private byte _eventCode;
        private Hashtable _data;
        private bool _shouldSendReliable;
        private int[] _targetClientNrs;


        /// <summary>
        /// Wraps one client number in a one-element array, so a single target takes the same path
        /// as a list.
        /// </summary>
        public ZPhotonJobEventRaise(byte eventCode, Hashtable data, bool shouldSendReliable, int targetClientNr) :
            this(eventCode, data, shouldSendReliable, new int[] { targetClientNr })
        {
        }

        public ZPhotonJobEventRaise(byte eventCode, Hashtable data, bool shouldSendReliable, IEnumerable<int> targetClientNrs = null)
        {
            _eventCode = eventCode;
            _data = data;
            _shouldSendReliable = shouldSendReliable;
            // A null list leaves _targetClientNrs null, and DoExecute then omits the target
            // parameter from the request. ToArray copies the sequence once, so later changes to
            // the caller's collection do not reach the request.
            if (targetClientNrs != null) {
                _targetClientNrs = targetClientNrs.ToArray();
            }
        }


        // Implement ZPhotonJobFamilyRival<> =================================
        // protected

        override protected void DoExecute()
        {
            var dictParams = new Dictionary<byte, object>();
            dictParams[OPERATION_CODE_DATA] = _data;
            dictParams[OPERATION_CODE_NUMBER_EVENT_TYPE] = _eventCode;
            if (_targetClientNrs != null) {
                dictParams[OPERATION_CODE_TARGET_CLIENT_NR] = _targetClientNrs;
            }

            if (photonPeer.PeerState != PeerStateValue.Connected) {
                TryFetch(new ZPhotonAns(ZPhotonAnsCode.OperationFailed));
                return;
            }

            bool shouldCheckOperationResult = _shouldSendReliable;
            // The arguments follow PhotonPeer.OpCustom: operation code, parameters, the
            // reliable-send flag taken from the constructor, and channel 0.
            bool photonResult = photonPeer.OpCustom(OPERATION_CODE_EVENT_RAISE, dictParams, shouldCheckOperationResult, (byte)0);
            if (photonResult == false) {
                TryFetch(new ZPhotonAns(ZPhotonAnsCode.OperationFailed));
            }
            else {
                TryFetch(new ZPhotonAns(ZPhotonAnsCode.Ok));
            }
        }
        override protected ZPhotonAns CreateForceFetchAns(ZPhotonAnsCode forceAnsCode)
        {
            return new ZPhotonAns(forceAnsCode);
        }
        // -------------------------------------------------------------------
    }
}
