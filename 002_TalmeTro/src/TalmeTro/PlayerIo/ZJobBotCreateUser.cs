/*
 * Signs up a run of numbered test accounts inside a fiber started by DoBegin, one sign-up job at a
 * time. Each account gets a profile built from the default template with a random level and
 * rating. The first failed sign-up stops the run and its code and error become the answer;
 * otherwise the answer is Ok. DoForceFetch ends the fiber and answers UnknownError.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MELDENEX;
using TalmeTro;
using TalmeTro.Friends;
using PlayerIOClient;
using TalmeTro.Purchase;
using JalriNor;
using JalriNor.Data;
using JalriNor.Skeleton;
using UnityEngine;


namespace TalmeTro.PlayerIo {
    class ZJobBotCreateUser : ZPlayerIoJobParallel<ZPlayerIoAns> {
        int _startCount;
        int _count;
        string _email = "test_{0}@test.test";
        string _password = "test";

        public ZJobBotCreateUser(int countStart, int count) {
            _startCount = countStart;
            _count = count;
        }

        protected override void DoBegin() {
            ZScriptSingleton<JalriNor.Global.ZScheduleManager>.sharedInstance.BeginFiber(CoCreateUser,null);

        }

        protected override void DoForceFetch(ZPlayerIoAnsCode ansCode, out ZPlayerIoAns outAns, ref ZIJob restoringJob) {
            ZScriptSingleton<JalriNor.Global.ZScheduleManager>.sharedInstance.TryEndFiber(CoCreateUser);
            outAns = new ZPlayerIoAns(ZPlayerIoAnsCode.UnknownError, null);

        }

        IEnumerator CoCreateUser (object param) {
            ZPlayerIoAns ans = null;
            for (int i = 0; i < _count; i++) { 


                var profile = ZScriptSingleton<ZGDfiProfileManager>.sharedInstance.LoadTemplateFile("default_profile_core");
                // Random.Range with int arguments excludes the upper bound, so level falls in
                // 1..99 and rating in -1000..999.
                var playerLevel = UnityEngine.Random.Range(1,100);
                var playerRating = UnityEngine.Random.Range(-1000,1000);
                profile.SetupValue(playerLevel, "level");
                profile.SetupValue(playerRating, "rating");
                var userNumber = i + _startCount;
                var email = string.Format(_email,userNumber);
                // The display name comes from the login manager parsing the email, so it follows
                // the user number.
                profile.SetupValue(ZScriptSingleton<ZGDfiLoginManager>.sharedInstance.ParseLoginEmail(email), "name");



                // The device id of the machine running the job is attached to every account
                // created in this run.
                var createLoginJob = new ZJobLoginSignUp(email,_password,profile,SystemInfo.deviceUniqueIdentifier);
                createLoginJob.Begin();
                while (!createLoginJob.isFetched) {
                    yield return null;
                }
                if (!createLoginJob.isSuccessful) {
                    ans = new ZPlayerIoAns(createLoginJob.ans.code,createLoginJob.ans.error);
                    break;
                }
            } 

            if (ans == null) {
                ans = new ZPlayerIoAns(ZPlayerIoAnsCode.Ok,null);
            }
            if (ans.error != null) {
            };
            Fetch(ans);
        }
    }
}
