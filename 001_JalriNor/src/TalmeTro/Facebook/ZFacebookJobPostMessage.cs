/*
 * Posts a message with a link to Facebook as a job. DoExecute subscribes to the agent's posted and
 * failed events, then calls the short or the full PostMessage overload depending on whether a link
 * name was set. Each handler passes an Ok or Error answer to Fetch, and DoFetch removes both
 * handlers.
 */
using UnityEngine;

namespace TalmeTro.Facebook
{
    public class ZFacebookJobPostMessage : ZFacebookJob<ZFacebookAns>
    {
        private string _message;
        private string _link;
        private string _linkName;
        private string _pictureURL;
        private string _description;

        /// <summary>
        /// The short form leaves linkName, pictureURL and description null, which makes DoExecute
        /// use the two-argument PostMessage.
        /// </summary>
        public ZFacebookJobPostMessage(string message, string link)
        {
            Init(message, link, null, null, null);
        }

        public ZFacebookJobPostMessage(string message, string link,
                                        string linkName, string pictureURL, string description)
        {
            Init(message, link, linkName, pictureURL, description);
        }

        private void Init(string message, string link,
                          string linkName, string pictureURL, string description)
        {
            _message = message;
            _link = link;
            _linkName = linkName;
            _pictureURL = pictureURL;
            _description = description;
        }

        private void OnMessagePosted()
        {
            Fetch(new ZFacebookAns(ZFacebookAnsCode.Ok, "Successful"));
        }

        private void OnFailedToPostMessage(string err)
        {
            Fetch(new ZFacebookAns(ZFacebookAnsCode.Error, err));
        }

        protected override void DoExecute()
        {
            FacebookSNSAgent.OnMessagePosted +=
                new FacebookSNSAgent.OnMessagePosted_Delegate(this.OnMessagePosted);
            FacebookSNSAgent.OnFailedToPostMessage +=
                new FacebookSNSAgent.OnFailedToPostMessage_Delegate(this.OnFailedToPostMessage);

            // Only _linkName picks the overload: when it is null, pictureURL and description are
            // not sent even if they were given; when it is set, all five values are sent, nulls
            // included.
            if (_linkName == null)
            {
                FacebookSNS.Instance().PostMessage(_message, _link);
            }
            else
            {
                // With a link name present, pictureURL and description are passed as they stand
                // and may still be null.
                FacebookSNS.Instance().PostMessage(_message, _link, _linkName, _pictureURL, _description);
            }
        }

        protected override void DoFetch(ZFacebookAns ans)
        {
            FacebookSNSAgent.OnMessagePosted -=
                new FacebookSNSAgent.OnMessagePosted_Delegate(this.OnMessagePosted);
            FacebookSNSAgent.OnFailedToPostMessage -=
                new FacebookSNSAgent.OnFailedToPostMessage_Delegate(this.OnFailedToPostMessage);
        }

        /// <summary>
        /// The forced answer carries the caller's code, and DoFetch detaches both handlers.
        /// </summary>
        protected override void DoForceFetch(ZFacebookAnsCode ansCode, out ZFacebookAns outAns, ref JalriNor.ZIJob restoringQu)
        {
            outAns = new ZFacebookAns(ansCode, "Force Ended");

            DoFetch(outAns);
        }
    }
}
