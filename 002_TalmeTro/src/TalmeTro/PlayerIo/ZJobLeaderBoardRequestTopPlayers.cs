/*
 * Builds a top-N leaderboard that also shows the current player. CoGetTopPlayeers first loads the
 * current player's info through ZJobPlayerInfoRequest. It then loads up to _count PlayerInfo
 * objects through the "rating" index and numbers them 1, 2, 3 in the order the range load returns
 * them. If the current player's email matches none of them, an estimated place from
 * InterpolateResultExponential is appended as the last row. A failure in either load answers with
 * that load's code and error and no list.
 */
using PlayerIOClient;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JalriNor;
using JalriNor.Global;
using JalriNor.Skeleton;

namespace TalmeTro.PlayerIo
{
    public class ZJobLeaderBoardRequestTopPlayers : ZPlayerIoJobParallel<ZJobLeaderBoardRequestTopPlayers.Ans>
    {
        /// <summary>
        /// A leaderboard row: the base player fields plus a 1-based place. The constructor copies
        /// name, email and rating only, so level stays 0.
        /// </summary>
        public class ZPlayerInfoEx : ZPlayerInfo
        {
            public int place;
            public ZPlayerInfoEx(int playerPlace, ZPlayerInfo info) : base(info.name, info.email, info.rating)
            {
                place = playerPlace;
            }
        }

        Client _client;
        int _count;
        string _curPlayerId;


        public ZJobLeaderBoardRequestTopPlayers(Client client, int topCount, string curPlayerId)
           : base()
        {
            _client = client;
            _count = topCount;
            _curPlayerId = curPlayerId;
        }

        protected override void DoBegin()
        {
            ZScriptEgoist<ZScheduleManager>.sharedInstance.BeginFiber(this.CoGetTopPlayeers, null);
        }
        protected override void DoForceFetch(ZPlayerIoAnsCode ansCode, out Ans outAns, ref ZIJob restoringJob)
        {
            ZScriptEgoist<ZScheduleManager>.sharedInstance.TryEndFiber(this.CoGetTopPlayeers);

            outAns = new Ans(null, ZPlayerIoAnsCode.UnknownError, null);
        }

        IEnumerator CoGetTopPlayeers(object param)
        {
            Ans ans = null;
            ZJobPlayerInfoRequest jobPlayerInfo = new ZJobPlayerInfoRequest(_client, _curPlayerId);
            jobPlayerInfo.Begin();
            while (jobPlayerInfo.isFetched == false)
            {
                yield return null;
            }

            if (jobPlayerInfo.isSuccessful == true)
            {
                ZPlayerIoJobDbLoadRange loadObject = new ZPlayerIoJobDbLoadRange(_client, "PlayerInfo",
                   "rating", null, null, null, _count);
                loadObject.Begin();
                while (loadObject.isFetched == false)
                {
                    yield return null;
                }

                if (loadObject.isSuccessful == true)
                {
                    DatabaseObject[] dbObjects = loadObject.ans.dbObjects;

                    List<ZPlayerInfoEx> topUsers = new List<ZPlayerInfoEx>();
                    int place = 1;
                    // With no top players the list stays empty and the current player is not
                    // appended, which keeps the interpolation below from reading topUsers[0] of an
                    // empty list.
                    if (dbObjects != null && dbObjects.Length > 0)
                    {
                        foreach (DatabaseObject obj in dbObjects)
                        {
                            topUsers.Add(new ZPlayerInfoEx(place, ZPlayerIoDbUtility.PlayerInfoFromDbObject(obj)));
                            place++;
                        }

                        ZPlayerInfo infoCurrent = jobPlayerInfo.ans.info[_curPlayerId];
                        // Players are matched by email because ZPlayerInfo carries no id.
                        int index = topUsers.FindIndex(item => { return item.email == infoCurrent.email; });
                        if (index == -1)
                        {
                            int xPos = InterpolateResultExponential(topUsers, infoCurrent.rating);
                            topUsers.Add(new ZPlayerInfoEx(xPos, infoCurrent));
                        }
                    }


                    ans = new Ans(topUsers, ZPlayerIoAnsCode.Ok, null);
                }
                else
                {
                    ans = new Ans(null, loadObject.ans.code, loadObject.ans.error);
                }
            }
            else
            {
                ans = new Ans(null, jobPlayerInfo.ans.code, jobPlayerInfo.ans.error);
            }


            Fetch(ans);
        }

        /// <summary>
        /// Draws a straight line through (first.rating, first.place) and (last.rating, last.place)
        /// and evaluates it at the player's rating. The long expression reduces to (last.place -
        /// first.place) / (last.rating - first.rating) * (ratingXPlayer - first.rating) +
        /// first.place. Example: first 1000 at place 1, last 500 at place 11, rating 400 gives 10 /
        /// -500 * -600 + 1 = 13.
        /// </summary>
        int InterpolateResultLinear(List<ZPlayerInfoEx> topUsers, float ratingXPlayer)
        {
            ZPlayerInfoEx first = topUsers[0];
            ZPlayerInfoEx last = topUsers[topUsers.Count - 1];

            float result = 1984765f;
            //если у первого игрока рейтинг 0, иначе будет деление на 0 (endless running)
            if (first.rating != 0)
            {
                result = ((float)last.place - (float)first.place) /
                    (float)first.rating / (((float)last.rating) / ((float)first.rating) - 1)
                    * (ratingXPlayer - first.rating) + first.place;
            }
            else
            {
                result = (float)last.place + 1;
            }
            return (int)result;

        }

        /// <summary>
        /// Estimates a place below the list by extrapolating how fast ratings shrink from one row
        /// to the next.
        /// </summary>
        int InterpolateResultExponential(List<ZPlayerInfoEx> topUsers, float ratingXPlayer)
        {
            if (ratingXPlayer < 0)
            {
                ratingXPlayer = 0;
            }
            if (topUsers[0].rating == 0)
            {
                // As in InterpolateResultLinear, a top rating of 0 places the player right after
                // the list.
                return topUsers.Count + 1;
            }
            float epsilon = 0.01f;
            int xRes = 0;
            // smoothRating is a running average giving weight 0.5 to each new rating. A smoothed 0
            // is replaced by 1 so the ratios below never divide by zero.
            float[] smoothRating = new float[topUsers.Count];

            smoothRating[0] = topUsers[0].rating;
            for (int i = 1; i < topUsers.Count; ++i)
            {
                smoothRating[i] = 0.5f * topUsers[i].rating + 0.5f * smoothRating[i - 1];
                if (smoothRating[i] == 0)
                {
                    smoothRating[i] = 1;
                }

            }

            // c is the mean ratio between neighbouring smoothed ratings, that is, the average
            // factor by which the rating drops per place.
            float c = 0;
            for (int i = 1; i < topUsers.Count; ++i)
            {
                c = c + smoothRating[i] / smoothRating[i - 1];
            }
            c = c / (topUsers.Count - 1);
            if (c >= 1)
            {
                // A factor that does not decay never reaches the player's rating; place them
                // right after the top list.
                return topUsers.Count + 1;
            }

            // Each pass multiplies the last smoothed rating by c once more and counts one more
            // place, until that extrapolated rating is no longer above the player's rating plus
            // epsilon. Example: ratings 1000, 800, 640 smooth to 1000, 900, 770, giving c = (0.9 +
            // 0.856) / 2 ≈ 0.878. For rating 600 the passes give 676 (place 4) then 593 (place 5),
            // so 5 is returned. curGrade starts at 1000, so a rating of 999.99 or more skips the
            // loop and returns topUsers.Count.
            float curGrade = 1000.0f;
            xRes = topUsers.Count;
            int j = 1;
            while (ratingXPlayer + epsilon < curGrade)
            {
                curGrade = smoothRating[topUsers.Count - 1] * (float)System.Math.Pow(c, j);
                j++;
                xRes++;
            }
            return xRes;
        }

        public class Ans : ZPlayerIoAns
        {
            public List<ZPlayerInfoEx> info;
            public Ans(List<ZPlayerInfoEx> playerInfo, ZPlayerIoAnsCode code, PlayerIOError error) : base(code, error)
            {
                info = playerInfo;
            }
        }

    }
}
