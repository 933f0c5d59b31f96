/*
 * Logs the device user into the game's server account and returns the profile core to use locally.
 * It derives an account email from the device gamer name, the last stored credentials or a guest
 * name. It then prepares a profile, either the stored local one or a fresh template. If an
 * internet check passes, it tries sign-up and falls back to sign-in, and when an existing account
 * is active on another device the user chooses between the remote and the local profile. Whatever
 * happens on the network, the login manager is put into the logged-in state and the answer is
 * successful.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JalriNor.DotNet;
using JalriNor.Skeleton;
using JalriNor.Data;
using JalriNor.Global;

using TalmeTro.PlayerIo;
using TalmeTro;

class ZGDfiMenuJobLoginOuya: JalriNor.ZJob<ZGDfiMenuJobLoginOuya.Ans> {
    #region 'Constants'
    #endregion


    #region 'Delegates'
    #endregion


    #region 'Types'
    /// <summary>
    /// As built by this job, the success flag is always true and only the profile core varies.
    /// </summary>
    public new class Ans: JalriNor.ZAnsSimple {
        // 'Variables'
        private readonly ZSection _profileCore; // Maybe null.

        // 'Setup'
        public Ans(ZSection profileCore, bool code): base(code) {
            _profileCore=profileCore;
        }

        public ZSection profileCore { get { return _profileCore; } }
    }
    #endregion


    #region 'Static'
    #endregion


    #region 'Variables'
    /// <summary>
    /// Optional; when null, EnableWaitingCursor does nothing.
    /// </summary>
    private readonly ZGDfiActivityIndicatorView _activitiIndicator;
    #endregion


    #region 'Setup'
    public ZGDfiMenuJobLoginOuya(ZGDfiActivityIndicatorView activityIndicator) {
        _activitiIndicator=activityIndicator;
    }

    #endregion


    #region 'ZJob Methods'
    protected override void DoBegin() {
        JalriNor.Skeleton.ZScriptEgoist<JalriNor.Global.ZScheduleManager>.sharedInstance.StartCoroutine(CoDoBegin());
    }
    #endregion


    #region 'Operations'
    private IEnumerator CoDoBegin() {
        // The waiting cursor stays on for the whole job except while the device-conflict alert
        // waits for the user.
        EnableWaitingCursor(true);

        string email=null;
        const string emailGuest="Guest";
        const string password="<OUYA_ACCOUNT_PASSWORD>";
        string deviceUserName=ZScriptEgoist<ZGDfiOuyaManager>.sharedInstance.GamerUserName;

        ZSection profileResult=null;
        profileResult=ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.TryReadExistingProfileCore();

        string emailLastUsed, passwordLastUsed;
        ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.GetCredentials(out emailLastUsed, out passwordLastUsed);

        if(!string.IsNullOrEmpty(deviceUserName)) {
            // Defined from current device username.
            email=deviceUserName+"@ou.ya";
        }
        if(string.IsNullOrEmpty(email)) {
            // Defined earlier.
            email=emailLastUsed;
        }
        if(string.IsNullOrEmpty(email)) {
            // Need to create new name.
            email=emailGuest+"@ou.ya";
        }

        bool profileWasCreated=false;
        if(profileResult==null || (!email.Equals(emailLastUsed) && !email.Equals(emailGuest))) {
            profileResult=ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.LoadTemplateFile("default_profile_core");
            profileResult.SetupValue<string>(email.StringByRemovingSubstring("@ou.ya"), "name");
            profileWasCreated=true;
        }
        // A device gamer name overrides the name on both a stored and a freshly built profile.
        if(!string.IsNullOrEmpty(deviceUserName)) {
            profileResult.SetupValue<string>(deviceUserName, "name");
        }

        // The derived player id is used only by the device check below.
        string playerId=ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.EmailToPlayerId(email);

        JalriNor.ZJobCheckInternet jobCheckInternet=new JalriNor.ZJobCheckInternet();
        jobCheckInternet.Begin();
        while(!jobCheckInternet.isFetched) { yield return null; }
        // Without internet every server step is skipped and the profile prepared above is
        // returned.
        if(!jobCheckInternet.ans.isSuccessful) {
        } else {
            // Stays true unless the user picks the remote profile in the device-conflict alert.
            bool useCurrentProfile=true;

            //  'Sign up'.
            ZJobLoginSignUp registerUserJob=new ZJobLoginSignUp(email,
                                                                password,
                                                                profileResult,
                                                                ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.appUniqueId);
            registerUserJob.Begin();
            while(!registerUserJob.isFetched) { yield return null; }

            // 'Sign in'.
            if(!registerUserJob.isSuccessful) {
                // A failed sign-up falls through to sign-in with the same credentials. The device
                // check runs only for a stored profile, since a freshly built one has no local
                // data to keep.
                if(!profileWasCreated) {
                    ZJobLoginCheckDevice jobCheckDevice=new ZJobLoginCheckDevice(playerId, ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.appUniqueId);
                    jobCheckDevice.Begin();
                    while(!jobCheckDevice.isFetched) { yield return null; }
                    if(jobCheckDevice.ans.status==ZJobLoginCheckDevice.Status.LoggedInOnOtherDevice) {
                        EnableWaitingCursor(false);

                        ZGDfiJobShowAlert jobShowAlert=new ZGDfiJobShowAlert(ZLocUtility.String("alert_view_title_other_device_logged_in"),
                                                                             ZLocUtility.String("alert_view_message_profile_local_remote"), -1,
                                                                             false, new ZGDfiLocalizedString[] { ZLocUtility.String("menu_btn_use_remote"), ZLocUtility.String("menu_btn_keep_local") });
                        jobShowAlert.Begin();
                        while(!jobShowAlert.isFetched) { yield return null; }
                        // Index 0 is "use remote" in the button array above; any other index keeps
                        // the local profile.
                        if(jobShowAlert.ans.btnIndex==0)
                            useCurrentProfile=false;
                        else
                            useCurrentProfile=true;

                        EnableWaitingCursor(true);
                    }
                }
                ZJobLoginSignIn jobSignIn=new ZJobLoginSignIn(email, password, ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.appUniqueId);
                jobSignIn.Begin();
                while(!jobSignIn.isFetched) { yield return null; }
                if(jobSignIn.isSuccessful) {
                    // After a successful sign-in, a freshly built profile is replaced by the
                    // server's profile core whenever one came back. A stored profile is replaced
                    // only if the user chose remote. A failed sign-in keeps the local profile.
                    if(profileWasCreated) {
                        if(jobSignIn.ans.profileCore!=null) {
                            profileResult=jobSignIn.ans.profileCore;
                        }
                    } else {
                        if(jobSignIn.ans.profileCore!=null && useCurrentProfile==false) {
                            profileResult=jobSignIn.ans.profileCore;
                        }
                    }
                }
            }
        }

        // Runs on every path, including offline and after a failed sign-in.
        ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.LogIn(ZGDfiLoginManager.State.LoggedIn, email, password);

        EnableWaitingCursor(false);
        Fetch(new Ans(profileResult, true));
    }

    private void EnableWaitingCursor(bool enable) {
        if(_activitiIndicator!=null)
            _activitiIndicator.Show(enable);
    }
    #endregion
}
