/*
 * Brings the client into the master server's lobby from its current connection state. It does this
 * by choosing a chain of smaller jobs and running them as one ZPhotonJobSequence. Being in the
 * lobby already finishes with Ok at once. From Disconnected, the chain connects to the master
 * server and joins the lobby; from MasterServer it only joins; from GameServer or GameServerRoom
 * it first disconnects. The sequence's answer code becomes this job's answer, and a forced finish
 * is passed on to the sequence.
 */
using System.Collections.Generic;
using JalriNor.Photon;
using ExitGames.Client.Photon;


namespace JalriNor.Photon
{
    //===========================================================================
    // Class "ZPhotonJobLobbyJoin"
    //===========================================================================
    public class ZPhotonJobLobbyJoin : ZPhotonJobFamilyRival<ZPhotonAns>
    {
        private ZIPhotonJob _jobSequence;


        public ZPhotonJobLobbyJoin()
        {
        }


        // Implement ZPhotonJobFamilyRival<> =================================
        // protected

        override protected void DoExecute()
        {
            if (photonState == ZPhotonState.MasterServerLobby) {
                Fetch(new ZPhotonAns(ZPhotonAnsCode.Ok));
                return;
            }

            var jobs = new List<ZIPhotonJob>();
            var photonConfig = photonManager.photonConfig;
            switch (photonState) {
            case ZPhotonState.Disconnected:
                jobs.Add(new ZPhotonJobConnect(photonConfig.masterServer, ZPhotonServerType.Master));
                jobs.Add(new ZPhotonJobLobbyJoinBasic());
                break;
            case ZPhotonState.MasterServer:
                jobs.Add(new ZPhotonJobLobbyJoinBasic());
                break;
            case ZPhotonState.GameServer:
            case ZPhotonState.GameServerRoom:
                jobs.Add(new ZPhotonJobDisconnect());
                jobs.Add(new ZPhotonJobConnect(photonConfig.masterServer, ZPhotonServerType.Master));
                jobs.Add(new ZPhotonJobLobbyJoinBasic());
                break;
            }
            // The sequence begins under this job, and its fetch is forwarded to this job through
            // OnSequenceFetch.
            _jobSequence = new ZPhotonJobSequence(jobs);
            _jobSequence.eventFetch += OnSequenceFetch;
            _jobSequence.Begin(this);
        }
        override protected void DoFetch(ZPhotonAns ans)
        {
            _jobSequence = null;
        }
        override protected void DoForceFetch(ZPhotonAnsCode forceAnsCode, ref ZIJob restoringJob)
        {
            // The sequence is null when the early Ok path ran or the sequence has already fetched,
            // so there is nothing to stop.
            if (_jobSequence == null) {
                return;
            }
            _jobSequence.eventFetch -= OnSequenceFetch;
            // restoringJob is passed straight through, so whatever the sequence returns to undo
            // its steps becomes this job's restoring job.
            _jobSequence.ForceFetch(forceAnsCode, ref restoringJob);
            _jobSequence = null;
        }

        override protected ZPhotonAns CreateForceFetchAns(ZPhotonAnsCode forceAnsCode)
        {
            return new ZPhotonAns(forceAnsCode);
        }
        // -------------------------------------------------------------------
        private void OnSequenceFetch(ZIJob job)
        {
            job.eventFetch -= OnSequenceFetch;

            var job_ = (ZIPhotonJob)job;
            // Only the answer code is carried over; the sequence's own answer object is not
            // exposed.
            Fetch(new ZPhotonAns(job_.photonAnsCode));
        }
    }
}
