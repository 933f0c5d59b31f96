/*
 * Posts a screenshot to Facebook as a job, with or without a description. DoExecute subscribes to
 * the agent's posted and failed events and then calls the matching PostScreenShot overload. Each
 * handler passes an answer to Fetch, and DoFetch removes both handlers.
 */
using UnityEngine;

namespace TalmeTro.Facebook
{
    public class ZFacebookJobPostScreenShot : ZFacebookJob<ZFacebookAns>
    {
        /// <summary>
        /// Stays null when the parameterless constructor is used, which selects PostScreenShot
        /// without a description.
        /// </summary>
        private string _description;

        public ZFacebookJobPostScreenShot()
        {

        }

        public ZFacebookJobPostScreenShot(string description)
        {
            _description = description;
        }

        private void OnScreenShotPosted()
        {
            Fetch(new ZFacebookAns(ZFacebookAnsCode.Ok, "Successful"));
        }

        private void OnFailedToPostScreenShot(string err)
        {
            Fetch(new ZFacebookAns(ZFacebookAnsCode.Error, err));
        }

        protected override void DoExecute()
        {
            FacebookSNSAgent.OnScreenShotPosted +=
                new FacebookSNSAgent.OnScreenShotPosted_Delegate(this.OnScreenShotPosted);
            FacebookSNSAgent.OnFailedToPostScreenShot +=
                new FacebookSNSAgent.OnFailedToPostScreenShot_Delegate(this.OnFailedToPostScreenShot);

            // Only null selects the call without a description; an empty string is sent as a
            // description.
            if (_description == null)
            {
                FacebookSNS.Instance().PostScreenShot();
            }
            else
            {
                FacebookSNS.Instance().PostScreenShot(_description);
            }
        }

        protected override void DoFetch(ZFacebookAns ans)
        {
            FacebookSNSAgent.OnScreenShotPosted -=
                new FacebookSNSAgent.OnScreenShotPosted_Delegate(this.OnScreenShotPosted);
            FacebookSNSAgent.OnFailedToPostScreenShot -=
                new FacebookSNSAgent.OnFailedToPostScreenShot_Delegate(this.OnFailedToPostScreenShot);
        }

        /// <summary>
        /// The forced answer carries the caller's code, and DoFetch drops both subscriptions.
        /// </summary>
        protected override void DoForceFetch(ZFacebookAnsCode ansCode, out ZFacebookAns outAns, ref JalriNor.ZIJob restoringQu)
        {
            outAns = new ZFacebookAns(ansCode, "Force Ended");

            DoFetch(outAns);
        }
    }
}
