/*
 * Adds a range of numbered test accounts as friends of one numbered test account. DoBegin starts
 * the CoAddUser fiber on the shared schedule manager. The fiber connects as guest, then runs one
 * ZJobFriendAdd at a time and waits for each to be fetched before starting the next. DoForceFetch
 * ends that same fiber and answers UnknownError.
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
    class ZJobBotAddFriends : ZPlayerIoJobParallel<ZPlayerIoAns> {
        int _forUser;
        int _count;
        int _from;
        /// <summary>
        /// Account key format, where {0} takes the user number, so user 7 becomes
        /// "test_7_test.test".
        /// </summary>
        string _email = "test_{0}_test.test";

        public ZJobBotAddFriends(int forUser, int from, int count) {
            _from = from;
            _forUser = forUser;
            _count = count;
        }
        protected override void DoBegin() {
            ZScriptSingleton<JalriNor.Global.ZScheduleManager>.sharedInstance.BeginFiber(CoAddUser,null);

        }

        protected override void DoForceFetch(ZPlayerIoAnsCode ansCode, out ZPlayerIoAns outAns, ref ZIJob restoringQu) {
            ZScriptSingleton<JalriNor.Global.ZScheduleManager>.sharedInstance.TryEndFiber(CoAddUser);
            outAns = new ZPlayerIoAns(ZPlayerIoAnsCode.UnknownError, null);

        }

        IEnumerator CoAddUser (object param) {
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
            string forUserId = string.Format (_email, _forUser);
            for (int i = 0; i < _count; i++) { 
                // Friend numbers run from _from to _from + _count - 1. For example, from 100 with
                // count 3 adds users 100, 101 and 102 to _forUser.
                string friend = string.Format (_email, (i+_from).ToString());
                var jobAddFreind = new ZJobFriendAdd(client,forUserId,friend);
                jobAddFreind.Begin();
                while (!jobAddFreind.isFetched) {
                    yield return false;
                }
                // A failed add does not stop the loop, so the job ends with Ok whenever the guest
                // connection succeeded.
                if (!jobAddFreind.isSuccessful) {
                    if (jobAddFreind.ans.error != null) {}
                }
   
            } 

            if (ans == null) {
                ans = new ZPlayerIoAns(ZPlayerIoAnsCode.Ok,null);
            }

            Fetch(ans);
        }

    }
}
