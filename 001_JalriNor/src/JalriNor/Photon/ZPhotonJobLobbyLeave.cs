/*
 * Leaves the master server's lobby by sending the lobby-leave operation and waiting for its
 * response. If OpCustom refuses the request, the job fails at once. A response to that operation
 * with return code 0 sets the manager's state to MasterServer and finishes with Ok. Any other
 * return code finishes with OperationFailed and leaves the state unchanged. Unlike the lobby join,
 * this job takes no Photon state lock and does not check the current state first.
 */
using JalriNor.Photon;
using ExitGames.Client.Photon;


namespace JalriNor.Photon
{
    //===========================================================================
    // Class "ZPhotonJobLobbyLeave"
    //===========================================================================
    public class ZPhotonJobLobbyLeave : ZPhotonJobFamilyRival<ZPhotonAns>
    {
        const byte OPERATION_CODE_LOBBY_LEAVE = (byte)228;


        public ZPhotonJobLobbyLeave()
        {
        }


        // Implement ZPhotonJobFamilyRival<,> ================================
        // protected

        override protected void DoExecute()
        {
            // No parameters are sent; the request goes reliably on channel 0. When OpCustom
            // returns true, the job waits for the response.
            bool photonResult = photonPeer.OpCustom(OPERATION_CODE_LOBBY_LEAVE, null, true, (byte)0);
            if (photonResult == false) {
                TryFetch(new ZPhotonAns(ZPhotonAnsCode.OperationFailed));
            }
        }
        override protected ZPhotonAns CreateForceFetchAns(ZPhotonAnsCode forceAnsCode)
        {
            return new ZPhotonAns(forceAnsCode);
        }
        // -------------------------------------------------------------------


        // Implement ZPhotonJobFamilyRival<,> ================================
        // public

        // override
        override public void OnPhotonOperationResponse(OperationResponse operationResponse)
        {
            switch(operationResponse.OperationCode) {
            case OPERATION_CODE_LOBBY_LEAVE:
                if (operationResponse.ReturnCode == 0) {
                    // The state is set before the fetch, so listeners to the fetch already see
                    // MasterServer.
                    photonManager.ChangePhotonState(ZPhotonState.MasterServer, this);
                    TryFetch(new ZPhotonAns(ZPhotonAnsCode.Ok));
                }
                else {
                    TryFetch(new ZPhotonAns(ZPhotonAnsCode.OperationFailed));
                }
                break;
            }
        }
        // -------------------------------------------------------------------
    }
}
