using JalriNor;
using JalriNor.Skeleton;

namespace TalmeTro.Purchase {
    /// <summary>
    /// Base of the store jobs. Subclasses say how a job is scheduled and how it is stopped early.
    /// </summary>
    public abstract class ZPurchaseJob<TAns> : ZJob<TAns>, ZIPurchaseJob where TAns : ZPurchaseAns {
        public override void Begin(ZIJob parentJob) {
            // A job that DoBegin already fetched is not scheduled.
            base.Begin(parentJob);
            if (!isFetched) {
                DoSchedule();
            }
        }

        protected ZGDfiPurchaseManager purchaseManager {
            get { return ZScriptEgoist<ZGDfiPurchaseManager>.sharedInstance; }
        }

        public ZPurchaseAnsCode code {
            get { return ans.code; }
        }

        public void ForceFetch(ZPurchaseAnsCode ansCode) {
            ZIJob restoringQu = null;
            ForceFetch(ansCode, ref restoringQu);
        }

        public void ForceFetch(ZPurchaseAnsCode ansCode, ref ZIJob restoringQu) {
            TAns ans;
            DoForceFetch(ansCode, out ans, ref restoringQu);
            InnerFetch(ans);
        }

        protected abstract void DoSchedule();

        protected abstract void DoForceFetch(ZPurchaseAnsCode ansCode, out TAns outAns, ref ZIJob restoringQu);
    }
}
