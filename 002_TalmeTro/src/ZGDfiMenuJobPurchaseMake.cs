/// <summary>
/// Runs an in-app purchase from a menu behind a localized activity overlay and reports success as a
/// ZAnsSimple. DoBegin saves the profile, then starts one of two coroutines. Guests buy directly.
/// Logged-in players first have their device checked. If the account is logged in on another
/// device, they choose between logging out and claiming the account for this device before buying.
/// Each path closes its overlay before any alert, shows an error alert on failure, and fetches the
/// final outcome.
/// </summary>
internal class ZGDfiMenuJobPurchaseMake : JalriNor.ZJob<JalriNor.ZAnsSimple> {
    /// <summary>
    /// These indexes follow the order in which button titles are passed to ZGDfiJobShowAlert in
    /// CoDoBeginNonGuest: logout first, purchase second.
    /// </summary>
    private const int btnIndexLogout = 0;
    private const int btnIndexPurchase = 1;
    private readonly bool _isConsumable;
    private readonly string _productId;
    private readonly string _activityViewMessage;
    private readonly ZJobPurchaseMake.PurchaseType _productType;
    private ZGDfiJobShowActivity _jobShowActivity;

    public ZGDfiMenuJobPurchaseMake(string productId,
                                    string activityViewMessage,
                                    bool isConsumable,
                                    ZJobPurchaseMake.PurchaseType productType) {
        _productId = productId;
        _activityViewMessage = activityViewMessage;
        _productType = productType;
        _isConsumable = isConsumable;
    }
    protected override void DoBegin() {
        JalriNor.Skeleton.ZScriptSingleton<ZGDfiProfileManager>.sharedInstance.Save();
        if (JalriNor.Skeleton.ZScriptSingleton<ZGDfiLoginManager>.sharedInstance.isGuest) {
            JalriNor.Skeleton.ZScriptSingleton<JalriNor.Global.ZScheduleManager>.sharedInstance
                .StartCoroutine(CoDoBeginGuest());
        } else {
            JalriNor.Skeleton.ZScriptSingleton<JalriNor.Global.ZScheduleManager>.sharedInstance
                .StartCoroutine(CoDoBeginNonGuest());
        }
    }
    private System.Collections.IEnumerator CoDoBeginGuest() {
        
        // The overlay is begun but not awaited. It stays up while the purchase runs and is closed
        // by ForceFetch once the purchase job is fetched.
        var jobShowActivity = new ZGDfiJobShowActivity(TalmeTro.ZLocUtility.String(_activityViewMessage),true);
        jobShowActivity.Begin();
        var quPurchaseMake = new ZJobPurchaseMake(_productId, _isConsumable, _productType);
        quPurchaseMake.Begin();
        while (!quPurchaseMake.isFetched) {
            yield return null;
        }
        var isSuccess = false;
        var errorMessageId = string.Empty;
        if (quPurchaseMake.isSuccessful) {
            JalriNor.Skeleton.ZScriptSingleton<ZGDfiProfileManager>.sharedInstance.Save();
            isSuccess = true;
        } else {
            // On failure, the purchase answer's descriptionId becomes the localization key of the
            // error alert text.
            errorMessageId = quPurchaseMake.ans.descriptionId;
        }
        jobShowActivity.ForceFetch(true);
        if (!isSuccess) {
            var jobShowAlert = new ZGDfiJobShowAlert(TalmeTro.ZLocUtility.String("alert_view_title_error"),
                TalmeTro.ZLocUtility.String(errorMessageId),
                -1,true,TalmeTro.ZLocUtility.String("alert_view_btn_ok"));
            jobShowAlert.Begin();
            while (!jobShowAlert.isFetched) {
                yield return null;
            }
        }

        Fetch(new JalriNor.ZAnsSimple(isSuccess));
    }
    private System.Collections.IEnumerator CoDoBeginNonGuest () {
        var isSuccess = false;
        var jobShowActivity = new ZGDfiJobShowActivity(TalmeTro.ZLocUtility.String(_activityViewMessage),true);
        jobShowActivity.Begin();
        var quCheckDevice = new ZGDfiMenuJobCheckDevice();
        quCheckDevice.Begin();
        while (!quCheckDevice.isFetched) {
            yield return null;
        }
        var shouldPurchase = false;
        var shouldProposeOverwriteProfile = false;
        // Default error key. It applies when the device check fails for a reason other than
        // another device, or when saving the device id fails.
        var errorMessageId = "alert_view_message_purchase_error";
        if (quCheckDevice.ans.isSuccessful) {
            shouldPurchase = true;
        } else if (quCheckDevice.ans.status == TalmeTro.ZJobLoginCheckDevice.Status.LoggedInOnOtherDevice) {
            shouldProposeOverwriteProfile = true;
        }
        // The check's overlay is closed here, before the device alert; later steps open overlays
        // of their own.
        jobShowActivity.ForceFetch(true);
        if (shouldProposeOverwriteProfile) {
            var jobShowAlert = new ZGDfiJobShowAlert(TalmeTro.ZLocUtility.String("alert_view_title_other_device_logged_in"),
                    TalmeTro.ZLocUtility.String("alert_view_message_purchase_proceed"),
                    -1,true,
                    TalmeTro.ZLocUtility.String("menu_btn_logout"),
                    TalmeTro.ZLocUtility.String("menu_btn_purchase"));
            jobShowAlert.Begin();
            while (!jobShowAlert.isFetched) {
                yield return null;
            }
            // Choosing logout counts as success. The session and profile are dropped and the login
            // screen is requested, so no purchase is made and no error alert is shown.
            if (jobShowAlert.ans.btnIndex == btnIndexLogout) {
                JalriNor.Skeleton.ZScriptSingleton<ZGDfiLoginManager>.sharedInstance.LogOut();
                JalriNor.Skeleton.ZScriptSingleton<ZGDfiProfileManager>.sharedInstance.DestroyProfile();
                var quLoginScene = JalriNor.Skeleton.ZScriptSingleton<ZGDfiSceneManager>.sharedInstance.RequestMenuLoginScreen();
                quLoginScene.Begin();
                while (!quLoginScene.isFetched) {
                    yield return null;
                }
                isSuccess = true;
            } else {
                var jobShowActivityOe = new ZGDfiJobShowActivity(TalmeTro.ZLocUtility.String(_activityViewMessage),true);
                jobShowActivityOe.Begin();
                // Choosing purchase stores this device's id on the account, and the purchase goes
                // ahead only if that save succeeds.
                var quLoginSaveDeviceId = new TalmeTro.ZJobLoginSaveDeviceId(UnityEngine.SystemInfo.deviceUniqueIdentifier);
                quLoginSaveDeviceId.Begin();
                while (!quLoginSaveDeviceId.isFetched) {
                    yield return null;
                }
                jobShowActivityOe.ForceFetch(true);
                shouldPurchase = quLoginSaveDeviceId.ans.isSuccessful;
            }
        }
        if (shouldPurchase) {
            var jobShowActivityP = new ZGDfiJobShowActivity(TalmeTro.ZLocUtility.String(_activityViewMessage),true);
            jobShowActivityP.Begin();
            var quPurchaseMake = new ZJobPurchaseMake(_productId, _isConsumable, _productType);
            quPurchaseMake.Begin();
            while (!quPurchaseMake.isFetched) {
                yield return null;
            }
            // A successful purchase saves the profile. A failed one replaces the error key with
            // the purchase answer's descriptionId.
            if (quPurchaseMake.isSuccessful) {
                JalriNor.Skeleton.ZScriptSingleton<ZGDfiProfileManager>.sharedInstance.Save();
                isSuccess = true;
            } else {
                errorMessageId = quPurchaseMake.ans.descriptionId;
            }
            jobShowActivityP.ForceFetch(true);
        }
        // One error alert covers every failure on this path and uses whichever error key was set
        // last. The job waits for the alert to be dismissed before fetching.
        if (!isSuccess) {
            var jobShowAlert = new ZGDfiJobShowAlert(TalmeTro.ZLocUtility.String("alert_view_title_error"),
                TalmeTro.ZLocUtility.String(errorMessageId),
                -1,true,
                TalmeTro.ZLocUtility.String("alert_view_btn_ok"));
            jobShowAlert.Begin();
            while (!jobShowAlert.isFetched) {
                yield return null;
            }
        }
        Fetch(new JalriNor.ZAnsSimple(isSuccess));
    }
}
