using JalriNor;
using JalriNor.Skeleton;

namespace TalmeTro.Facebook
{
    /// <summary>
    /// Base for Facebook jobs: they wait their turn in the manager's queue, then DoExecute calls the
    /// plugin, whose callbacks fetch the job.
    /// </summary>
    public abstract class ZFacebookJob<TAns> : ZJob<TAns>, ZIFacebookJob
        where TAns : ZFacebookAns
    {
        public override void Begin(ZIJob parentJob)
        {
            base.Begin(parentJob);

            if (isFetched == false)
            {
                ZScriptEgoist<ZGDfiFacebookManager>.sharedInstance.ScheduleQu(this, Execute);
            }
        }

        public ZFacebookAnsCode ansCode
        {
            get { return ans.code; }
        }

        public void ForceFetch(ZFacebookAnsCode ansCode)
        {
            ZIJob restoringJob = null;
            ForceFetch(ansCode, ref restoringJob);
        }

        /// <summary>
        /// The subclass detaches from the plugin and builds the answer; DoForceFetch stands in for
        /// DoFetch.
        /// </summary>
        public void ForceFetch(ZFacebookAnsCode ansCode, ref ZIJob restoringJob)
        {
            TAns forceAns;
            DoForceFetch(ansCode, out forceAns, ref restoringJob);
            InnerFetch(forceAns);
        }

        protected virtual void DoExecute()
        {
        }

        protected abstract void DoForceFetch(ZFacebookAnsCode ansCode, out TAns outAns, ref ZIJob restoringJob);

        private void Execute()
        {
            DoExecute();
        }
    }
}
