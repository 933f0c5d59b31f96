/*
 * Sends a Facebook app request to a list of recipients as a job. DoExecute subscribes to the
 * agent's sent and failed events and then calls SendAppRequest with the stored recipients, title,
 * message, data and frictionless flag. Each handler passes an Ok or Error answer to Fetch, and
 * DoFetch removes both handlers.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TalmeTro.Facebook
{
    public class ZFacebookJobSendAppRequest : ZFacebookJob<ZFacebookAns>
    {
        private List<string> _recipientIds;
        private string _title;
        private string _message;
        /// <summary>
        /// The data dictionary and the recipient list are kept by reference and read when DoExecute
        /// runs, so changes made to them before then are what gets sent.
        /// </summary>
        private Dictionary<string, string> _data;
        private bool _frictionless;

        public ZFacebookJobSendAppRequest(List<string> recipientIds, string title, string message,
                                            Dictionary<string, string> data, bool frictionless)
        {
            _recipientIds = recipientIds;
            _title = title;
            _message = message;
            _data = data;
            _frictionless = frictionless;
        }

        private void OnAppRequestSent()
        {
            Fetch(new ZFacebookAns(ZFacebookAnsCode.Ok, "Successful"));
        }

        private void OnFailedToSendAppRequest(string err)
        {
            Fetch(new ZFacebookAns(ZFacebookAnsCode.Error, err));
        }

        /// <summary>
        /// Handlers are attached before SendAppRequest so that an event raised during the call is
        /// not missed; as the events are static, every subscribed job of this type receives them.
        /// </summary>
        protected override void DoExecute()
        {
            FacebookSNSAgent.OnAppRequestSent +=
                new FacebookSNSAgent.OnAppRequestSent_Delegate(this.OnAppRequestSent);
            FacebookSNSAgent.OnFailedToSendAppRequest +=
                new FacebookSNSAgent.OnFailedToSendAppRequest_Delegate(this.OnFailedToSendAppRequest);

            FacebookSNS.Instance().SendAppRequest(_recipientIds, _title, _message, _data, _frictionless);
        }

        protected override void DoFetch(ZFacebookAns ans)
        {
            FacebookSNSAgent.OnAppRequestSent -=
                new FacebookSNSAgent.OnAppRequestSent_Delegate(this.OnAppRequestSent);
            FacebookSNSAgent.OnFailedToSendAppRequest -=
                new FacebookSNSAgent.OnFailedToSendAppRequest_Delegate(this.OnFailedToSendAppRequest);
        }

        /// <summary>
        /// The forced answer carries the caller's code and "Force Ended"; DoFetch detaches both
        /// handlers.
        /// </summary>
        protected override void DoForceFetch(ZFacebookAnsCode ansCode, out ZFacebookAns outAns, ref JalriNor.ZIJob restoringQu)
        {
            outAns = new ZFacebookAns(ansCode, "Force Ended");

            DoFetch(outAns);
        }
    }
}
