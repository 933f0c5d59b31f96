/*
 * Posts an integer score to Facebook as a job. DoExecute attaches success and failure handlers to
 * the agent and then calls PostScore; each handler passes an answer to Fetch, and DoFetch detaches
 * both.
 */
using UnityEngine;

namespace TalmeTro.Facebook
{
    public class ZFacebookJobPostScore : ZFacebookJob<ZFacebookAns>
    {
        private int _score;

        public ZFacebookJobPostScore(int score)
        {
            _score = score;
        }

        private void OnScorePosted()
        {
            Fetch(new ZFacebookAns(ZFacebookAnsCode.Ok, "Successful"));
        }

        private void OnFailedToPostScore(string err)
        {
            Fetch(new ZFacebookAns(ZFacebookAnsCode.Error, err));
        }

        /// <summary>
        /// Handlers go on before PostScore so that a result raised during the call is caught; every
        /// still-subscribed score job receives the same static events.
        /// </summary>
        protected override void DoExecute()
        {
            FacebookSNSAgent.OnScorePosted +=
                new FacebookSNSAgent.OnScorePosted_Delegate(this.OnScorePosted);
            FacebookSNSAgent.OnFailedToPostScore +=
                new FacebookSNSAgent.OnFailedToPostScore_Delegate(this.OnFailedToPostScore);

            FacebookSNS.Instance().PostScore(_score);
        }

        protected override void DoFetch(ZFacebookAns ans)
        {
            FacebookSNSAgent.OnScorePosted -=
                new FacebookSNSAgent.OnScorePosted_Delegate(this.OnScorePosted);
            FacebookSNSAgent.OnFailedToPostScore -=
                new FacebookSNSAgent.OnFailedToPostScore_Delegate(this.OnFailedToPostScore);
        }

        /// <summary>
        /// The forced answer carries the caller's code and "Force Ended", and DoFetch removes both
        /// handlers.
        /// </summary>
        protected override void DoForceFetch(ZFacebookAnsCode ansCode, out ZFacebookAns outAns, ref JalriNor.ZIJob restoringQu)
        {
            outAns = new ZFacebookAns(ansCode, "Force Ended");

            DoFetch(outAns);
        }
    }
}
