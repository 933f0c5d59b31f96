/*
 * Runs a store purchase of one product behind a busy indicator. It stops early when there is no
 * connection, or when the account is logged in on another device and the user chooses to log out.
 * DoBegin saves the profile, announces the selection and starts CoPurchase, which runs the checks
 * and then the store job in order. Each step runs only while no answer has been set, so the first
 * failure decides the answer and skips the later steps. CoPurchase ends by releasing the indicator
 * and fetching, and DoFetch turns the answer into completion or failure events.
 */
using System;
using System.Collections;
using UnityEngine;
using TalmeTro;
using TalmeTro.Purchase;
using JalriNor;
using JalriNor.Skeleton;


class ZGDfiMenuJobPurchase
    : ZJob<ZGDfiMenuJobPurchase.Ans> {


    /// <summary>
    /// Answer of the purchase job; failReason is null on success and otherwise holds either a fixed
    /// short text or the localized store error text.
    /// </summary>
    public class Ans 
        : ZAnsSimple {

        public string failReason;

        public Ans(bool isSuccessful, string failReason) 
            : base(isSuccessful) {

            this.failReason = failReason;
        }
    }

    /// <summary>
    /// Button order of the other-device alert built in CoPurchase: logout is passed first, purchase
    /// second.
    /// </summary>
    private const int _btnIndexLogout = 0;
    private const int _btnIndexPurchase = 1;


    private readonly bool             _isConsumable;
    private readonly string           _productId;
    private readonly string           _activityMessageId;
    /// <summary>
    /// Grants the purchased content; it runs after a successful or already-made purchase and is
    /// always followed by a profile save.
    /// </summary>
    private readonly Action           _funcReward;
    private readonly string           _sourceId;



    public ZGDfiMenuJobPurchase(
        string productId, 
        string activityMessageId, 
        bool isConsumable, 
        Action funcReward,
        string sourceId) {

        _productId           = productId;
        _activityMessageId   = activityMessageId;
        _isConsumable        = isConsumable;
        _funcReward          = funcReward;
        _sourceId            = sourceId;
    }


    protected override void DoBegin() {
        ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();
        ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventPurchaseSelected.Invoke(_productId, _sourceId);
        StartCoroutine(CoPurchase());
    }


    /// <summary>
    /// The first successful purchase on a profile sets hasPuschase, saves and raises the
    /// first-purchase event before the general completion event, so a profile raises first-complete
    /// only once; a failure forwards failReason to the failure event.
    /// </summary>
    protected override void DoFetch(Ans ans) {
        if (ans.isSuccessful) {
            if (!ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.hasPuschase) {
                ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.hasPuschase = true;
                ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();
                ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventPurchaseFirstComplete.Invoke(_productId, _sourceId);
            }
            ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventPurchaseComplete.Invoke(_productId, _sourceId);
        }
        else {
            ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventPurchaseFailed.Invoke(_productId, _sourceId, ans.failReason);
        }
    }


    private IEnumerator CoPurchase() {
        Ans ans = null;

        // The indicator is retained with this job as its key and released at the end whatever the
        // outcome; the one-second wait comes before any check.
        ZActivityUtility.RetainActivity(this, ZLocUtility.String(_activityMessageId));
        yield return new WaitForSeconds(1);

        #region checks
        ZJobCheckInternet jobCheckInternet = new ZJobCheckInternet();
        yield return BeginAndWaitJob(jobCheckInternet);
        if (!jobCheckInternet.isSuccessful) {
            yield return StartCoroutine(CoShowError(ZLocUtility.String("alert_view_message_check_connection")));
            ans = new Ans(false, "No Internet");
        }

        // Guests skip the device check entirely, so only logged-in accounts can reach the
        // other-device alert.
        if (null == ans && !ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.isGuest) {
            ZGDfiMenuJobCheckDevice jobCheckDevice = new ZGDfiMenuJobCheckDevice();
            yield return BeginAndWaitJob(jobCheckDevice);

            if (jobCheckDevice.ans.status == ZJobLoginCheckDevice.Status.LoggedInOnOtherDevice) {
                ZGDfiJobShowAlert jobAlertOverwriteProfile = new ZGDfiJobShowAlert(
                    ZLocUtility.String("alert_view_title_other_device_logged_in"), 
                    ZLocUtility.String("alert_view_message_purchase_proceed"), 
                    -1, 
                    true, 
                    ZLocUtility.String("menu_btn_logout"),
                    ZLocUtility.String("menu_btn_purchase")
                );
                // The busy indicator is stashed while the alert waits for the user and restored
                // afterwards, here and in CoShowError.
                ZActivityUtility.StashActivity();
                yield return BeginAndWaitJob(jobAlertOverwriteProfile);
                ZActivityUtility.UnstashActivity();

                // Logout abandons the purchase: the profile is destroyed and the login screen job
                // is started, without being awaited, before the failure answer is set.
                if (jobAlertOverwriteProfile.ans.btnIndex == _btnIndexLogout) {
                    ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.LogOut();
                    ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.DestroyProfile();
                    ZIJob jobGoToLogin = ZScriptEgoist<ZGDfiSceneManager>.sharedInstance.RequestMenuLoginScreen();
                    jobGoToLogin.Begin();
                    ans = new Ans(false, "Check device: logout");
                }
                else {
                    // Choosing purchase claims the account for this device by saving this app's
                    // unique id; if that save fails, an error is shown and the store purchase
                    // never starts.
                    ZJobLoginSaveDeviceId jobOverwriteDeviceId = new ZJobLoginSaveDeviceId(ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.appUniqueId);
                    yield return BeginAndWaitJob(jobOverwriteDeviceId);
                    if (!jobOverwriteDeviceId.ans.isSuccessful) {
                        yield return StartCoroutine(CoShowError(ZLocUtility.String("alert_view_message_purchase_error")));
                        ans = new Ans(false, "Check device: overwrite failed");
                    }
                }
            }
        }
        #endregion

        if (null == ans) {
            ZPurchaseJobBuyProduct jobPurchaseCore = new ZPurchaseJobBuyProduct(_productId, _isConsumable);
            yield return BeginAndWaitJob(jobPurchaseCore);
            if (jobPurchaseCore.isSuccessful) {
                _funcReward();
                ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();
                ans = new Ans(true, null);
            }
            else {
                // A store reply saying the product was already bought is treated as success, so
                // the reward is granted again and the answer is successful.
                if (jobPurchaseCore.ans.descriptionId.Equals("alert_view_message_purchase_alredy_made")) {
                    _funcReward();
                    ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();
                    ans = new Ans(true, null);
                }
                else {
                    // Any other store error is shown as a localized alert, and its localized text,
                    // not the id, becomes the failure reason.
                    ZGDfiLocalizedString errorMessage = ZLocUtility.String(jobPurchaseCore.ans.descriptionId);
                    yield return StartCoroutine(CoShowError(errorMessage));
                    ans = new Ans(false, errorMessage.text);
                }
            }
        }

        ZActivityUtility.ReleaseActivity(this);
        Fetch(ans);
    }


    /// <summary>
    /// Shows a one-button error alert and returns only after the alert job finishes.
    /// </summary>
    private IEnumerator CoShowError(ZGDfiLocalizedString message) {
        ZGDfiJobShowAlert jobAlertError = new ZGDfiJobShowAlert(
            ZLocUtility.String("alert_view_title_error"), 
            message, 
            -1, 
            true, 
            ZLocUtility.String("alert_view_btn_ok")
        );
        ZActivityUtility.StashActivity();
        yield return BeginAndWaitJob(jobAlertError);
        ZActivityUtility.UnstashActivity();
    }


    private IEnumerator CoShowWarning(ZGDfiLocalizedString message) {
        ZGDfiJobShowAlert jobAlertWarning = new ZGDfiJobShowAlert(
            ZLocUtility.String("alert_view_title_warning"), 
            message, 
            -1, 
            true, 
            ZLocUtility.String("alert_view_btn_ok")
        );
        ZActivityUtility.StashActivity();
        yield return BeginAndWaitJob(jobAlertWarning);
        ZActivityUtility.UnstashActivity();
    }

}
