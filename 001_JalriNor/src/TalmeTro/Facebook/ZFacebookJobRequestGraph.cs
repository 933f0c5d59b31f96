/*
 * Sends a Graph API request through FacebookSNS as a job and returns the raw result string.
 * DoExecute subscribes to the agent's result and failure events, then calls RequestGraph with the
 * stored id, HTTP method, path and parameters. Each handler builds an Ans from the event's
 * requestId and passes it to Fetch, and DoFetch removes both handlers.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TalmeTro.Facebook
{
    public class ZFacebookJobRequestGraph : ZFacebookJob<ZFacebookJobRequestGraph.Ans>
    {
        private string _requestId;
        private string _httpMethod;
        private string _graphPath;
        /// <summary>
        /// Passed to RequestGraph as given; this job neither copies nor checks it.
        /// </summary>
        private Dictionary<string, string> _graphParams;

        public ZFacebookJobRequestGraph(string requestId, string httpMethod,
                                        string graphPath, Dictionary<string, string> graphParams)
        {
            _requestId = requestId;
            _httpMethod = httpMethod;
            _graphPath = graphPath;
            _graphParams = graphParams;
        }

        /// <summary>
        /// The answer takes its requestId from the event, and the handler does not compare it with
        /// _requestId, so callers can read ans.requestId to see which request replied.
        /// </summary>
        private void OnRequestGraphResultArrived(string requestId, string result)
        {
            Fetch(new Ans(requestId, result, ZFacebookAnsCode.Ok, "Successful"));
        }

        /// <summary>
        /// The error text fills both result and description, so on failure result holds the error
        /// rather than Graph data.
        /// </summary>
        private void OnFailedToRequestGraph(string requestId, string err)
        {
            Fetch(new Ans(requestId, err, ZFacebookAnsCode.Error, err));
        }

        protected override void DoExecute()
        {
            FacebookSNSAgent.OnRequestGraphResultArrived +=
                new FacebookSNSAgent.OnRequestGraphResultArrived_Delegate(this.OnRequestGraphResultArrived);
            FacebookSNSAgent.OnFailedToRequestGraph +=
                new FacebookSNSAgent.OnFailedToRequestGraph_Delegate(this.OnFailedToRequestGraph);

            // Both handlers are attached before this call, so a reply raised during it is not
            // lost.
            FacebookSNS.Instance().RequestGraph(_requestId, _httpMethod, _graphPath, _graphParams);
        }

        protected override void DoFetch(Ans ans)
        {
            FacebookSNSAgent.OnRequestGraphResultArrived -=
                new FacebookSNSAgent.OnRequestGraphResultArrived_Delegate(this.OnRequestGraphResultArrived);
            FacebookSNSAgent.OnFailedToRequestGraph -=
                new FacebookSNSAgent.OnFailedToRequestGraph_Delegate(this.OnFailedToRequestGraph);
        }

        /// <summary>
        /// A forced answer sets both requestId and result to "-1"; DoFetch detaches both handlers.
        /// </summary>
        protected override void DoForceFetch(ZFacebookAnsCode ansCode, out Ans outAns, ref JalriNor.ZIJob restoringQu)
        {
            outAns = new Ans("-1", "-1", ansCode, "Force Ended");

            DoFetch(outAns);
        }

        /// <summary>
        /// Holds the requestId and the raw result string; on failure, result is the error text.
        /// </summary>
        public class Ans : ZFacebookAns
        {
            public string requestId;
            public string result;

            public Ans(string requestId, string result, ZFacebookAnsCode code, string description)
                : base(code, description)
            {
                this.result = result;
                this.requestId = requestId;
            }
        }
    }
}
