/*
 * Runs the friend picker as a queued Facebook job. When the manager executes the job, DoExecute
 * subscribes to the agent's static picked and failed events and then opens the picker. Either
 * callback fetches the job, and the fetch removes both handlers, so later events no longer reach
 * it. A forced end builds an empty answer and removes the handlers the same way.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TalmeTro.Facebook
{
    /// <summary>
    /// Shows the SDK's friend picker and answers with the ids of the friends the user selected.
    /// </summary>
    public class ZFacebookJobShowFriendPicker : ZFacebookJob<ZFacebookJobShowFriendPicker.Ans>
    {
        public class Ans : ZFacebookAns
        {
            public List<string> selectedFriends;

            public Ans(ZFacebookAnsCode code, string description, List<string> selectedFriends) : base(code, description)
            {
                this.selectedFriends = selectedFriends;
            }
        }

        private bool _multiSelect;
        private int _maxFriends;
        private global::Facebook.FacebookFriendFilter _filter;

        public ZFacebookJobShowFriendPicker(bool multiSelect, int maxFriends, global::Facebook.FacebookFriendFilter filter)
        {
            _multiSelect = multiSelect;
            _maxFriends = maxFriends;
            _filter = filter;
        }

        private void OnFriendsPicked(List<string> friendIds)
        {
            Fetch(new Ans(ZFacebookAnsCode.Ok, "Successful", friendIds));
        }

        private void OnFailedToPickFriends(string err)
        {
            // The answer gets an empty list rather than null, so a failed answer still has a list
            // to read.
            Fetch(new Ans(ZFacebookAnsCode.Error, err, new List<string>()));
        }

        protected override void DoExecute()
        {
            // The handlers go on static events, so they stay attached across frames until DoFetch
            // removes them.
            FacebookSNSAgent.OnFriendsPicked +=
                new FacebookSNSAgent.OnFriendsPicked_Delegate(this.OnFriendsPicked);
            FacebookSNSAgent.OnFailedToPickFriends +=
                new FacebookSNSAgent.OnFailedToPickFriends_Delegate(this.OnFailedToPickFriends);

            FacebookSNS.Instance().ShowFriendPicker(_multiSelect, _maxFriends, _filter);
        }

        protected override void DoFetch(Ans ans)
        {
            // Removing a newly built delegate works because delegates compare equal by target and
            // method. Fetch calls this only for the first answer.
            FacebookSNSAgent.OnFriendsPicked -=
                new FacebookSNSAgent.OnFriendsPicked_Delegate(this.OnFriendsPicked);
            FacebookSNSAgent.OnFailedToPickFriends -=
                new FacebookSNSAgent.OnFailedToPickFriends_Delegate(this.OnFailedToPickFriends);
        }

        protected override void DoForceFetch(ZFacebookAnsCode ansCode, out Ans outAns, ref JalriNor.ZIJob restoringQu)
        {
            outAns = new Ans(ansCode, "Force Ended", new List<string>());

            // InnerFetch does not call DoFetch, so it is called here to detach the handlers before
            // the job ends.
            DoFetch(outAns);
        }
    }
}
