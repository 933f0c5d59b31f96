/*
 * Builds a friends leaderboard. One key load fetches the PlayerInfo objects for every friend id
 * plus the current player, each object becomes a ZPlayerInfo, and the list is sorted by rating
 * from highest to lowest. DoBegin starts CoGetRatings as a scheduler fiber, and CoGetRatings ends
 * by calling Fetch with the answer. DoForceFetch instead stops that fiber and answers on its own.
 */
using PlayerIOClient;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using JalriNor;
using JalriNor.Global;
using JalriNor.Skeleton;

namespace TalmeTro.PlayerIo
{
    public class ZJobLeaderBoardFriends : ZPlayerIoJobParallel<ZJobLeaderBoardFriends.Ans>
    {
        Client _client;
        string _currentId;
        string[] _friends;

        public ZJobLeaderBoardFriends(Client client, string playerCurrentId, params string[] friends) : base()
        {
            _client = client;
            _currentId = playerCurrentId;
            _friends = friends;
        }

        protected override void DoBegin()
        {
            ZScriptEgoist<ZScheduleManager>.sharedInstance.BeginFiber(this.CoGetRatings, null);
        }
        protected override void DoForceFetch(ZPlayerIoAnsCode ansCode, out Ans outAns, ref ZIJob restoringJob)
        {
            ZScriptEgoist<ZScheduleManager>.sharedInstance.TryEndFiber(this.CoGetRatings);

            // A forced answer always carries UnknownError with no list, whatever ansCode was
            // passed in.
            outAns = new Ans(null, ZPlayerIoAnsCode.UnknownError, null);
        }

        IEnumerator CoGetRatings(object param)
        {
            Ans ans = null;
            List<string> keysList = new List<string>();
            foreach (string key in _friends)
            {
                keysList.Add(key);
            }
            // The current player is loaded in the same request so the answer ranks them among
            // their friends.
            keysList.Add(_currentId);
            ZPlayerIoJobDbLoadKeys jobLoadKeys = new ZPlayerIoJobDbLoadKeys(_client, "PlayerInfo", keysList.ToArray());
            jobLoadKeys.Begin();
            // Polls once per frame until the key load has an answer.
            while (jobLoadKeys.isFetched == false)
            {
                yield return null;
            }

            if (jobLoadKeys.isSuccessful == true)
            {
                IDictionary<string, DatabaseObject> dbObjects = jobLoadKeys.ans.dbObjects;
                List<ZPlayerInfo> listFriendsInfo = new List<ZPlayerInfo>();
                // Starts empty, so a successful load that found no objects answers Ok with an
                // empty list rather than null.
                List<ZPlayerInfo> result = new List<ZPlayerInfo>();
                if (dbObjects.Count > 0)
                {
                    foreach (KeyValuePair<string, DatabaseObject> dbObjectIt in dbObjects)
                    {
                        listFriendsInfo.Add(ZPlayerIoDbUtility.PlayerInfoFromDbObject(dbObjectIt.Value));
                    }
                    // OrderByDescending is a stable sort, so players with equal ratings keep the
                    // dictionary's enumeration order.
                    result = listFriendsInfo.OrderByDescending(item => { return item.rating; }).ToList<ZPlayerInfo>();
                }


                ans = new Ans(result, ZPlayerIoAnsCode.Ok, null);
            }
            else
            {
                ans = new Ans(null, jobLoadKeys.ans.code, jobLoadKeys.ans.error);
            }

            Fetch(ans);
        }

        public class Ans : ZPlayerIoAns
        {
            public List<ZPlayerInfo> info;
            public Ans(List<ZPlayerInfo> playerInfo, ZPlayerIoAnsCode code, PlayerIOError error) : base(code, error)
            {
                info = playerInfo;
            }
        }
    }
}
