/*
 * Waits for the same event code from each client in a set by starting one ZPhotonJobEventWait per
 * client as a child of this job. Each child is tagged with its client number and reports back
 * through OnJobFetch. OnJobFetch records the parameters of each successful child by client number.
 * Once no child is still pending, it fetches Ok if every client answered, or OperationFailed
 * otherwise, passing along whatever was collected. An empty client set succeeds at once with an
 * empty dictionary. Forcing this job to finish forces every pending child and gathers their
 * restoring jobs into one sequence.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JalriNor.Photon;
using ExitGames.Client.Photon;


namespace JalriNor.Photon
{
    //===========================================================================
    // Class "ZPhotonJobEventWaitMultiple"
    //===========================================================================
    public class ZPhotonJobEventWaitMultiple : ZPhotonJobParallel<ZPhotonJobEventWaitMultiple.Ans>
    {
        private byte _eventCode;
        /// <summary>
        /// The client numbers are copied into a HashSet, so duplicates collapse; the count used to
        /// judge success is the number of distinct clients.
        /// </summary>
        private HashSet<int> _clientNrs;
        private float _waitTime;
        private Func<Dictionary<byte, object>, bool> _funcChecker;

        /// <summary>
        /// Parameters collected per client number. The dictionary is created fresh in DoBegin and
        /// dropped in DoFetch.
        /// </summary>
        private Dictionary<int, Dictionary<byte, object>> _allParameters;

        /// <summary>
        /// Children that have begun and not yet fetched. OnJobFetch removes each one as it finishes
        /// and treats an empty set as the end of the wait.
        /// </summary>
        private HashSet<ZIJob> _begunJobs = new HashSet<ZIJob>();



        public ZPhotonJobEventWaitMultiple(byte eventCode, IEnumerable<int> clientNrs,
                                            float waitTime = 0f, Func<Dictionary<byte, object>, bool> funcChecker = null)
        {
            _eventCode = eventCode;
            _clientNrs = new HashSet<int>(clientNrs);
            _waitTime = waitTime;
            _funcChecker = funcChecker;
        }


        // Implement ZPhotonJobParallel<> ====================================
        // protected
        override protected void DoBegin()
        {
            _allParameters = new Dictionary<int, Dictionary<byte, object>>();
            if (_clientNrs.Count == 0) {
                Fetch(new Ans(ZPhotonAnsCode.Ok, _allParameters));
            }
            else {
                foreach (var clientNr in _clientNrs) {
                    ZIPhotonJob job = new ZPhotonJobEventWait(_eventCode, _waitTime, clientNr, _funcChecker);
                    // The tag carries the client number back to OnJobFetch, which uses it as the
                    // key in _allParameters.
                    job.tag = clientNr;
                    // Subscribing before Begin means a child that fetches during Begin still
                    // reports back.
                    job.eventFetch += OnJobFetch;
                    _begunJobs.Add(job);

                    job.Begin(this);
                }
            }
        }
        override protected void DoFetch(Ans ans)
        {
            _allParameters = null;
        }
        override protected void DoForceFetch(ZPhotonAnsCode forceAnsCode, ref ZIJob restoringJob)
        {
            var jobsLeft = new List<ZIJob>();
            foreach (ZIPhotonJob job in _begunJobs) {
                // Unsubscribing first keeps the child's forced fetch from reaching OnJobFetch and
                // starting a normal fetch of this job.
                job.eventFetch -= OnJobFetch;

                ZIJob rollbackJob = null;
                job.ForceFetch(forceAnsCode, ref rollbackJob);

                if (rollbackJob != null) {
                    jobsLeft.Add(rollbackJob);
                }
            }
            _begunJobs.Clear();

            // The restoring jobs of all children are returned as one breakable sequence. If no
            // child produced one, restoringJob is left as the caller passed it.
            if (jobsLeft.Count > 0) {
                restoringJob = new ZJobSequenceBreakable(jobsLeft);
            }
        }
        override protected Ans CreateForceFetchAns(ZPhotonAnsCode forceAnsCode)
        {
            return new Ans(forceAnsCode, null);
        }
        // -------------------------------------------------------------------


        private void OnJobFetch(ZIJob job)
        {
            _begunJobs.Remove(job);

            var job_ = (ZPhotonJobEventWait)job;
            int clientNr = job_.tag;
            if (job_.ans.isSuccessful == true) {
                _allParameters[clientNr] = job_.ans.parameters;
            }

            if (_begunJobs.Count == 0) {
                // Example: with clients {3, 7}, client 3 answers and client 7 times out.
                // _allParameters then holds one entry, 1 is not 2, and the answer is
                // OperationFailed carrying only client 3's parameters.
                if (_allParameters.Count == _clientNrs.Count) {
                    Fetch(new Ans(ZPhotonAnsCode.Ok, _allParameters));
                }
                else {
                    Fetch(new Ans(ZPhotonAnsCode.OperationFailed, _allParameters));
                }
            }
        }



        public class Ans : ZPhotonAns
        {
            private Dictionary<int, Dictionary<byte, object>> _allParameters;


            public Ans(ZPhotonAnsCode code, Dictionary<int, Dictionary<byte, object>> allParameters) : base(code)
            {
                _allParameters = allParameters;
            }


            public Dictionary<int, Dictionary<byte, object>> allParameters
            {
                get { return _allParameters; }
            }
        }
    }
}
