/*
 * Picks a room master among the room's clients by lowest Photon round-trip time. The lowest client
 * number in the room is passed to the base together with all client numbers and the local one;
 * CoMaster and CoSlave are the two role routines. Both routines start with the base's synchronize
 * job. Slaves send their RTT with PingCompleted and wait for PingRttMasterSelected, while CoMaster
 * gathers the RTTs of every other client, adds its own, picks the smallest and raises the result.
 * Any failed step gives OperationFailed with master number -1.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using JalriNor;
using JalriNor.Photon;
using Hashtable = System.Collections.Hashtable;

namespace SyviLia.Photon
{
    internal class ZPhotonExJobRoomMasterSelect : ZPhotonExJobRoomUniformBase<ZPhotonExJobRoomMasterSelect.Ans>
    {
        /// <summary>
        /// The master waits this long for the PingCompleted events; slaves allow half a second more
        /// in total for the selection event.
        /// </summary>
        private const float _masterTimeoutDelay = 5.0f;
        private const float _slaveTimeoutDelay = 5.5f;
        public ZPhotonExJobRoomMasterSelect(IEnumerable<int> roomClientNrs, int localClientNr)
            : base(roomClientNrs, localClientNr, roomClientNrs.Min())
        {
        }

        protected override void DoBegin()
        {
            StartCoroutine(funcCoroutine());
        }

        protected override Ans CreateForceFetchAns(ZPhotonAnsCode forceAnsCode)
        {
            return new Ans(forceAnsCode, -1);
        }

        protected override IEnumerator CoMaster()
        {
            // Begun before synchronizing so that PingCompleted events raised by slaves right after
            // their own synchronize are still collected.
            var jobWaitRtts = new ZPhotonJobEventWaitMultiple((byte)ZPhotonExEventCode.PingCompleted, otherClientNrs, _masterTimeoutDelay);
            jobWaitRtts.Begin(this);

            Ans ans = null;

            ZIPhotonJob jobSynchronize = CreateJobSynchronize();
            yield return BeginAndWaitJob(jobSynchronize);

            if (!jobSynchronize.isSuccessful)
            {
                ans = new Ans(ZPhotonAnsCode.OperationFailed, -1);
            }
            else
            {
                yield return WaitJob(jobWaitRtts);

                // Fewer answers than other clients means some client never reported, and no master
                // is chosen.
                if (jobWaitRtts.ans.allParameters.Count < otherClientNrs.Count)
                {
                    ans = new Ans(ZPhotonAnsCode.OperationFailed, -1);
                }
                else
                {
                    var clientsRtts = new Dictionary<int, float>();
                    // Each entry maps a sender's client number to the RTT it sent; the indexer
                    // keeps the last value for a repeated number.
                    foreach(var pIt in jobWaitRtts.ans.allParameters)
                    {
                        int itClientNr = pIt.Key;
                        var itData = ZPhotonUtility.GetParametersData(pIt.Value);
                        var itClientRtt = ZPhotonUtility.GetDataField<float>(itData, (byte) ZPhotonExParameterCode.PingRttValue);
                        clientsRtts[itClientNr] = itClientRtt;
                    }
                    clientsRtts.Add(localClientNr, photonManager.photonStatistics.photonRtt);

                    // Keeps the smaller RTT, and on equal values the later entry. For example,
                    // RTTs {1: 60, 2: 80, 3: 40} give master 3. The dictionary is never empty,
                    // since the local entry was added.
                    var masterPair = clientsRtts.Aggregate((cur, x) => cur.Value < x.Value ? cur : x);
                    int masterNr = masterPair.Key;

                    Hashtable dataMasterSelected = ZPhotonUtility.CreateData((byte) ZPhotonExParameterCode.PingRttMaster, masterNr);
                    ZIPhotonJob jobMasterSelected = new ZPhotonJobEventRaise((byte) ZPhotonExEventCode.PingRttMasterSelected, dataMasterSelected, true);
                    yield return BeginAndWaitJob(jobMasterSelected);

                    if (jobMasterSelected.isSuccessful)
                    {
                        ans = new Ans(ZPhotonAnsCode.Ok, masterNr);
                    }
                    else
                    {
                        ans = new Ans(ZPhotonAnsCode.OperationFailed, -1);
                    }
                }
            }

            Fetch(ans);
        }

        protected override IEnumerator CoSlave()
        {
            // The deadline is taken before synchronizing and sending, so the selection wait only
            // gets what remains of the 5.5 seconds.
            var timeoutTime = _slaveTimeoutDelay.CreateTimePointReal();

            Ans ans = null;

            ZIPhotonJob jobSynchronize = CreateJobSynchronize();
            yield return BeginAndWaitJob(jobSynchronize);

            if(!jobSynchronize.isSuccessful)
            {
                ans = new Ans(ZPhotonAnsCode.OperationFailed, -1);
            }
            else
            {
                Hashtable dataSendRtt = ZPhotonUtility.CreateData((byte) ZPhotonExParameterCode.PingRttValue, photonManager.photonStatistics.photonRtt);
                ZIPhotonJob jobSendRtt = new ZPhotonJobEventRaise((byte) ZPhotonExEventCode.PingCompleted, dataSendRtt, true);
                yield return BeginAndWaitJob(jobSendRtt);

                if (!jobSendRtt.isSuccessful)
                {
                    ans = new Ans(ZPhotonAnsCode.OperationFailed, -1);
                }

                else
                {
                    var jobWaitMasterSelected = new ZPhotonJobEventWait((byte) ZPhotonExEventCode.PingRttMasterSelected, timeoutTime.timeRest);
                    yield return BeginAndWaitJob(jobWaitMasterSelected);

                    if (!jobWaitMasterSelected.isSuccessful)
                    {
                        ans = new Ans(ZPhotonAnsCode.OperationFailed, -1);
                    }

                    else
                    {
                        var dataReceived = ZPhotonUtility.GetParametersData(jobWaitMasterSelected.ans.parameters);
                        // The slave adopts whatever master number the received event carries.
                        int masterNr = ZPhotonUtility.GetDataField<int>(dataReceived, (byte) ZPhotonExParameterCode.PingRttMaster);

                        ans = new Ans(ZPhotonAnsCode.Ok, masterNr);
                    }
                }
            }

            Fetch(ans);
        }

        /// <summary>
        /// roomMasterNr is -1 in every failed or force-fetched answer.
        /// </summary>
        public class Ans : ZPhotonAns
        {
            private int _roomMasterNr;

            public Ans(ZPhotonAnsCode code, int roomMasterNr)
                : base(code)
            {
                _roomMasterNr = roomMasterNr;
            }

            public int roomMasterNr
            {
                get { return _roomMasterNr; }
            }
        }
    }
}
