/*
 * Builds the list of pending friend invites sent to the logged-in player, pairing each sender's id
 * with a display name. DoBegin chooses a coroutine from the login manager's guest flag and runs it
 * on the shared schedule manager. The non-guest path waits on three jobs in turn: ensure a
 * registered client, fetch invites addressed to this player, then request player info for every
 * sender. Each job runs only if the one before it succeeded. Every path ends with exactly one
 * Fetch.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JalriNor.DotNet;
using JalriNor.Skeleton;
using JalriNor.Global;

using TalmeTro;
using TalmeTro.PlayerIo;
using TalmeTro.Friends;

class ZGDfiMenuJobGetRequests: JalriNor.ZJob<ZGDfiMenuJobGetRequests.Ans> {
    #region 'Constants'
    #endregion


    #region 'Delegates'
    #endregion


    #region 'Types'
    /// <summary>
    /// Immutable pair of a sender's player id and display name, created once per entry of the
    /// player-info answer.
    /// </summary>
    public class DataRequest {
        // 'Variables'
        private readonly string _friendId;
        private readonly string _friendName;

        // 'Setup'
        public DataRequest(string friendId, string friendName) {
            _friendId=friendId;
            _friendName=friendName;
        }

        // 'Properties'
        public string friendId { get { return _friendId; } }
        public string friendName { get { return _friendName; } }
    }

    /// <summary>
    /// The list is never null: on failure it is the empty list created at the start, because
    /// entries are added only inside the fully successful branch.
    /// </summary>
    public new class Ans: JalriNor.ZAnsSimple {
        // 'Variables'
        private readonly List<DataRequest> _dataRequests;

        // 'Setup'
        public Ans(bool isSuccessful, List<DataRequest> dataRequests): base(isSuccessful) {
            _dataRequests=dataRequests;
        }

        public List<DataRequest> dataRequests { get { return _dataRequests; } }
    }
    #endregion


    #region 'Static'
    #endregion


    #region 'Variables'
    private ZGDfiJobShowActivity _jobShowActivity;
    #endregion


    #region 'Setup'
    public ZGDfiMenuJobGetRequests() {
    }
    #endregion


    #region 'ZJob Methods'
    protected override void DoBegin() {
        // Guests get an empty successful answer without any network calls; all other players go
        // through the server chain.
        if(ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.isGuest) {
            ZScriptEgoist<ZScheduleManager>.sharedInstance.StartCoroutine(CoDoBeginGuest());
        } else {
            ZScriptEgoist<ZScheduleManager>.sharedInstance.StartCoroutine(CoDoBeginNonGuest());
        }
    }
    #endregion


    #region 'Operations'
    private IEnumerator CoDoBeginGuest() {
        // Defers the answer by one frame instead of fetching synchronously inside DoBegin.
        yield return null; // Not use jobs!

        Fetch(new Ans(true, new List<DataRequest>()));
    }

    private IEnumerator CoDoBeginNonGuest() {
        bool isSuccess=false;
        List<DataRequest> requestsList=new List<DataRequest>();
        
        // The loading activity covers the whole server chain and is released before any error
        // alert appears.
        ZActivityUtility.RetainActivity(this, ZLocUtility.String("activity_view_message_loading"));

        // To read friend inofrmation.
        ZJobEnsureRegisteredClient jobEnsureClient=new ZJobEnsureRegisteredClient();
        yield return BeginAndWaitJob(jobEnsureClient);

        if(jobEnsureClient.isSuccessful) {
            // The forme type asks for invites addressed to the given player id, which is read from
            // the login manager at this moment.
            ZJobFriendInviteRequest jobFriendInviteRequest=new ZJobFriendInviteRequest(jobEnsureClient.ans.registeredClient, ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.playerId, ZJobFriendInviteRequest.Type.forme);
            yield return BeginAndWaitJob(jobFriendInviteRequest);
            if(jobFriendInviteRequest.isSuccessful) {
                // With zero invites the player-info request is skipped, and the empty list counts
                // as success.
                if(jobFriendInviteRequest.ans.players.Count>0) {
                    List<ZFriendInviteInfo> playersList=jobFriendInviteRequest.ans.players;

                    string[] playersIds=new string[playersList.Count];
                    // Collects each invite's sender id in invite order, so one sender with two
                    // invites appears twice in this array.
                    for(int iIt=0; iIt<playersList.Count; iIt++) { playersIds[iIt]=playersList[iIt].sender; }

                    ZJobPlayerInfoRequest jobPlayerInfo=new ZJobPlayerInfoRequest(jobEnsureClient.ans.registeredClient, playersIds);
                    yield return BeginAndWaitJob(jobPlayerInfo);
                    if(jobPlayerInfo.isSuccessful) {
                        Dictionary<string, ZPlayerInfo> info=jobPlayerInfo.ans.info;
                        // Entries come from the keys of the info dictionary, so the list holds one
                        // entry per distinct returned id, in dictionary order rather than invite
                        // order.
                        foreach(string kIt in info.Keys) {
                            ZPlayerInfo friendInfo=info[kIt];
                            ZGDfiMenuJobGetRequests.DataRequest dataRequest=new ZGDfiMenuJobGetRequests.DataRequest(kIt, friendInfo.name);
                            requestsList.Add(dataRequest);
                        }
                        // Set only after both server requests succeed, so a failure in any of the
                        // three jobs leaves it false.
                        isSuccess=true;
                    }
                } else {
                    isSuccess=true;
                }
            }
        }

        ZActivityUtility.ReleaseActivity(this);

        // To show alert.
        if(!isSuccess) {
            // The coroutine waits until the error alert is dismissed, so the caller receives the
            // failed answer only after the alert closes.
            ZGDfiJobShowAlert jobShowAlert=new ZGDfiJobShowAlert(ZLocUtility.String("alert_view_title_error"),
                                                                 ZLocUtility.String("alert_view_message_error_internet_connection"),
                                                                 -1, true, new ZGDfiLocalizedString[] { ZLocUtility.String("alert_view_btn_ok") });
            jobShowAlert.Begin();
            while(!jobShowAlert.isFetched) { yield return null; }
        }

        Fetch(new Ans(isSuccess, requestsList));
    }
    #endregion
}
