/*
 * Counts a player's friends as a job. Guests get success with zero after one frame. Other players
 * first get a registered client, then request the full friend list for the given player id, and
 * the answer is that list's size. A forced fetch cancels the friend request if it has begun and
 * answers failure with zero.
 */
using System.Collections;
using JalriNor.Global;
using TalmeTro;
using TalmeTro.Friends;
using JalriNor;

/// <summary>
/// Script class for getting the friend count information
/// </summary>
internal class ZGDfiMenuJobGetFriendCount : JalriNor.ZJobSimple<ZGDfiMenuJobGetFriendCount.Ans>
{
    #region Interface class Ans
    public class Ans : ZAnsSimple
    {
        #region Properties
        public int friendCount
        {
            get { return _friendCount; }
        }
        #endregion

        #region Construction, destruction
        public Ans(bool isSuccessful, int friendCount) : base(isSuccessful)
        {
            _friendCount = friendCount;
        }
        #endregion

        #region Members variables
        private readonly int _friendCount;
        #endregion
    }
    #endregion

    #region Constructor, destructor
    public ZGDfiMenuJobGetFriendCount(bool isGuest, string playerId)
    {
        _isGuest = isGuest;
        _playerId = playerId;
    }
    #endregion

    #region Methods
    /// <summary>
    /// The guest flag is fixed at construction, so the branch chosen here does not follow any later
    /// login change.
    /// </summary>
    protected override void DoBegin()
    {
        if (_isGuest)
        {
            StartCoroutine(CoDoBeginGuest());
        }
        else
        {
            StartCoroutine(CoDoBeginNonGuest());
        }
    }

    /// <summary>
    /// Only the friend request is cancelled, and the client job that runs before it is left alone.
    /// Until the request is created the field is null, so nothing is cancelled.
    /// </summary>
    protected override void DoForceFetch(ZGDfiMenuJobGetFriendCount.Ans ans, ref ZIJob restoringJob)
    {
        if(_jobFriendRequestAll != null && _jobFriendRequestAll.isBegun)
        {
            _jobFriendRequestAll.ForceFetch(TalmeTro.PlayerIo.ZPlayerIoAnsCode.Cancelled);
        }
    }

    /// <summary>
    /// Whatever code is passed in, the forced answer is unsuccessful with a count of zero.
    /// </summary>
    protected override ZGDfiMenuJobGetFriendCount.Ans CreateForceFetchAns(bool ansCode)
    {
        return new ZGDfiMenuJobGetFriendCount.Ans(false, 0);;
    }

    IEnumerator CoDoBeginGuest()
    {
        // Waiting one frame keeps Fetch out of DoBegin itself, so the guest path has the same
        // asynchronous timing as the non-guest path.
        yield return null;
        Fetch(new Ans(true, 0));
    }

    IEnumerator CoDoBeginNonGuest()
    {
        bool isSuccess = false;
        int result = 0;

        ZJobEnsureRegisteredClient jobEnsureClient = new ZJobEnsureRegisteredClient();
        yield return BeginAndWaitJob(jobEnsureClient);

        // The request is kept in a field rather than a local so that DoForceFetch can reach it and
        // cancel it while it runs.
        _jobFriendRequestAll = new ZJobFriendRequestAll(jobEnsureClient.ans.registeredClient, _playerId);
        yield return BeginAndWaitJob(_jobFriendRequestAll);

        if (_jobFriendRequestAll.isSuccessful)
        {
            // The count is the number of entries in the friend list. For example, three friend ids
            // give a friendCount of 3.
            result = _jobFriendRequestAll.ans.friends.Count;
            isSuccess = true;
        }
        
        Fetch(new Ans(isSuccess, result));
    }
    #endregion

    #region Members variables
    private ZJobFriendRequestAll _jobFriendRequestAll;

    private readonly bool _isGuest;
    private string _playerId;
    #endregion
}
