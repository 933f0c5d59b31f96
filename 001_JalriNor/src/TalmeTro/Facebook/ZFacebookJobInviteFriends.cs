/*
 * Runs a Facebook friend invitation as a job. DoExecute subscribes to the agent's success and
 * failure events, then calls InviteFriends with the stored list, title, message and frictionless
 * flag. Either event passes a ZFacebookAns to Fetch, and DoFetch removes both handlers.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TalmeTro.Facebook
{
    public class ZFacebookJobInviteFriends : ZFacebookJob<ZFacebookAns>
    {
        private List<string> _friendIds;
        private string _title;
        private string _message;
        private bool _frictionless;

        public ZFacebookJobInviteFriends(List<string> friendIds, string title, string message, bool frictionless)
        {
            _friendIds = friendIds;
            _title = title;
            _message = message;
            _frictionless = frictionless;
        }

        private void OnFriendsInvited()
        {
            Fetch(new ZFacebookAns(ZFacebookAnsCode.Ok, "Successful"));
        }

        private void OnFailedToInviteFriends(string err)
        {
            Fetch(new ZFacebookAns(ZFacebookAnsCode.Error, err));
        }

        /// <summary>
        /// Handlers are added before the call so an event raised during it is not missed; the
        /// events are static, so every other invite job still subscribed also receives them.
        /// </summary>
        protected override void DoExecute()
        {
            FacebookSNSAgent.OnFriendsInvited +=
                new FacebookSNSAgent.OnFriendsInvited_Delegate(this.OnFriendsInvited);
            FacebookSNSAgent.OnFailedToInviteFriends +=
                new FacebookSNSAgent.OnFailedToInviteFriends_Delegate(this.OnFailedToInviteFriends);

            FacebookSNS.Instance().InviteFriends(_friendIds, _title, _message, _frictionless);
        }

        protected override void DoFetch(ZFacebookAns ans)
        {
            FacebookSNSAgent.OnFriendsInvited -=
                new FacebookSNSAgent.OnFriendsInvited_Delegate(this.OnFriendsInvited);
            FacebookSNSAgent.OnFailedToInviteFriends -=
                new FacebookSNSAgent.OnFailedToInviteFriends_Delegate(this.OnFailedToInviteFriends);
        }

        /// <summary>
        /// Ends with the caller's code and "Force Ended", removing the handlers through DoFetch.
        /// </summary>
        protected override void DoForceFetch(ZFacebookAnsCode ansCode, out ZFacebookAns outAns, ref JalriNor.ZIJob restoringQu)
        {
            outAns = new ZFacebookAns(ansCode, "Force Ended");

            DoFetch(outAns);
        }
    }
}
