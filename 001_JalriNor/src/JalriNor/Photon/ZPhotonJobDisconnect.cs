/*
 * Disconnects the Photon peer as a job. The outer job only wraps DisconnectCore and supplies the
 * answer used when it is forced to finish; the core does the work. The core locks the manager's
 * Photon state when it executes, calls Disconnect on a connected peer, then waits for the status
 * callback and finishes with Ok once the Disconnect status arrives. A peer that is not connected
 * fails at once with OperationFailed. The lock is released when the core fetches, or when it is
 * forced to finish after having executed.
 */
using ExitGames.Client.Photon;


namespace JalriNor.Photon
{
    //===========================================================================
    // Class "ZPhotonJobDisconnect"
    //===========================================================================
    public class ZPhotonJobDisconnect : ZPhotonJobWithCore<ZPhotonAns, ZPhotonJobDisconnect.DisconnectCore>
    {
        public ZPhotonJobDisconnect() : base(new DisconnectCore())
        {
        }

        // Implement ZPhotonJobWithCore<,> ===================================
        // protected

        override protected ZPhotonAns CreateForceFetchAns(ZPhotonAnsCode forceAnsCode)
        {
            return new ZPhotonAns(forceAnsCode);
        }
        // -------------------------------------------------------------------


        //=======================================================================
        // Class "DisconnectCore"
        //=======================================================================
        public class DisconnectCore : ZPhotonJobFamilyRival<ZPhotonAns>
        {
            public DisconnectCore()
            {
            }


            // Implement ZPhotonJobFamilyRival<> =============================
            // protected

            override protected void DoExecute()
            {
                // This lock pairs with the UnlockPhotonState calls in DoFetch and DoForceFetch. It
                // is taken before the connection check, so the immediate failure path also holds
                // the lock when it fetches.
                photonManager.LockPhotonState(this);
                if (photonPeer.PeerState == PeerStateValue.Connected) {
                    photonPeer.Disconnect();
                }
                else {
                    Fetch(new ZPhotonAns(ZPhotonAnsCode.OperationFailed));
                }
            }
            override protected void DoFetch(ZPhotonAns ans)
            {
                photonManager.UnlockPhotonState(this);
            }
            override protected void DoForceFetch(ZPhotonAnsCode forceAnsCode, ref ZIJob restoringJob)
            {
                // A core forced to finish before it executed never took the lock, so it must not
                // release one.
                if (isExecuted) {
                    photonManager.UnlockPhotonState(this);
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
            override public void OnPhotonStatusChanged(StatusCode statusCode)
            {
                // Only StatusCode.Disconnect ends the job; any other status is ignored and the job
                // keeps waiting. The manager's state is set to Disconnected before the fetch, so
                // whatever reacts to the fetch already sees the new state.
                switch(statusCode) {
                case StatusCode.Disconnect:
                    photonManager.ChangePhotonState(ZPhotonState.Disconnected, this);
                    Fetch(new ZPhotonAns(ZPhotonAnsCode.Ok));
                    break;
                }
            }
            // -------------------------------------------------------------------
        }
    }
}
