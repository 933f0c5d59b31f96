/*
 * Waits, as a parallel job, for an incoming Photon event with a given code. It can optionally
 * accept the event only from one sender, and only if a checker accepts its parameters. DoBegin
 * rejects a non-positive wait time at once; otherwise, when a time is given, it starts a coroutine
 * that fails the job once that time has passed. OnPhotonEvent finishes the job with Ok and the
 * event's parameter dictionary for an event that passes every filter. With no wait time, the job
 * waits until a matching event arrives or it is forced to finish.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JalriNor.Photon;
using ExitGames.Client.Photon;
using Hashtable = System.Collections.Hashtable;


namespace JalriNor.Photon
{
    //===========================================================================
    // Class "ZPhotonJobEventWait"
    //===========================================================================
    public class ZPhotonJobEventWait : ZPhotonJobParallel<ZPhotonJobEventWait.Ans>
    {
        /// <summary>
        /// Parameter key read from incoming events to get the sender's client number.
        /// </summary>
        const byte PARAMETER_CODE_ACTOR_NR = (byte)254;


        private byte _eventCode;
        private float? _waitTime;
        private int? _clientNr;
        private Func<Dictionary<byte, object>, bool> _funcChecker;


        public ZPhotonJobEventWait(byte eventCode, float? waitTime, int? clientNr = null,
                                    Func<Dictionary<byte, object>, bool> funcChecker = null)
        {
            _eventCode = eventCode;
            _waitTime = waitTime;
            _funcChecker = funcChecker;
            _clientNr = clientNr;
        }


        // Implement ZPhotonJobParallel<> ====================================
        // protected

        override protected void DoBegin()
        {
            // Example: a wait time of 0 or -1 fails immediately with OperationFailed, 2.5 starts a
            // 2.5-second timeout, and null starts no timeout at all.
            if (_waitTime.HasValue) {
                if (_waitTime.Value <= 0) {
                    Fetch(new Ans(ZPhotonAnsCode.OperationFailed, null));
                    return;
                }
            }

            if (_waitTime.HasValue) {
                StartCoroutine(CoWaitTimeout(_waitTime.Value));
            }
        }

        override protected Ans CreateForceFetchAns(ZPhotonAnsCode forceAnsCode)
        {
            return new Ans(forceAnsCode, null);
        }
        // -------------------------------------------------------------------


        public override void OnPhotonEvent(EventData eventData)
        {
            if (eventData.Code == _eventCode) {
                bool shouldFetch = false;
                // A null or zero client number accepts an event from any sender. Otherwise the
                // event must carry the sender key with exactly that number, and an event without
                // the key is ignored.
                if (_clientNr.GetValueOrDefault() == 0) {
                    shouldFetch = true;
                }
                else {
                    if (eventData.Parameters.ContainsKey(PARAMETER_CODE_ACTOR_NR)) {
                        int remoteClientNr = (int)eventData.Parameters[PARAMETER_CODE_ACTOR_NR];
                        if (remoteClientNr == _clientNr.Value) {
                            shouldFetch = true;
                        }
                    }
                }

                // The checker runs on every event with the right code, even one already rejected
                // because of its sender; the job fetches only when both tests pass.
                bool isDataOkay = true;
                if (_funcChecker != null) {
                    isDataOkay = _funcChecker(eventData.Parameters);
                }

                if (shouldFetch == true && isDataOkay == true) {
                    Fetch(new Ans(ZPhotonAnsCode.Ok, eventData.Parameters));
                }
            }
        }

        System.Collections.IEnumerator CoWaitTimeout(float waitTime)
        {
            // The deadline comes from ZTime.CreateTimePointReal. The loop yields once per frame
            // until IsInFuture turns false, then fails the job.
            var jobTimeout = JalriNor.ZTime.CreateTimePointReal(waitTime); 
            while (jobTimeout.IsInFuture()) {
                yield return null;
            }

            Fetch(new Ans(ZPhotonAnsCode.OperationFailed, null));
        }



        // Nested Types ==========================================================
        // public
        public class Ans : ZPhotonAns
        {
            private Dictionary<byte, object> _parameters;


            public Ans(ZPhotonAnsCode code, Dictionary<byte, object> parameters) : base(code)
            {
                _parameters = parameters;
            }


            public Dictionary<byte, object> parameters
            {
                get { return _parameters; }
            }
            public Hashtable data
            {
                // Extracts the data Hashtable through ZPhotonUtility on every read. The parameters
                // are null in failed, timed-out and forced answers.
                get { return ZPhotonUtility.GetParametersData(_parameters); }
            }
        }
    }
}
