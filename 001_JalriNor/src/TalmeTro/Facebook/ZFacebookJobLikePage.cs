/*
 * Asks FacebookSNS to like a page and answers when the agent reports the page as liked. Only the
 * success event is subscribed, so the job ends through OnPageLiked or a forced end.
 */
using UnityEngine;

namespace TalmeTro.Facebook
{
    public class ZFacebookJobLikePage : ZFacebookJob<ZFacebookJobLikePage.Ans>
    {
        private string _pageId;

        public ZFacebookJobLikePage(string pageId)
        {
            _pageId = pageId;
        }

        /// <summary>
        /// The answer carries the pageId reported by the event, not _pageId.
        /// </summary>
        private void OnPageLiked(string pageId)
        {
            Fetch(new Ans(pageId, ZFacebookAnsCode.Ok, "Successful"));
        }

        protected override void DoExecute()
        {
            FacebookSNSAgent.OnPageLiked += new FacebookSNSAgent.OnPageLiked_Delegate(OnPageLiked);

            FacebookSNS.Instance().LikePage(_pageId);
        }

        protected override void DoFetch(Ans ans)
        {
            FacebookSNSAgent.OnPageLiked -= new FacebookSNSAgent.OnPageLiked_Delegate(OnPageLiked);
        }

        /// <summary>
        /// A forced answer carries pageId "-1"; DoFetch then removes the handler.
        /// </summary>
        protected override void DoForceFetch(ZFacebookAnsCode ansCode, out Ans outAns, ref JalriNor.ZIJob restoringQu)
        {
            outAns = new Ans("-1", ansCode, "Force Ended");

            DoFetch(outAns);
        }

        public class Ans : ZFacebookAns
        {
            public string pageId;

            public Ans(string pageId, ZFacebookAnsCode code, string description)
                : base(code, description)
            {
                this.pageId = pageId;
            }
        }
    }
}
