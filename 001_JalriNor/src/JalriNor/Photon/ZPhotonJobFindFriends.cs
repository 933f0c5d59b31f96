/*
 * Asks the Photon server about a list of friend names and turns the reply into ZPhotonFriendInfo
 * records. DoExecute sends the names with the find-friends operation code and fails at once only
 * if OpCustom refuses the request; otherwise the job waits for OnPhotonOperationResponse. A
 * response with that operation code and return code 0 yields an Ok answer, built from the
 * requested names plus the online and room arrays in the response. Any other return code yields
 * OperationFailed, and responses to other operations are ignored.
 */
using System;
using System.Collections.Generic;
using JalriNor.Photon;
using ExitGames.Client.Photon;
using JalriNor;


namespace JalriNor.Photon
{
    //===========================================================================
    // Class "ZPhotonJobFindFriends"
    //===========================================================================
    public class ZPhotonJobFindFriends : ZPhotonJobFamilyRival<ZPhotonJobFindFriends.Ans>
    {
        const byte OPERATION_CODE_FIND_FRIENDS = (byte)222;
        const byte PARAMETER_CODE_FRIEND_NAMES = (byte)1;
        const byte PARAMETER_CODE_FRIENDS_ONLINE = (byte)1;
        const byte PARAMETER_CODE_FRIENDS_ROOM = (byte)2;


        private string[] _friendNames;


        public ZPhotonJobFindFriends(string[] friendNames)
        {
            _friendNames = friendNames;
        }


        // Implement ZPhotonJobFamilyRival<,> ================================
        // protected

        override protected void DoExecute()
        {
            var dictParams = new Dictionary<byte, object>();
            dictParams[PARAMETER_CODE_FRIEND_NAMES] = _friendNames;

            // Sent reliably on channel 0, following PhotonPeer.OpCustom's argument order. When
            // OpCustom returns true, the job stays open until the response arrives.
            bool photonResult = photonPeer.OpCustom(OPERATION_CODE_FIND_FRIENDS, dictParams, true, (byte)0);
            if (photonResult == false) {
                TryFetch(new Ans(ZPhotonAnsCode.OperationFailed, null, null, null));
            }
        }
        override protected Ans CreateForceFetchAns(ZPhotonAnsCode forceAnsCode)
        {
            return new Ans(forceAnsCode, null, null, null);
        }
        // -------------------------------------------------------------------


        // Implement ZPhotonJobFamilyRival<,> ================================
        // public

        // override
        override public void OnPhotonOperationResponse(OperationResponse operationResponse)
        {
            switch(operationResponse.OperationCode) {
            case OPERATION_CODE_FIND_FRIENDS:
                if (operationResponse.ReturnCode == 0) {
                    var onlineStatuses = (Array)operationResponse.Parameters[PARAMETER_CODE_FRIENDS_ONLINE];
                    var roomNames = (Array)operationResponse.Parameters[PARAMETER_CODE_FRIENDS_ROOM];
                    // The names passed here are the ones this job sent, not values read back from
                    // the response. Ans pairs them with the response arrays by position.
                    TryFetch(new Ans(ZPhotonAnsCode.Ok, _friendNames, onlineStatuses, roomNames));
                }
                else {
                    TryFetch(new Ans(ZPhotonAnsCode.OperationFailed, null, null, null));
                }
                break;
            }
        }
        // -------------------------------------------------------------------


        // Nested Types ==========================================================
        // public
        public class Ans : ZPhotonAns
        {
            private readonly ZPhotonFriendInfo[] _arrFriendInfo;


            public Ans(ZPhotonAnsCode code, string[] friendNames, Array onlineStatuses, Array roomNames) : base(code)
            {
                // Only a successful code fills the array. Failed and forced answers leave
                // arrFriendInfo null, so callers must check isSuccessful first.
                if (isSuccessful == true) {
                    _arrFriendInfo = new ZPhotonFriendInfo[friendNames.Length];
                    // Entry i combines friendNames[i] with element i of both arrays, so all three
                    // must be in the same order, and the arrays must be at least as long as the
                    // name list. Example: names ["f1", "f2"], statuses [true, false] and rooms
                    // ["r1", null] give f1 online in r1 and f2 offline with no room.
                    for (int i = 0; i < friendNames.Length; ++i) {
                        string name = friendNames[i];
                        // GetValue returns object, so each element is cast here; an element of
                        // another type throws InvalidCastException.
                        bool isOnline = (bool)onlineStatuses.GetValue(i);
                        string roomName = (string)roomNames.GetValue(i);
                        var friend = new ZPhotonFriendInfo(name, isOnline, roomName);
                        _arrFriendInfo[i] = friend;
                    }
                }
            }


            public ZPhotonFriendInfo[] arrFriendInfo
            {
                get { return _arrFriendInfo; }
            }
        }
    }
}
