/*
 * Uploads raw image bytes to Facebook as a job and answers with the posted photo's id. DoExecute
 * subscribes to the agent's posted and failed events, then picks the PostImage overload by whether
 * a description was given. Handlers wrap the outcome in an Ans for Fetch, and DoFetch removes
 * them.
 */
using UnityEngine;

namespace TalmeTro.Facebook
{
    public class ZFacebookJobPostImage : ZFacebookJob<ZFacebookJobPostImage.Ans>
    {
        private byte[] _imgData;
        private string _description;

        /// <summary>
        /// A null description makes DoExecute call the PostImage overload that takes only the
        /// bytes.
        /// </summary>
        public ZFacebookJobPostImage(byte[] imgData)
        {
            Init(imgData, null);
        }

        public ZFacebookJobPostImage(byte[] imgData, string description)
        {
            Init(imgData, description);
        }

        private void Init(byte[] imgData, string description)
        {
            _imgData = imgData;
            _description = description;
        }

        /// <summary>
        /// On success, photoId is the id reported by the agent.
        /// </summary>
        private void OnImagePosted(string photoId)
        {
            Fetch(new Ans(ZFacebookAnsCode.Ok, "Successful", photoId));
        }

        /// <summary>
        /// The error text becomes the description, and photoId is "-1".
        /// </summary>
        private void OnFailedToPostImage(string err)
        {
            Fetch(new Ans(ZFacebookAnsCode.Error, err, "-1"));
        }

        protected override void DoExecute()
        {
            FacebookSNSAgent.OnImagePosted +=
                new FacebookSNSAgent.OnImagePosted_Delegate(this.OnImagePosted);
            FacebookSNSAgent.OnFailedToPostImage +=
                new FacebookSNSAgent.OnFailedToPostImage_Delegate(this.OnFailedToPostImage);

            // Only a null description selects the bytes-only call; an empty string still uses the
            // overload with a description.
            if (_description == null)
            {
                FacebookSNS.Instance().PostImage(_imgData);
            }
            else
            {
                FacebookSNS.Instance().PostImage(_imgData, _description);
            }
        }

        protected override void DoFetch(Ans ans)
        {
            FacebookSNSAgent.OnImagePosted -=
                new FacebookSNSAgent.OnImagePosted_Delegate(this.OnImagePosted);
            FacebookSNSAgent.OnFailedToPostImage -=
                new FacebookSNSAgent.OnFailedToPostImage_Delegate(this.OnFailedToPostImage);
        }

        /// <summary>
        /// Like a failure, a forced end reports photoId "-1"; DoFetch drops the handlers.
        /// </summary>
        protected override void DoForceFetch(ZFacebookAnsCode ansCode, out Ans outAns, ref JalriNor.ZIJob restoringQu)
        {
            outAns = new Ans(ansCode, "Force Ended", "-1");

            DoFetch(outAns);
        }

        /// <summary>
        /// Answer that adds the posted photo's id, which is "-1" whenever no photo was reported.
        /// </summary>
        public class Ans : ZFacebookAns
        {
            public string photoId;

            public Ans(ZFacebookAnsCode ansCode, string desscription, string photoId) : base(ansCode, desscription)
            {
                this.photoId = photoId;
            }
        }
    }
}
