/*
 * Builds a friends leaderboard: CoGetRatings loads the PlayerInfo objects for every given friend
 * id plus the current player's id, converts each to a ZPlayerInfo and sorts them by rating,
 * highest first. DoBegin starts that coroutine on the schedule manager, and DoForceFetch stops it
 * and answers UnknownError. The coroutine ends by passing Fetch an Ans that holds either the
 * sorted list or the load job's code and error.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JalriNor.Data;
using JalriNor;
using JalriNor.Skeleton;

namespace TalmeTro.PlayerIo
{
    public class ZJobLeaderBoardFriends : ZPlayerIoJobParallel<ZJobLeaderBoardFriends.Ans>
    {
        public class Ans : ZPlayerIoAns
        {
            /// <summary>
            /// Players sorted by rating, highest first; null when the load failed or the job was
            /// force-fetched, and empty when no objects came back.
            /// </summary>
            public List<ZPlayerInfo> info;

            public Ans(List<ZPlayerInfo> playerInfo, ZPlayerIoAnsCode code, PlayerIOClient.PlayerIOError error) :
                                                                               base(code, error)
            {
                info = playerInfo;
            }
        }

        PlayerIOClient.Client _client;
        string _currentId;
        /// <summary>
        /// Comes from a params argument, so it may be empty, in which case only the current player
        /// is looked up.
        /// </summary>
        string[] _friends;

        public ZJobLeaderBoardFriends(PlayerIOClient.Client client, string playerCurrentId, params string[] friends)
        {
            _client = client;
            _currentId = playerCurrentId;
            _friends = friends;
        }

        protected override void DoBegin()
        {
            ZScriptEgoist<JalriNor.Global.ZScheduleManager>.sharedInstance.BeginFiber(CoGetRatings);
        }

        protected override void DoForceFetch(ZPlayerIoAnsCode ansCode,
                                                 out ZJobLeaderBoardFriends.Ans outAns,
                                                 ref ZIJob restoringJob)
        {
            ZScriptEgoist<JalriNor.Global.ZScheduleManager>.sharedInstance. TryEndFiber(CoGetRatings);
            outAns = new ZJobLeaderBoardFriends.Ans(null, ZPlayerIoAnsCode.UnknownError, null);
        }


        IEnumerator CoGetRatings(object param)
        {
            ZJobLeaderBoardFriends.Ans ans = null;

            List<string> keysList = new List<string>();
            foreach (string key in _friends)
            {
                keysList.Add(key);
            }

            // The current player is ranked among their friends, so their own key is appended after
            // the friends' keys.
            keysList.Add(_currentId);

            ZPlayerIoJobDbLoadKeys jobLoadKeys = new ZPlayerIoJobDbLoadKeys(_client, "PlayerInfo", keysList.ToArray());
            jobLoadKeys.Begin();
            while (!jobLoadKeys.isFetched)
            {
                yield return null;
            }

            if (jobLoadKeys.isSuccessful)
            {
                IDictionary<string, PlayerIOClient.DatabaseObject> dbObjects = jobLoadKeys.ans.dbObjects;
                List<ZPlayerInfo> listFriendsInfo = new List<ZPlayerInfo>();
                List<ZPlayerInfo> result = new List<ZPlayerInfo>();
                if (dbObjects.Count > 0)
                {
                    foreach(KeyValuePair<string, PlayerIOClient.DatabaseObject> dbObjectIt in dbObjects)
                    {
                        listFriendsInfo.Add(ZPlayerIoDbUtility.PlayerInfoFromDbObject(dbObjectIt.Value));
                    }

                    // OrderByDescending is stable, so equal ratings keep the dictionary's
                    // enumeration order; ratings 40, 70, 40 come out as 70, 40, 40.
                    result = listFriendsInfo.OrderByDescending(item => item.rating).ToList();
                }

                // A load that returns no objects still answers Ok, with an empty list rather than
                // null.
                ans = new ZJobLeaderBoardFriends.Ans(result, ZPlayerIoAnsCode.Ok, null);
            }
            else
            {
                ans = new ZJobLeaderBoardFriends.Ans(null, jobLoadKeys.ans.code, jobLoadKeys.ans.error);
            }

            Fetch(ans);
        }

    }
}
