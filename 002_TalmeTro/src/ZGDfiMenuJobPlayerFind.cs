/*
 * Looks up a player by email and reports their id, display name and whether they are already in
 * the current player's friend list. The coroutine waits on jobs in turn: ensure a registered
 * client, find the id for the email, request that player's info, then request all friends of the
 * logged-in player. Success with a null player means the email matched no one. A failure in the
 * client, info or friend-list step gives failure after a connection alert.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JalriNor.DotNet;
using JalriNor.Skeleton;
using JalriNor.Global;

using TalmeTro;
using TalmeTro.PlayerIo;
using TalmeTro.Friends;

class ZGDfiMenuJobPlayerFind: JalriNor.ZJob<ZGDfiMenuJobPlayerFind.Ans> {
    #region 'Constants'
    #endregion


    #region 'Delegates'
    #endregion


    #region 'Types'
    /// <summary>
    /// Immutable result row; isFriend reflects the friend list at lookup time only.
    /// </summary>
    public class DataPlayer {
        // 'Variables'
        private readonly string _playerId;
        private readonly string _playerName;
        private readonly bool _isFriend;

        // 'Setup'
        public DataPlayer(string playerId, string playerName, bool isFriend) {
            _playerId=playerId;
            _playerName=playerName;
            _isFriend=isFriend;
        }

        // 'Properties'
        public string playerId { get { return _playerId; } }
        public string playerName { get { return _playerName; } }
        public bool isFriend { get { return _isFriend; } }
    }

    public new class Ans: JalriNor.ZAnsSimple {
        // 'Variables'
        private readonly ZGDfiMenuJobPlayerFind.DataPlayer _dataPlayer;

        // 'Setup'
        public Ans(bool isSuccessful, ZGDfiMenuJobPlayerFind.DataPlayer dataPlayer): base (isSuccessful) {
            _dataPlayer=dataPlayer;
        }

        public ZGDfiMenuJobPlayerFind.DataPlayer dataPlayer { get { return _dataPlayer; } }
    }
    #endregion


    #region 'Static'
    #endregion


    #region 'Variables'
    /// <summary>
    /// Overwritten by the constructor with the search term passed to the find job.
    /// </summary>
    private readonly string _email = string.Empty;
    #endregion


    #region 'Setup'
    public ZGDfiMenuJobPlayerFind(string email) {
        _email=email;
    }
    #endregion


    #region 'ZJob Methods'
    protected override void DoBegin() {
        JalriNor.Skeleton.ZScriptEgoist<JalriNor.Global.ZScheduleManager>.sharedInstance.StartCoroutine(CoDoBegin());
    }
    #endregion


    #region 'Operations'
    private IEnumerator CoDoBegin() {

        bool isSuccess=false;
        ZGDfiMenuJobPlayerFind.DataPlayer dataPlayer=null;

        ZJobEnsureRegisteredClient jobEnsureClient=new ZJobEnsureRegisteredClient();
        yield return BeginAndWaitJob(jobEnsureClient);

        if(jobEnsureClient.isSuccessful) {
            ZJobFriendFind jobFriendFind=new ZJobFriendFind(jobEnsureClient.ans.registeredClient, _email);
            yield return BeginAndWaitJob(jobFriendFind);

            if(jobFriendFind.isSuccessful) {
                string friendId=jobFriendFind.ans.friendId;

                // A null or empty id means the email matched no player.
                if(!string.IsNullOrEmpty(jobFriendFind.ans.friendId)) {
                    ZJobPlayerInfoRequest jobPlayerInfo=new ZJobPlayerInfoRequest(jobEnsureClient.ans.registeredClient, jobFriendFind.ans.friendId);
                    yield return BeginAndWaitJob(jobPlayerInfo);

                    if(jobPlayerInfo.isSuccessful) {
                        bool isAlreadyFriend=false;

                        ZJobFriendRequestAll jobFriendRequestIds=new ZJobFriendRequestAll(jobEnsureClient.ans.registeredClient, ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.playerId);
                        yield return BeginAndWaitJob(jobFriendRequestIds);
                        if(jobFriendRequestIds.isSuccessful) {
                            // isAlreadyFriend is true only when the logged-in player's friend list
                            // contains the found id; an empty list skips the search.
                            if(jobFriendRequestIds.ans.friends.Count>0 && jobFriendRequestIds.ans.friends.Contains(friendId)) {
                                isAlreadyFriend=true;
                            }

                            Dictionary<string, ZPlayerInfo> playerInfo=jobPlayerInfo.ans.info;

                            // The info request asked for a single id, so the first key of the
                            // answer is taken as the found player, and that key, not friendId,
                            // becomes the player id.
                            string[] playerInfoKeys=playerInfo.Keys.ToArray();
                            string key=playerInfoKeys[0];
                            ZPlayerInfo friendInfo=playerInfo[key];

                            dataPlayer=new ZGDfiMenuJobPlayerFind.DataPlayer(key, friendInfo.name, isAlreadyFriend);

                            isSuccess=true;
                        }
                    }
                } else {
                    // No match gives success with a null dataPlayer, so callers must check it for
                    // null before using it.
                    isSuccess=true;
                }
            } else {
                isSuccess=true;
            }
        }

        // To show alert.
        if(!isSuccess) {
            // The alert is awaited before answering, so the caller sees the failure only after it
            // is dismissed.
            ZGDfiJobShowAlert jobShowAlert=new ZGDfiJobShowAlert(ZLocUtility.String("Warning"),
                                                                 ZLocUtility.String("alert_view_message_check_connection"), -1, true, new ZGDfiLocalizedString[] {ZLocUtility.String("alert_view_btn_ok")});
            yield return BeginAndWaitJob(jobShowAlert);
        }

        Fetch(new Ans(isSuccess, dataPlayer));
    }
    #endregion
}
