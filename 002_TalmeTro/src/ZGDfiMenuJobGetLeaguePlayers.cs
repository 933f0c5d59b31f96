/*
 * Builds the current league table locally without any server call. The local player's valor is
 * combined with each league bot's valor accumulated over the seconds since the league started.
 * Rows are sorted by valor, highest first, and each gets a 1-based rank plus the premium reward
 * for that rank in the active league. The job succeeds only when the league manager has at least
 * one bot. Otherwise it shows an internet-connection alert and answers unsuccessful with a list
 * holding only the local player.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JalriNor.Global;
using JalriNor.Skeleton;
using TalmeTro;
using FF.Utility;
using System;

internal class ZGDfiMenuJobGetLeaguePlayers : JalriNor.ZJob<ZGDfiMenuJobGetLeaguePlayers.Ans>
{
    #region Interface class Ans
    public class Ans : JalriNor.ZAnsSimple
    {
        public List<DataLeaguePlayer> dataPlayers
        {
            get { return _dataPlayers; }
        }

        public Ans(bool isSuccessful, List<DataLeaguePlayer> dataPlayers)
            : base(isSuccessful)
        {
            _dataPlayers = dataPlayers;
        }

        private readonly List<DataLeaguePlayer> _dataPlayers;
    }
    #endregion

    #region Constructor, destructor

    public ZGDfiMenuJobGetLeaguePlayers()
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
        List<DataLeaguePlayer> friendsList = new List<DataLeaguePlayer>();
        ZActivityUtility.RetainActivity(this, ZLocUtility.String("activity_view_message_loading"));

        // One frame passes after the activity view is retained, so the answer never arrives inside
        // DoBegin. The braced block that follows only scopes its locals.
        yield return null;
        {
            friendsList.Add(new DataLeaguePlayer(ZGDfiLoginManager.sharedInstance.playerId, ZGDfiProfileManager.sharedInstance.profileName,
                ZGDfiProfileManager.sharedInstance.curProfile.valorCount));

            DateTime nowUtc = ZTimeManager.sharedInstance.nowUtc;
            DateTime legSrtTm = ZGDfiProfileManager.sharedInstance.curProfile.leagueStartTime;

            // The cast truncates toward zero, so 90.7 elapsed seconds become 90. A league start
            // later than now gives a negative value, which is passed to the bots as it is.
            int elapsedSecSinceLegStrt = (int)(nowUtc - legSrtTm).TotalSeconds;

            ZGDfiLeagueNum leagNum = ZGDfiProfileManager.sharedInstance.curProfile.leagueActiveNum;
            string leagNumStr = leagNum.ToEnumId();

            if (ZGDfiLeagueManager.sharedInstance.dataBots.Count > 0)
            {
                foreach (ZGDfiLeagueBot isBotData in ZGDfiLeagueManager.sharedInstance.dataBots)
                {
                    // Each bot gets its name in both the id slot and the name slot, and its valor
                    // comes from the same elapsed-seconds value as every other bot.
                    DataLeaguePlayer dataPlayer = new DataLeaguePlayer(isBotData.name, isBotData.name, isBotData.GetValorAccumAt(elapsedSecSinceLegStrt));
                    friendsList.Add(dataPlayer);
                }
                // OrderByDescending is a stable sort, so rows with equal valor keep their
                // insertion order. The local player, added first, therefore ranks above any bot
                // with the same valor.
                friendsList = friendsList.OrderByDescending((DataLeaguePlayer item) => item.valor).ToList();
                for (int f = 0; f < friendsList.Count; f++)
                {
                    DataLeaguePlayer dataPlayer = friendsList[f];
                    // Ranks are 1-based: with five rows, index 0 is rank 1 and index 4 is rank 5.
                    // Each rank is looked up separately for its reward.
                    int rankPos = (f + 1);
                    int rankReward = ZGDfiLeagueManager.sharedInstance.GetPremiumReward(leagNumStr, rankPos);
                    // Rank and reward are set on the object already in the list, so no new list is
                    // built.
                    dataPlayer.SetPositionAndReward(rankPos, rankReward);
                }
                isSuccess = true;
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
        Fetch(new Ans(isSuccess, friendsList));
    }
    #endregion

    #region Members variables
    #endregion
}
