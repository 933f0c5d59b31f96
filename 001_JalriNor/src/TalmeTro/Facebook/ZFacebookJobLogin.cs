/*
 * Wraps the Facebook login in a job. DoExecute listens for the agent's logged-in and
 * failed-to-log-in events and then calls Login. Each handler passes an Ok or Error answer to
 * Fetch, and DoFetch detaches both handlers.
 */
using UnityEngine;

namespace TalmeTro.Facebook
{
    public class ZFacebookJobLogin : ZFacebookJob<ZFacebookAns>
    {
        public ZFacebookJobLogin()
        {
        }

        private void OnUserLoggedIn()
        {
            Fetch(new ZFacebookAns(ZFacebookAnsCode.Ok, "Successful"));
        }

        private void OnUserFailedToLogIn(string err)
        {
            Fetch(new ZFacebookAns(ZFacebookAnsCode.Error, err));
        }

        /// <summary>
        /// Handlers are attached first so a login result raised during Login still reaches this
        /// job; the failure handler forwards the agent's error text as the description.
        /// </summary>
        protected override void DoExecute()
        {
            FacebookSNSAgent.OnUserLoggedIn +=
                new FacebookSNSAgent.OnUserLoggedIn_Delegate(this.OnUserLoggedIn);
            FacebookSNSAgent.OnUserFailedToLogIn +=
                new FacebookSNSAgent.OnUserFailedToLogIn_Delegate(this.OnUserFailedToLogIn);

            FacebookSNS.Instance().Login();
        }

        protected override void DoFetch(ZFacebookAns ans)
        {
            FacebookSNSAgent.OnUserLoggedIn -=
                new FacebookSNSAgent.OnUserLoggedIn_Delegate(this.OnUserLoggedIn);
            FacebookSNSAgent.OnUserFailedToLogIn -=
                new FacebookSNSAgent.OnUserFailedToLogIn_Delegate(this.OnUserFailedToLogIn);
        }

        /// <summary>
        /// The forced answer uses the caller's code, and DoFetch drops both handlers.
        /// </summary>
        protected override void DoForceFetch(ZFacebookAnsCode ansCode, out ZFacebookAns outAns, ref JalriNor.ZIJob restoringQu)
        {
            outAns = new ZFacebookAns(ansCode, "Force Ended");

            DoFetch(outAns);
        }
    }
}
