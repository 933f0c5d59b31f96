namespace TalmeTro.Purchase {
    /// <summary>
    /// A store job that runs beside the others.
    /// </summary>
    public abstract class ZPurchaseJobParallel<TAns> : ZPurchaseJob<TAns> where TAns : ZPurchaseAns {
        protected override void DoSchedule() {
            purchaseManager.ScheduleParallelQu(this);
        }
    }
}
