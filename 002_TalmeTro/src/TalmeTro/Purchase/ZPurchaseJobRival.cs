/*
 * Base for purchase jobs that run through the purchase manager's rival queue. Scheduling hands
 * Execute to that queue, which marks the job executed and then calls the subclass's DoExecute.
 */
using JalriNor;
using JalriNor.Data;
using JalriNor.Skeleton;

namespace TalmeTro.Purchase {
    abstract class ZPurchaseJobRival<TAns> : ZPurchaseJob<TAns>, ZIPurchaseJobRival where TAns : ZPurchaseAns {
        bool _isExecuted;

        protected ZPurchaseJobRival() {
        }

        protected override void DoSchedule() {
            purchaseManager.ScheduleRivalQu(this, Execute);
        }

        protected bool isExecuted { get { return _isExecuted; } }

        protected virtual void DoExecute() {
        }

        void Execute() {
            _isExecuted = true;
            DoExecute();
        }
    }
}
