/*
 * Finds a random match by alternating two strategy jobs, joining an existing room and creating a
 * new one, until the total matchmaking time runs out. Each strategy is built from this job and
 * reads its settings, deadline and tried room names through the public properties. The loop stops
 * at the first success or at a failure whose code IsExternalReason reports. If nothing stops it,
 * the job leaves any game server room it is still in and answers NoFreePlayers. A forced stop
 * passes the stop to the running strategy and queues any cleanup jobs into one breakable sequence.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NorroRel;
using TalmeTro;
using JalriNor;
using JalriNor.DotNet;
using JalriNor.Photon;

namespace SyviLia.Photon
{
    internal class ZPhotonExJobMatchMakeRandom : ZPhotonJobParallel<ZPhotonExAnsMatchMake>
    {
        public ZPhotonExJobMatchMakeRandom(Hashtable localClientProperties, ZGpModeType gpModeType, int grade)
        {
            _localClientProperties = localClientProperties;
            _gpModeType = gpModeType;
            _grade = grade;
        }

        protected override void DoBegin()
        {
            _timeoutTime = ZTime.CreateTimePointReal(ZConst.matchMakeRandomTotalDt);

            StartCoroutine(CoMatchLongMake());
        }

        /// <summary>
        /// The restoring job runs the current strategy's own restoring job first, then a room leave
        /// when still in a game server room. If neither applies, restoringJob stays as given.
        /// </summary>
        protected override void DoForceFetch(ZPhotonAnsCode forceAnsCode, ref ZIJob restoringJob)
        {
            var listJobsBreak = new List<ZIJob>();

            if (_curStrategy != null && _curStrategy.isBegun)
            {
                ZIJob resetingJob = null;
                _curStrategy.ForceFetch(forceAnsCode, ref resetingJob);

                if (resetingJob != null)
                    listJobsBreak.Add(resetingJob);
            }

            // -- The CoMatchLongMake coroutine may not finish in time
            if (photonState == ZPhotonState.GameServerRoom)
            {
                ZIPhotonJob jobRoomLeave = new ZPhotonJobRoomLeave();
                listJobsBreak.Add(jobRoomLeave);
            }

            if (listJobsBreak.Count > 0)
            {
                restoringJob = new ZJobSequenceBreakable(listJobsBreak);
            }
        }

        protected override ZPhotonExAnsMatchMake CreateForceFetchAns(ZPhotonAnsCode forceAnsCode)
        {
            return new ZPhotonExAnsMatchMake(forceAnsCode);
        }

        public Hashtable localClientProperties
        {
            get { return _localClientProperties; }
        }

        public ZTime.TimePoint timeoutTime
        {
            get { return _timeoutTime; }
        }

        public ZGpModeType gpModeType
        {
            get { return _gpModeType;  }
        }

        public int grade
        {
            get { return _grade; }
        }

        /// <summary>
        /// A single set per matchmaking run, reachable by every strategy instance through this job,
        /// so it outlives single attempts.
        /// </summary>
        public HashSet<string> triedRoomNames
        {
            get { return _triedRoomNames; }
        }

        private IEnumerator CoMatchLongMake()
        {
            ZPhotonExAnsMatchMake ans = null;

            var funcStrategyFactories = new Func<ZPhotonExJobMatchMakeRandom, ZPhotonJob<ZPhotonExAnsMatchMake>>[]{
                ZPhotonExJobMatchMakeRandomJoin.Create,
                ZPhotonExJobMatchMakeRandomCreate.Create
            };

            int itStrategyIndex = -1;

            // The deadline is checked only between attempts, so a strategy already running may
            // finish after it.
            while (_timeoutTime.isInFuture)
            {
                // Starting at -1 gives index 0 (join) first, then 1 (create), 0, 1, … with the two
                // factories.
                itStrategyIndex = (itStrategyIndex + 1) % funcStrategyFactories.Length;

                _curStrategy = funcStrategyFactories[itStrategyIndex](this);

                yield return BeginAndWaitJob(_curStrategy);

                // Any other failure is retried with the next strategy. An external reason ends
                // matchmaking with that strategy's answer.
                if (_curStrategy.isSuccessful || _curStrategy.photonAnsCode.IsExternalReason())
                {
                    ans = _curStrategy.ans;
                    break;
                }
            }

            // The strategy may have left the client inside a room; leaving it before answering
            // keeps the client out of a room it has not been matched in.
            if (ans == null && photonState == ZPhotonState.GameServerRoom)
            {
                ZIPhotonJob jobRoomLeave = new ZPhotonJobRoomLeave();
                yield return BeginAndWaitJob(jobRoomLeave);

                // Only an external reason from the leave replaces the default; other leave
                // failures still end as NoFreePlayers.
                if (jobRoomLeave.photonAnsCode.IsExternalReason())
                {
                    ans = new ZPhotonExAnsMatchMake(jobRoomLeave.photonAnsCode);
                }
            }

            if (ans == null)
            {
                ans = new ZPhotonExAnsMatchMake(ZPhotonAnsCode.NoFreePlayers);
            }

            Fetch(ans);
        }

        
        private readonly Hashtable _localClientProperties;
        private readonly ZGpModeType _gpModeType;
        private readonly int _grade;
        private ZTime.TimePoint _timeoutTime;
        private readonly HashSet<string> _triedRoomNames = new HashSet<string>();
        private ZPhotonJob<ZPhotonExAnsMatchMake> _curStrategy;
    }
}
