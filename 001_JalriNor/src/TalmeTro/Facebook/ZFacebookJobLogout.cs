/*
 * Logs out of Facebook as a job and answers Ok when the agent raises its logged-out event. No
 * failure event is subscribed, so the answer comes from OnUserLoggedOut or from a forced end.
 */
using UnityEngine;

namespace TalmeTro.Facebook
{
    public class ZFacebookJobLogout : ZFacebookJob<ZFacebookAns>
    {
        public ZFacebookJobLogout()
        {
        }

        private void OnUserLoggedOut()
        {
            Fetch(new ZFacebookAns(ZFacebookAnsCode.Ok, "Successful"));
        }

        protected override void DoExecute()
        {
            FacebookSNSAgent.OnUserLoggedOut +=
                new FacebookSNSAgent.OnUserLoggedOut_Delegate(this.OnUserLoggedOut);

            FacebookSNS.Instance().Logout();
        }

        protected override void DoFetch(ZFacebookAns ans)
        {
            FacebookSNSAgent.OnUserLoggedOut -=
                new FacebookSNSAgent.OnUserLoggedOut_Delegate(this.OnUserLoggedOut);
        }

        /// <summary>
        /// Builds the "Force Ended" answer with the caller's code and detaches the handler via
        /// DoFetch.
        /// </summary>
        protected override void DoForceFetch(ZFacebookAnsCode ansCode, out ZFacebookAns outAns, ref JalriNor.ZIJob restoringQu)
        {
            outAns = new ZFacebookAns(ansCode, "Force Ended");

            DoFetch(outAns);
        }
    }
}
