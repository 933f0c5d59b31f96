/*
 * Loads the global leaderboard. After getting a registered client, it requests the top players
 * with a count of 30 and the current player id. Each returned entry's email is converted to a
 * player id, and a DataLeader row is built with the server's level, rating and place. An empty
 * leaderboard still counts as success. On failure it shows an internet-connection alert, waits
 * until it is dismissed, and answers unsuccessful with an empty list.
 */
using System.Collections;
using System.Collections.Generic;
using PlayerIOClient;
using JalriNor.Global;
using JalriNor.Skeleton;
using TalmeTro;
using TalmeTro.PlayerIo;

/// <summary>
/// Script class for getting the list of top players for the global leaderboard
/// </summary>
internal class ZGDfiMenuJobGetLeadersGlobal : JalriNor.ZJob<ZGDfiMenuJobGetLeadersGlobal.Ans>
{
    #region Interface class Ans
    public class Ans : JalriNor.ZAnsSimple
    {
        public List<DataLeader> dataLeaders
        {
            get { return _dataFriends; }
        }

        public Ans(bool isSuccessful, List<DataLeader> dataFriends) : base(isSuccessful)
        {
            _dataFriends = dataFriends;
        }

        private readonly List<DataLeader> _dataFriends;
    }
    #endregion

    #region Constructor, destructor

    public ZGDfiMenuJobGetLeadersGlobal()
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

        ZActivityUtility.RetainActivity(this, ZLocUtility.String("activity_view_message_loading"));

        ZJobEnsureRegisteredClient jobEnsureClient = new ZJobEnsureRegisteredClient();
        yield return BeginAndWaitJob(jobEnsureClient);
        // If the client job fails, the leaderboard is never requested and the flow falls through
        // to the error alert.
        if (jobEnsureClient.isSuccessful)
        {
            ZJobLeaderBoardRequestTopPlayers jobLeaderboardRequestTopPlayers = new ZJobLeaderBoardRequestTopPlayers(jobEnsureClient.ans.registeredClient, _count, ZGDfiLoginManager.sharedInstance.playerId);
            yield return BeginAndWaitJob(jobLeaderboardRequestTopPlayers);
            if(jobLeaderboardRequestTopPlayers.isSuccessful)
            {
                // The place comes from each server entry, not from the entry's position in the
                // list.
                if (jobLeaderboardRequestTopPlayers.ans.info.Count > 0)
                {
                    List<ZJobLeaderBoardRequestTopPlayers.ZPlayerInfoEx> info = jobLeaderboardRequestTopPlayers.ans.info;
                    for (int i = 0; i < info.Count; i++)
                    {
                        ZJobLeaderBoardRequestTopPlayers.ZPlayerInfoEx entry = info[i];
                        // Leaderboard entries carry an email, which is converted back to a player
                        // id before the row is built.
                        string playerId = ZGDfiLoginManager.sharedInstance.EmailToPlayerId(entry.email);
                        DataLeader dataLeader = new DataLeader(playerId, entry.name, entry.level, entry.rating, entry.place);
                        friendsList.Add(dataLeader);
                    }
                    isSuccess = true;
                }
                else
                {
                    // we should have at least local player information
                    // seems to be that global leaderboard is empty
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
            // The answer is held until this alert is dismissed, so callers never receive the
            // failure while the alert is still open.
            jobShowAlert.Begin();

            while (!jobShowAlert.isFetched)
            {
                yield return null;
            }
        }
        Fetch(new Ans(isSuccess, friendsList));
    }
    #endregion

    #region Members variables
    /// <summary>
    /// Number of top players requested from the leaderboard in one call.
    /// </summary>
    private const int _count = 30;
    #endregion
}
