/*
 * Deletes data for a range of numbered test accounts in two passes inside one fiber. It first
 * connects as guest and deletes all PlayerInfo keys for the range in one request; the job fails if
 * that request fails. It then logs in as each test account in turn and deletes that account's
 * PlayerObjects key with the account's own client. Login or delete failures in this second pass
 * are skipped, and the job still ends with Ok. DoForceFetch ends the fiber and answers
 * UnknownError.
 */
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
    class ZJobBotRemoveUser : ZPlayerIoJobParallel<ZPlayerIoAns> {
        int _startCount;
        int _count;
        /// <summary>
        /// PlayerInfo key format, so user 12 gives "test_12_test.test".
        /// </summary>
        string _email = "test_{0}_test.test";
        string _password = "test";

        public ZJobBotRemoveUser(int countStart, int count) {
            _startCount = countStart;
            _count = count;
        }
        protected override void DoBegin() {
            ZScriptSingleton<JalriNor.Global.ZScheduleManager>.sharedInstance.BeginFiber(CoRemoveUsers,null);

        }

        protected override void DoForceFetch(ZPlayerIoAnsCode ansCode, out ZPlayerIoAns outAns, ref ZIJob restoringJob) {
            ZScriptSingleton<JalriNor.Global.ZScheduleManager>.sharedInstance.TryEndFiber(CoRemoveUsers);
            outAns = new ZPlayerIoAns(ZPlayerIoAnsCode.UnknownError, null);

        }

        IEnumerator CoRemoveUsers (object param) {
            ZPlayerIoAns ans = null;
            var connectAsGuest = new ZPlayerIoJobGuestConnect(ZConst.playerIoGuestConnectionSecret);
            connectAsGuest.Begin();
            while (!connectAsGuest.isFetched) {
                yield return null;
            }
            if (!connectAsGuest.ans.isSuccessful) {
                Fetch(new ZPlayerIoAns(connectAsGuest.ans.code,connectAsGuest.ans.error));
                yield break;
            }
            var client = connectAsGuest.ans.client;
            // One key per user, numbered from _startCount. With start 10 and count 3 the keys are
            // for users 10, 11 and 12.
            var keys = new string[_count];
            for (int i = 0; i < _count; i++) {
                keys[i] = string.Format(_email,(i+_startCount).ToString());
            }
            var jobDelete = new ZPlayerIoJobDbDeleteKeys(client,"PlayerInfo",keys);
            jobDelete.Begin();
            while (!jobDelete.isFetched) {
                yield return null;
            }
            if (!jobDelete.isSuccessful) {
                Fetch(new ZPlayerIoAns(jobDelete.ans.code,jobDelete.ans.error));
                yield break;
            }
            string emailDeleteKey = "simpletest_{0}";
            string emailLoginKey = "test_{0}@test.test";
            var keysDelete = new string[_count];
            var logins = new string[_count];

            for (int i = 0; i < _count; i++) {
                keysDelete[i] = string.Format(emailDeleteKey,(i+_startCount).ToString());
                logins[i] = string.Format(emailLoginKey,(i+_startCount).ToString());
            }


            for (int i = 0; i < _count; i++) { 
                // Each login uses the app id from the Player.IO manager's config and the shared
                // test password. An account that cannot log in is skipped with continue.
                var jobConnect = new ZPlayerIoJobConnect(ZScriptSingleton<ZGDfiPlayerIoManager>.sharedInstance.config.appId,logins[i],_password);
                jobConnect.Begin();
                while (!jobConnect.isFetched) {
                    yield return null;
                }
                if (!jobConnect.isSuccessful) {
                    continue;
                }
                jobDelete = new ZPlayerIoJobDbDeleteKeys(jobConnect.ans.client,"PlayerObjects",keysDelete[i]);
                jobDelete.Begin();
                while (!jobDelete.isFetched) {
                    yield return null;
                }
                if (!jobDelete.isSuccessful) {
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
