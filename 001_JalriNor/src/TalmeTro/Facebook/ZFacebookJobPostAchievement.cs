/*
 * Posts an achievement, given by URL, through FacebookSNS as a job. DoExecute subscribes to the
 * posted and failed events before calling PostAchievement, each handler passes an Ok or Error
 * answer to Fetch, and DoFetch unsubscribes both.
 */
using UnityEngine;

namespace TalmeTro.Facebook
{
    public class ZFacebookJobPostAchievement : ZFacebookJob<ZFacebookAns>
    {
        /// <summary>
        /// The URL is passed to PostAchievement unchanged.
        /// </summary>
        private string _achievementUrl;

        public ZFacebookJobPostAchievement(string achievementUrl)
        {
            _achievementUrl = achievementUrl;
        }

        private void OnAchievementPosted()
        {
            Fetch(new ZFacebookAns(ZFacebookAnsCode.Ok, "Successful"));
        }

        private void OnFailedToPostAchievement(string err)
        {
            Fetch(new ZFacebookAns(ZFacebookAnsCode.Error, err));
        }

        /// <summary>
        /// The events are static, so the handlers are attached before the call and removed in
        /// DoFetch to keep later achievement events away from this finished job.
        /// </summary>
        protected override void DoExecute()
        {
            FacebookSNSAgent.OnAchievementPosted +=
                new FacebookSNSAgent.OnAchievementPosted_Delegate(this.OnAchievementPosted);
            FacebookSNSAgent.OnFailedToPostAchievement +=
                new FacebookSNSAgent.OnFailedToPostAchievement_Delegate(this.OnFailedToPostAchievement);

            FacebookSNS.Instance().PostAchievement(_achievementUrl);
        }

        protected override void DoFetch(ZFacebookAns ans)
        {
            FacebookSNSAgent.OnAchievementPosted -=
                new FacebookSNSAgent.OnAchievementPosted_Delegate(this.OnAchievementPosted);
            FacebookSNSAgent.OnFailedToPostAchievement -=
                new FacebookSNSAgent.OnFailedToPostAchievement_Delegate(this.OnFailedToPostAchievement);
        }

        /// <summary>
        /// The forced answer carries the caller's code; DoFetch removes the handlers.
        /// </summary>
        protected override void DoForceFetch(ZFacebookAnsCode ansCode, out ZFacebookAns outAns, ref JalriNor.ZIJob restoringQu)
        {
            outAns = new ZFacebookAns(ansCode, "Force Ended");

            DoFetch(outAns);
        }
    }
}
