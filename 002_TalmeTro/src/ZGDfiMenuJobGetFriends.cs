/*
 * Builds the current player's friend list for a menu. Guests get an empty success after one frame.
 * Other players go through a chain of server jobs, each run only if the previous one succeeded:
 * get a registered client, fetch the friend ids, fetch their player info, then fetch their online
 * statuses. Names from the info and processed statuses are joined by player id into DataFriend
 * entries. Any failure shows an internet-connection alert and answers unsuccessful with an empty
 * list, because the list is filled only on the fully successful path.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JalriNor.Global;
using JalriNor.Skeleton;
using TalmeTro;
using TalmeTro.PlayerIo;
using TalmeTro.Friends;

/// <summary>
/// Script class for getting the friends information
/// </summary>
internal class ZGDfiMenuJobGetFriends : JalriNor.ZJob<ZGDfiMenuJobGetFriends.Ans>
{
    #region Interface class DataFriend
    /// <summary>
    /// Immutable snapshot of one friend. The default constructor gives an empty id and name with
    /// Offline status.
    /// </summary>
    public class DataFriend
    {
        public DataFriend()
            : this(string.Empty, string.Empty, ZPlayerStatus.Offline)
        {
        }

        public DataFriend(string friendId, string friendName, ZPlayerStatus status)
        {
            _friendId = friendId;
            _friendName = friendName;
            _status = status;
        }

        public string friendId
        {
            get { return _friendId; }
        }

        public string friendName
        {
            get { return _friendName; }
        }

        public ZPlayerStatus status
        {
            get { return _status; }
        }

        /// <summary>
        /// Formats all three fields, read through their properties, into a single line.
        /// </summary>
        public override string ToString()
        {
            return string.Format("friend id:{0} name: {1} status: {2}", friendId, friendName, status);
        }

        private readonly string _friendId;
        private readonly string _friendName;
        private readonly ZPlayerStatus _status;
    }
    #endregion

    #region Interface class Ans
    /// <summary>
    /// The list is stored as given, so the caller receives the same list object that the coroutine
    /// filled.
    /// </summary>
    public class Ans : JalriNor.ZAnsSimple
    {
        public List<DataFriend> dataFriends
        {
            get { return _dataFriends; }
        }

        public Ans(bool isSuccessful, List<DataFriend> dataFriends) : base(isSuccessful)
        {
            _dataFriends = dataFriends;
        }

        private readonly List<DataFriend> _dataFriends;
    }
    #endregion

    #region Constructor, destructor

    public ZGDfiMenuJobGetFriends()
    {
	   
	}

    #endregion

    #region Methods
    protected override void DoBegin()
    {
        // Guest status is read from the login manager at the moment the job begins, not fixed at
        // construction.
        if(ZGDfiLoginManager.sharedInstance.isGuest)
        {
            ZScheduleManager.sharedInstance.StartCoroutine(CoDoBeginGuest());    
        }
        else
        {
            ZScheduleManager.sharedInstance.StartCoroutine(CoDoBeginNonGuest());    
        }
	}

    IEnumerator CoDoBeginGuest()
    {
        // A one-frame wait keeps the guest answer asynchronous, so Fetch is never called from
        // inside DoBegin.
        yield return null;
        Fetch(new Ans(true, new List<DataFriend>()));
    }

    IEnumerator CoDoBeginNonGuest()
    {
        bool isSuccess = false;
        List<DataFriend> friendsList = new List<DataFriend>();

        // The activity view is keyed on this job so the matching ReleaseActivity below can drop
        // it. Every path through the chain reaches that release before any alert is shown.
        ZActivityUtility.RetainActivity(this, ZLocUtility.String("activity_view_message_loading"));

        ZJobEnsureRegisteredClient jobEnsureClient = new ZJobEnsureRegisteredClient();
        yield return BeginAndWaitJob(jobEnsureClient);
        if (jobEnsureClient.ans.isSuccessful)
        {
            ZJobFriendRequestAll jobFriendRequestIds = new ZJobFriendRequestAll(jobEnsureClient.ans.registeredClient, ZGDfiLoginManager.sharedInstance.playerId);
            yield return BeginAndWaitJob(jobFriendRequestIds);
            if (jobFriendRequestIds.isSuccessful)
            {
                // Having no friends is a success with an empty list, and the info and status
                // requests are then skipped rather than sent with no ids.
                if (jobFriendRequestIds.ans.friends.Count == 0)
                {
                    isSuccess = true;
                }
                else
                {
                    string[] friendIds = jobFriendRequestIds.ans.friends.ToArray();
                    ZJobPlayerInfoRequest jobPlayerInfo = new ZJobPlayerInfoRequest(jobEnsureClient.ans.registeredClient, friendIds);
                    yield return BeginAndWaitJob(jobPlayerInfo);
                    if (jobPlayerInfo.isSuccessful)
                    {
                        // Statuses are requested for the same id array as the info, so both
                        // dictionaries are looked up with the same keys below.
                        ZJobPlayerStatusGetMultiple jobPlayerStatusMultiple = new ZJobPlayerStatusGetMultiple(friendIds, jobEnsureClient.ans.registeredClient);
                        yield return BeginAndWaitJob(jobPlayerStatusMultiple);
                        if (jobPlayerStatusMultiple.isSuccessful)
                        {
                            Dictionary<string, ZPlayerInfo> info = jobPlayerInfo.ans.info;
                            Dictionary<string, ZPlayerStatusEntry> statusEntries = jobPlayerStatusMultiple.ans.statusEntries;
                            // Iteration follows the info dictionary's keys, so a friend appears
                            // only if the info request returned them. Each id is then looked up in
                            // the status dictionary. Dictionary enumeration order is unspecified,
                            // so the resulting list has no defined ranking.
                            foreach (string playerId in info.Keys)
                            {
                                ZPlayerInfo friendInfo = info[playerId];
                                ZPlayerStatusEntry statusEntry = statusEntries[playerId];
                                DataFriend dataFriend = new DataFriend(playerId, friendInfo.name, statusEntry.statusProcessed);
                                friendsList.Add(dataFriend);
                                
                            }   
                            isSuccess = true;
                        }
                    }
                }
            }
        }
        ZActivityUtility.ReleaseActivity(this);

        if (!isSuccess)
        {
            ZGDfiJobShowAlert jobShowAlert = new ZGDfiJobShowAlert(ZLocUtility.String("alert_view_title_error"),
                                                                    ZLocUtility.String("alert_view_message_error_internet_connection"),
                                                                    -1,
                                                                    true,
                                                                    new ZGDfiLocalizedString[] { ZLocUtility.String("alert_view_btn_ok") });
            // Waiting on the alert means the answer is delivered only after the user dismisses it.
            yield return BeginAndWaitJob(jobShowAlert);
        }
        Fetch(new Ans(isSuccess, friendsList));
    }
    #endregion

    #region Members variables
    private ZGDfiJobShowActivity _jobShowActivity;
    #endregion
}
