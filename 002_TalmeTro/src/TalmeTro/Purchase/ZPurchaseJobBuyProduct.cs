using Billing;
using JalriNor;

namespace TalmeTro.Purchase {
    /// <summary>
    /// Buys one product from the store's billing service. Only a paid answer is a success; any
    /// other answer is an error whose message asks the player to try again.
    /// </summary>
    class ZPurchaseJobBuyProduct : ZPurchaseJobRival<ZPurchaseAns> {
        readonly string _productId;
        readonly bool _isConsumable;

        public ZPurchaseJobBuyProduct(string productId, bool isConsumable) {
            _productId = productId;
            _isConsumable = isConsumable;
        }

        protected override void DoExecute() {
            if (BillingService.Buy(_productId, _isConsumable) == BillingResult.Paid) {
                Fetch(new ZPurchaseAns(ZPurchaseAnsCode.Ok, null));
            } else {
                Fetch(new ZPurchaseAns(ZPurchaseAnsCode.Error, "alert_view_message_purchase_error"));
            }
        }

        protected override void DoForceFetch(ZPurchaseAnsCode ansCode, out ZPurchaseAns outAns, ref ZIJob restoringQu) {
            outAns = new ZPurchaseAns(ansCode, "alert_view_message_operation_force_ended");
        }
    }
}
