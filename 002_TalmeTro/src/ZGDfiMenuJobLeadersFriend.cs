/*
 * Loads the friends leaderboard. After getting a registered client, it fetches the current
 * player's friend ids and sends them, with the player's own id, to a leaderboard request. Each
 * returned entry becomes a DataLeader whose place is its 1-based position in the returned list,
 * not a server value. Any failed step shows an internet-connection alert and answers unsuccessful
 * with an empty list once the alert is dismissed.
 */
using System.Collections;
using System.Collections.Generic;
using PlayerIOClient;
using JalriNor.Global;
using JalriNor.Skeleton;
using TalmeTro;
using TalmeTro.PlayerIo;
using TalmeTro.Friends;

/// <summary>
/// Script class for getting the list of friends for leaderboard
/// </summary>
internal class ZGDfiMenuJobLeadersFriend : JalriNor.ZJob<ZGDfiMenuJobLeadersFriend.Ans>
{
    #region Interface class Ans
    public class Ans : JalriNor.ZAnsSimple
    {
        public List<DataLeader> dataLeaders
        {
            get { return _dataLeaders; }
        }

        public Ans(bool isSuccessful, List<DataLeader> dataFriends) : base(isSuccessful)
        {
            _dataLeaders = dataFriends;
        }

        private readonly List<DataLeader> _dataLeaders;
    }
    #endregion

    #region Constructor, destructor

    public ZGDfiMenuJobLeadersFriend()
    {
	   
	}

    #endregion

    #region Methods
    protected override void DoBegin()
    {
        ZScheduleManager.sharedInstance.StartCoroutine(CoDoBegin());
    }

    IEnumerator CoDoBegin()
    {
        bool isSuccess = false;
        List<DataLeader> friendsList = new List<DataLeader>();

        // The activity view is held until the request chain ends, including on failure paths, and
        // is released before any alert is shown.
        ZActivityUtility.RetainActivity(this, ZLocUtility.String("activity_view_message_loading"));

        ZJobEnsureRegisteredClient jobEnsureClient = new ZJobEnsureRegisteredClient();
        yield return BeginAndWaitJob(jobEnsureClient);
        // If the client job fails, neither the friend ids nor the leaderboard are requested.
        if (jobEnsureClient.isSuccessful)
        {
            ZJobFriendRequestAll jobFriendRequestIds = new ZJobFriendRequestAll(jobEnsureClient.ans.registeredClient, ZGDfiLoginManager.sharedInstance.playerId);
            yield return BeginAndWaitJob(jobFriendRequestIds);
            if (jobFriendRequestIds.isSuccessful)
            {
                // Starting from an empty array lets the leaderboard request still run for a player
                // with no friends, carrying only the player's own id.
                string[] friendIds = new string[0];
                if (jobFriendRequestIds.ans.friends.Count > 0)
                {
                    friendIds = jobFriendRequestIds.ans.friends.ToArray();
                }
                ZJobLeaderBoardFriends jobLeaderBoardFriends = new ZJobLeaderBoardFriends(jobEnsureClient.ans.registeredClient,
                    ZGDfiLoginManager.sharedInstance.playerId,
                    friendIds);
                yield return BeginAndWaitJob(jobLeaderBoardFriends);
                if (jobLeaderBoardFriends.isSuccessful)
                {
                    List<ZPlayerInfo> info = jobLeaderBoardFriends.ans.info;
                    // Place is the 1-based index in the returned list, so it follows the server's
                    // ordering. For example, the third entry gets place 3.
                    for (int i = 0; i < info.Count; i++)
                    {
                        ZPlayerInfo entry = info[i];
                        // Entries carry an email, which is converted back to a player id for each
                        // row.
                        string playerId = ZGDfiLoginManager.sharedInstance.EmailToPlayerId(entry.email);
                        DataLeader dataLeader = new DataLeader(playerId, entry.name, entry.level, entry.rating, i + 1);
                        friendsList.Add(dataLeader);
                    }
                    isSuccess = true;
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
            jobShowAlert.Begin();

            while (!jobShowAlert.isFetched)
            {
                yield return null;
            }
        }
        // The answer is held until any error alert has been dismissed.
        Fetch(new Ans(isSuccess, friendsList));
    }
    #endregion

    #region Members variables
    private ZGDfiJobShowActivity _jobShowActivity;
    #endregion
}
