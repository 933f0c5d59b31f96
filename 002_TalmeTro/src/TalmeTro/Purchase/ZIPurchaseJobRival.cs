namespace TalmeTro.Purchase {
    /// <summary>
    /// A store job that waits its turn in the purchase manager's rival queue.
    /// </summary>
    public interface ZIPurchaseJobRival : ZIPurchaseJob {
    }
}
