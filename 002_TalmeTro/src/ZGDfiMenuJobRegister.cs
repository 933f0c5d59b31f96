/*
 * Lets the user create an account from a sign-up alert. On OK it signs in with the entered email
 * and password, records the login and profile name, then runs a synchronization whose result
 * becomes the job's answer. Cancelling the alert counts as success with nothing done, while a
 * failed alert, sign-in or synchronization gives failure. Each step is awaited by polling
 * isFetched every frame inside a coroutine on the schedule manager.
 */
using System;
using System.Collections;
using UnityEngine;
using TalmeTro;
using ZGFI.Utility;
using JalriNor;
using JalriNor.Global;
using JalriNor.Skeleton;
using JalriNor.View;


class ZGDfiMenuJobRegister
    : ZJob<ZAnsSimple>
{

    private const int _buttonIndexRegisterCancel = 0;
    private const int _buttonIndexRegisterOk = 1;



    public ZGDfiMenuJobRegister() {
    }


    protected override void DoBegin() {
        ZScriptEgoist<ZScheduleManager>.sharedInstance.StartCoroutine(CoDoBegin());
    }


    private IEnumerator CoDoBegin() {
        bool isSuccess = false;

        ZGDfiQuShowAlertLoginCreate quShowAlertLoginCreate = new ZGDfiQuShowAlertLoginCreate(true);
        quShowAlertLoginCreate.Begin();
        while (!quShowAlertLoginCreate.isFetched) {
            yield return null;
        }
        
        if (quShowAlertLoginCreate.isSuccessful) {
            
            if (quShowAlertLoginCreate.ans.btnIndex == _buttonIndexRegisterOk) {
                //user pressed OK
                
                string email = quShowAlertLoginCreate.ans.email;
                string password = quShowAlertLoginCreate.ans.password;
                
                ZActivityUtility.RetainActivity(this, ZLocUtility.String("activity_view_message_loading"));
                // The sign-in sends this app's unique id along with the credentials.
                ZJobLoginSignIn quLogin = new ZJobLoginSignIn(email, password, ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.appUniqueId);
                quLogin.Begin();
                while (!quLogin.isFetched) {
                    yield return null;
                }

                if (quLogin.isSuccessful) {
                    // The login state and profile name are set before synchronization, which
                    // uploads only for a logged-in account.
                    ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.LogIn(ZGDfiLoginManager.State.LoggedIn, email, password);
                    ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.name = ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.ParseLoginEmail(email);
                    ZGDfiMenuJobSynchronize jobSynchronize = new ZGDfiMenuJobSynchronize(true);
                    jobSynchronize.Begin();
                    while (!jobSynchronize.isFetched) {
                        yield return null;
                    }
                    isSuccess = jobSynchronize.isSuccessful;
                }

                // The loading indicator retained before sign-in is released whether sign-in and
                // synchronization succeeded or not.
                ZActivityUtility.ReleaseActivity(this);
            } else {
                // Cancel button: the user declined to register, and the job reports that as
                // success.
                isSuccess = true;
            }
        }

        Fetch(new ZAnsSimple(isSuccess));
    }

}
