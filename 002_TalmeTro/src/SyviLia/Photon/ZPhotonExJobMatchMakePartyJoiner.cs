/*
 * Waits, as a party member, for the party creator's decision on a matchmaking room. It listens for
 * success event 69 and cancel event 70 at once, each with the joiner timeout, and acts on
 * whichever finishes first. A fetched success yields an Ok answer with the room name, the client
 * list sent under key 167 and the local client number. Any other outcome yields a failure answer.
 */
using System.Collections;
using TalmeTro;
using JalriNor.DotNet;
using JalriNor.Photon;

namespace SyviLia.Photon
{
    internal class ZPhotonExJobMatchMakePartyJoiner : ZPhotonJobParallel<ZPhotonExAnsMatchMake>
    {
        private string _roomName;
        private int _localClientNr;
        private ZPhotonJobEventWait _jobWaitMatchMakeSuccess;
        private ZPhotonJobEventWait _jobWaitMatchMakeCancel;
        
        public ZPhotonExJobMatchMakePartyJoiner(string roomName, int localClientNr)
        {
            _roomName = roomName;
            _localClientNr = localClientNr;
        }

        protected override void DoBegin()
        {
            StartCoroutine(CoPartyJoinerStrategy());
        }

        protected override ZPhotonExAnsMatchMake CreateForceFetchAns(ZPhotonAnsCode forceAnsCode)
        {
            return new ZPhotonExAnsMatchMake(forceAnsCode);
        }

        private IEnumerator CoPartyJoinerStrategy()
        {
            var jobWaitSuccess = new ZPhotonJobEventWait(69, ZConst.matchMakePartyJoinerTimeout);
            var jobWaitCancel = new ZPhotonJobEventWait(70, ZConst.matchMakePartyJoinerTimeout);

            // Both waits start together and the coroutine resumes once either one has finished.
            yield return BeginAndWaitFirstJob(jobWaitSuccess, jobWaitCancel);

            ZPhotonExAnsMatchMake ans;

            // Only a fetched success wait is read. A fetched cancel, or anything else, falls to
            // OperationFailed below.
            if (jobWaitSuccess.isFetched)
            {
                if (jobWaitSuccess.isSuccessful)
                {
                    var dataSuccess = jobWaitSuccess.ans.parameters.GetParametersData();

                    int[] clientNrs = dataSuccess.GetDataArray<int>(167);

                    ans = new ZPhotonExAnsMatchMake(ZPhotonAnsCode.Ok, _roomName, clientNrs, _localClientNr);
                }
                else
                {
                    // The failed wait's own code is passed on, for example a timeout from the
                    // success wait.
                    ans = new ZPhotonExAnsMatchMake(jobWaitSuccess.photonAnsCode);
                }
            }
            else
            {
                ans = new ZPhotonExAnsMatchMake(ZPhotonAnsCode.OperationFailed);
            }

            Fetch(ans);
        }
    }
}
