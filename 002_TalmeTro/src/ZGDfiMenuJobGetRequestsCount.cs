/*
 * Counts the pending friend invites addressed to a given player without loading any sender
 * details. The guest flag and player id come from the constructor rather than from the login
 * manager. The invite-request job is kept in a field so that a forced fetch can cancel it while it
 * runs. A forced answer is always a failure with a count of zero.
 */
using UnityEngine;
using System.Collections;
using JalriNor.DotNet;
using JalriNor.Skeleton;
using JalriNor.Global;

using TalmeTro;
using TalmeTro.Friends;
using TalmeTro.PlayerIo;

class ZGDfiMenuJobGetRequestsCount: JalriNor.ZJobSimple<ZGDfiMenuJobGetRequestsCount.Ans> {
    #region 'Constants'
    #endregion


    #region 'Delegates'
    #endregion


    #region 'Types'
    public new class Ans: JalriNor.ZAnsSimple {
        // 'Variables'
        private readonly int _requestCount;

        // 'Setup'
        public Ans(bool isSuccessful, int requestCount): base(isSuccessful) {
            _requestCount=requestCount;
        }

        public int requestCount { get { return _requestCount; } }
    }
    #endregion


    #region 'Static'
    #endregion


    #region 'Variables'
    /// <summary>
    /// Assigned only on the non-guest path once a registered client exists; it stays null for
    /// guests or when the client step fails, which DoForceFetch checks.
    /// </summary>
    private ZJobFriendInviteRequest _jobFriendInviteRequest;
    private readonly bool _isGuest;
    private readonly string _playerId;
    #endregion


    #region 'Setup'
    public ZGDfiMenuJobGetRequestsCount(bool isGuest, string playerId) {
        _isGuest=isGuest;
        _playerId=playerId;
    }
    #endregion


    #region 'ZJob Methods'
    protected override void DoBegin() {
        if(_isGuest) {
            StartCoroutine(CoDoBeginGuest());
        } else {
            StartCoroutine(CoDoBeginNonGuest());
        }
    }

    /// <summary>
    /// Passes the cancellation on to the running invite request with the Cancelled code; the
    /// ensure-client job is not touched here.
    /// </summary>
    protected override void DoForceFetch(Ans ans, ref JalriNor.ZIJob restoringJob) {
        if(_jobFriendInviteRequest!=null && _jobFriendInviteRequest.isBegun) {
            _jobFriendInviteRequest.ForceFetch(ZPlayerIoAnsCode.Cancelled);
        }
    }

    /// <summary>
    /// ansCode is ignored: a forced answer is always unsuccessful with zero requests.
    /// </summary>
    protected override Ans CreateForceFetchAns(bool ansCode) {
        return new Ans(false, 0);
    }
    #endregion


    #region 'Operations'
    /// <summary>
    /// Guests have no invites, so after one frame the answer is success with a count of zero.
    /// </summary>
    private IEnumerator CoDoBeginGuest() {
        yield return null; // Not use jobs!

        Fetch(new Ans(true, 0));
    }

    private IEnumerator CoDoBeginNonGuest() {
        bool isSuccess=false;
        int result=0;

        ZJobEnsureRegisteredClient jobEnsureClient=new ZJobEnsureRegisteredClient();
        yield return BeginAndWaitJob(jobEnsureClient);

        if(jobEnsureClient.ans.isSuccessful) {
            _jobFriendInviteRequest=new ZJobFriendInviteRequest(jobEnsureClient.ans.registeredClient, _playerId, ZJobFriendInviteRequest.Type.forme);
            yield return BeginAndWaitJob(_jobFriendInviteRequest);
            if(_jobFriendInviteRequest.isSuccessful) {
                // The count is the number of invite entries returned, so three invites give 3; on
                // any failure it stays 0 with isSuccess false.
                result=_jobFriendInviteRequest.ans.players.Count;
                isSuccess=true;
            }
        }

        Fetch(new Ans(isSuccess, result));
    }
    #endregion
}
