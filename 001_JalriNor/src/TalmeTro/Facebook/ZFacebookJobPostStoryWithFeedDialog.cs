/*
 * Posts a story through Facebook's feed dialog as a job and answers with the new story's id.
 * DoExecute subscribes to the agent's posted and failed events and then passes all seven stored
 * strings to PostStoryWithFeedDialog. Each handler wraps the outcome in an Ans for Fetch, and
 * DoFetch removes both handlers.
 */
using UnityEngine;

namespace TalmeTro.Facebook
{
    public class ZFacebookJobPostStoryWithFeedDialog : ZFacebookJob<ZFacebookJobPostStoryWithFeedDialog.Ans>
    {
        /// <summary>
        /// All seven values are stored as given and forwarded unchanged, in this order, to
        /// PostStoryWithFeedDialog; null is not replaced.
        /// </summary>
        private string _friendId;
        private string _name;
        private string _caption;
        private string _description;
        private string _link;
        private string _pictureURL;
        private string _sourceURL;

        public ZFacebookJobPostStoryWithFeedDialog(string friendId, string name, string caption, string description,
                                        string link, string pictureURL, string sourceURL)
        {
            _friendId = friendId;
            _name = name;
            _caption = caption;
            _description = description;
            _link = link;
            _pictureURL = pictureURL;
            _sourceURL = sourceURL;
        }

        /// <summary>
        /// The answer carries the storyId reported by the agent's event.
        /// </summary>
        private void OnStoryPostedWithFeedDialog(string storyId)
        {
            Fetch(new Ans(storyId, ZFacebookAnsCode.Ok, "Successful"));
        }

        /// <summary>
        /// A failed post gives storyId "-1", and the agent's error text becomes the description.
        /// </summary>
        private void OnFailedToPostStoryWithFeedDialog(string err)
        {
            Fetch(new Ans("-1", ZFacebookAnsCode.Error, err));
        }

        protected override void DoExecute()
        {
            FacebookSNSAgent.OnStoryPostedWithFeedDialog +=
                new FacebookSNSAgent.OnStoryPostedWithFeedDialog_Delegate(this.OnStoryPostedWithFeedDialog);
            FacebookSNSAgent.OnFailedToPostStoryWithFeedDialog +=
                new FacebookSNSAgent.OnFailedToPostStoryWithFeedDialog_Delegate(this.OnFailedToPostStoryWithFeedDialog);

            // Runs after both handlers are attached, so a result raised during the dialog call
            // reaches this job.
            FacebookSNS.Instance().PostStoryWithFeedDialog(_friendId, _name, _caption, _description, _link, _pictureURL, _sourceURL);
        }

        protected override void DoFetch(Ans ans)
        {
            FacebookSNSAgent.OnStoryPostedWithFeedDialog -=
                new FacebookSNSAgent.OnStoryPostedWithFeedDialog_Delegate(this.OnStoryPostedWithFeedDialog);
            FacebookSNSAgent.OnFailedToPostStoryWithFeedDialog -=
                new FacebookSNSAgent.OnFailedToPostStoryWithFeedDialog_Delegate(this.OnFailedToPostStoryWithFeedDialog);
        }

        /// <summary>
        /// Like a failure, a forced end reports storyId "-1"; DoFetch then detaches both handlers.
        /// </summary>
        protected override void DoForceFetch(ZFacebookAnsCode ansCode, out Ans outAns, ref JalriNor.ZIJob restoringQu)
        {
            outAns = new Ans("-1", ansCode, "Force Ended");

            DoFetch(outAns);
        }

        /// <summary>
        /// Answer that adds the posted story's id, which is "-1" on failure and on a forced end.
        /// </summary>
        public class Ans : ZFacebookAns
        {
            public string storyId;

            public Ans(string storyId, ZFacebookAnsCode code, string description)
                : base(code, description)
            {
                this.storyId = storyId;
            }
        }
    }
}
