using Billing;
using JalriNor;
using JalriNor.Data;
using JalriNor.Skeleton;
using TalmeTro;
using TalmeTro.Purchase;

/// <summary>
/// Asks the store's billing service for the products this account has bought, and grants again the
/// ones that are not used up by buying them: double coin and the full game privilege.
/// </summary>
class ZJobPurchaseRestore : ZPurchaseJobRival<ZPurchaseAns> {
    readonly ZGDfiLocalizedString _activityMessage;

    public ZJobPurchaseRestore(ZGDfiLocalizedString activityMessage) {
        _activityMessage = activityMessage;
    }

    protected override void DoExecute() {
        ZSection purchases = ZGDfiPurchaseManager.GetDataPurchaseSection();
        ZActivityUtility.RetainActivity(this, _activityMessage);
        foreach (string productId in BillingService.Restore()) {
            if (productId == purchases.GetValue<string>(ZDataKey.purchaseDoubleCoin, ZDataKey.productId)) {
                ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.isDoubleCoin = true;
            } else if (productId == purchases.GetValue<string>(ZDataKey.purchaseFullGamePrivilege, ZDataKey.productId)) {
                ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.isFullGamePrivilege = true;
                ZGDfiMenuUtility.UnlockAllCharacters();
            }
        }
        ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();
        ZActivityUtility.ReleaseActivity(this);
        Fetch(new ZPurchaseAns(ZPurchaseAnsCode.Ok, null));
    }

    protected override void DoForceFetch(ZPurchaseAnsCode ansCode, out ZPurchaseAns outAns, ref ZIJob restoringQu) {
        outAns = new ZPurchaseAns(ansCode, "alert_view_message_operation_force_ended");
    }
}
