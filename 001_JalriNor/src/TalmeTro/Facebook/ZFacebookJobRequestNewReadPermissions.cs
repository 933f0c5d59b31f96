/*
 * Requests additional Facebook read permissions as a job. DoExecute subscribes to the agent's
 * granted and failed events and then calls RequestNewReadPermissions with the stored array. Both
 * handlers return the permission list the agent reports, with code Ok or Error, and DoFetch
 * removes the handlers.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TalmeTro.Facebook
{
    public class ZFacebookJobRequestNewReadPermissions : ZFacebookJob<ZFacebookJobRequestNewReadPermissions.Ans>
    {
        /// <summary>
        /// Stored as the caller's array and forwarded unchanged; the answer's list comes from the
        /// agent's events, not from this array.
        /// </summary>
        private string[] _permisions;

        public ZFacebookJobRequestNewReadPermissions(string[] permitions)
        {
            _permisions = permitions;
        }

        /// <summary>
        /// The list in the answer is the one the agent passed to the event.
        /// </summary>
        private void OnNewReadPermissionsGranted(List<string> permissions)
        {
            Fetch(new Ans(permissions, ZFacebookAnsCode.Ok, "Successful"));
        }

        /// <summary>
        /// A failure still carries the agent's permission list, and the error text becomes the
        /// description.
        /// </summary>
        private void OnFailedToRequestNewReadPermissions(List<string> permissions, string err)
        {
            Fetch(new Ans(permissions, ZFacebookAnsCode.Error, err));
        }

        protected override void DoExecute()
        {
            FacebookSNSAgent.OnNewReadPermissionsGranted +=
                new FacebookSNSAgent.OnNewReadPermissionsGranted_Delegate(this.OnNewReadPermissionsGranted);
            FacebookSNSAgent.OnFailedToRequestNewReadPermissions +=
                new FacebookSNSAgent.OnFailedToRequestNewReadPermissions_Delegate(this.OnFailedToRequestNewReadPermissions);

            // Called after both handlers are attached, so a result raised during the call reaches
            // this job.
            FacebookSNS.Instance().RequestNewReadPermissions(_permisions);
        }

        protected override void DoFetch(Ans ans)
        {
            FacebookSNSAgent.OnNewReadPermissionsGranted -=
                new FacebookSNSAgent.OnNewReadPermissionsGranted_Delegate(this.OnNewReadPermissionsGranted);
            FacebookSNSAgent.OnFailedToRequestNewReadPermissions -=
                new FacebookSNSAgent.OnFailedToRequestNewReadPermissions_Delegate(this.OnFailedToRequestNewReadPermissions);
        }

        /// <summary>
        /// A forced answer has a null permission list, so readers must check it before use; DoFetch
        /// drops the handlers.
        /// </summary>
        protected override void DoForceFetch(ZFacebookAnsCode ansCode, out Ans outAns, ref JalriNor.ZIJob restoringQu)
        {
            outAns = new Ans(null, ansCode, "Force Ended");

            DoFetch(outAns);
        }

        public class Ans : ZFacebookAns
        {
            public List<string> permisions;

            public Ans(List<string> permisions, ZFacebookAnsCode code, string description)
                : base(code, description)
            {
                this.permisions = permisions;
            }
        }
    }
}
