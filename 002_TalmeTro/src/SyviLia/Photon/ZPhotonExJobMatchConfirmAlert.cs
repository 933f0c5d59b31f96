using System.Collections;
using System.Collections.Generic;
using System.Linq;

using JalriNor;
using JalriNor.Photon;

using TalmeTro;

namespace SyviLia.Photon
{
    /// <summary>
    /// Asks every player of a found match to confirm it. Each client shows the alert; the slaves send
    /// their answers to the room master, which answers the room with the clients that refused or
    /// did not answer. Successful when nobody refused.
    /// </summary>
    internal class ZPhotonExJobMatchConfirmAlert : ZPhotonJobParallel<ZPhotonExJobMatchConfirmAlert.Ans>
    {
        public class Ans : ZPhotonAns
        {
            private readonly int[] _rejectedClientNrs;

            public Ans(ZPhotonAnsCode code, int[] rejectedClientNrs)
                : base(code)
            {
                _rejectedClientNrs = rejectedClientNrs;
            }

            public int[] rejectedClientNrs { get { return _rejectedClientNrs; } }
        }

        private const int _alertTimeoutSeconds = 10;
        /// <summary>
        /// The master waits this long past the alert for the slaves' answers, and the slaves this
        /// long again for the master's.
        /// </summary>
        private const float _answerDelay = 2.0f;

        private int[] _clientNrs;
        private int _localClientNr;
        private int _roomMasterNr;

        public ZPhotonExJobMatchConfirmAlert(int[] clientNrs, int localClientNr, int roomMasterNr)
        {
            _clientNrs = clientNrs;
            _localClientNr = localClientNr;
            _roomMasterNr = roomMasterNr;
        }

        protected override void DoBegin()
        {
            StartCoroutine(_localClientNr == _roomMasterNr ? CoMaster() : CoSlave());
        }

        protected override Ans CreateForceFetchAns(ZPhotonAnsCode forceAnsCode)
        {
            // A forced end counts as this client refusing.
            return new Ans(forceAnsCode, new int[] { _localClientNr });
        }

        private IEnumerator CoMaster()
        {
            var otherClientNrs = _clientNrs.Where(x => x != _localClientNr).ToArray();
            var jobWaitSlaves = new ZPhotonJobEventWaitMultiple(ZPhotonExEventCode.MatchConfirmBySlave, otherClientNrs,
                _alertTimeoutSeconds + _answerDelay);
            jobWaitSlaves.Begin(this);

            bool isConfirmed = false;
            yield return CoShowAlert(x => isConfirmed = x);
            yield return WaitJob(jobWaitSlaves);

            var rejected = new List<int>();
            if (!isConfirmed)
            {
                rejected.Add(_localClientNr);
            }
            var allParameters = jobWaitSlaves.ans.allParameters;
            foreach (var clientNr in otherClientNrs)
            {
                // A slave that did not answer in time counts as refusing.
                if (allParameters == null || !allParameters.ContainsKey(clientNr) ||
                    !ZPhotonUtility.GetDataField<bool>(ZPhotonUtility.GetParametersData(allParameters[clientNr]), ZPhotonExEventKey.ConfirmValue))
                {
                    rejected.Add(clientNr);
                }
            }

            var dataReject = ZPhotonUtility.CreateData(ZPhotonExEventKey.RejectList, rejected.ToArray());
            ZIPhotonJob jobSendReject = new ZPhotonJobEventRaise(ZPhotonExEventCode.MatchConfirmByMaster, dataReject, true, otherClientNrs);
            yield return BeginAndWaitJob(jobSendReject);

            Fetch(CreateAns(rejected.ToArray()));
        }

        private IEnumerator CoSlave()
        {
            var jobWaitMaster = new ZPhotonJobEventWait(ZPhotonExEventCode.MatchConfirmByMaster,
                _alertTimeoutSeconds + 2 * _answerDelay, _roomMasterNr);
            jobWaitMaster.Begin(this);

            bool isConfirmed = false;
            yield return CoShowAlert(x => isConfirmed = x);

            var dataConfirm = ZPhotonUtility.CreateData(ZPhotonExEventKey.ConfirmValue, isConfirmed);
            ZIPhotonJob jobSendConfirm = new ZPhotonJobEventRaise(ZPhotonExEventCode.MatchConfirmBySlave, dataConfirm, true, _roomMasterNr);
            yield return BeginAndWaitJob(jobSendConfirm);
            yield return WaitJob(jobWaitMaster);

            int[] rejected;
            if (jobWaitMaster.isSuccessful)
            {
                rejected = ZPhotonUtility.GetDataArray<int>(jobWaitMaster.ans.data, ZPhotonExEventKey.RejectList);
            }
            else
            {
                // No word from the master: the match is off, and not by this client's choice
                // unless it refused.
                rejected = isConfirmed ? new int[] { _roomMasterNr } : new int[] { _localClientNr };
            }
            Fetch(CreateAns(rejected));
        }

        private Ans CreateAns(int[] rejected)
        {
            var code = rejected.Length == 0 ? ZPhotonAnsCode.Ok : ZPhotonAnsCode.OperationFailed;
            return new Ans(code, rejected);
        }

        /// <summary>
        /// The same alert as the pseudo-network match's: yes or no, closed as a refusal when its time
        /// runs out.
        /// </summary>
        private IEnumerator CoShowAlert(System.Action<bool> funcResult)
        {
            var timeout = ZTime.CreateTimePointReal(_alertTimeoutSeconds);
            var jobShowAlert = new ZGDfiJobShowAlert(ZLocUtility.String("alert_view_title_game_ready"),
                ZLocUtility.StringFormat("alert_view_message_confirm_game", _alertTimeoutSeconds), -1, true, true,
                ZLocUtility.String("menu_btn_no"), ZLocUtility.String("menu_btn_yes"));
            jobShowAlert.Begin();
            new ZGDfiJobTickAlertTimer(jobShowAlert, "alert_view_message_confirm_game", _alertTimeoutSeconds).Begin();

            while (timeout.isInFuture && !jobShowAlert.isFetched)
            {
                yield return null;
            }
            jobShowAlert.ForceFetch(false);
            // Button 1 is "yes", as the buttons are given no, then yes.
            funcResult(jobShowAlert.isSuccessful && jobShowAlert.ans.btnIndex == 1);
        }
    }
}
