/*
 * Builds a top-N leaderboard plus the current player's place. CoGetTopPlayeers first loads the
 * current player's info through ZJobPlayerInfoRequest, then loads up to _count PlayerInfo objects
 * by the rating index and numbers them 1, 2, 3 in the order returned. If the current player's
 * email is not among them, the player is appended with a place estimated by
 * InterpolateResultExponential. A failed load ends the job with that load's code and error, and
 * DoForceFetch stops the coroutine and answers UnknownError.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JalriNor.Data;
using JalriNor;
using System;
using JalriNor.Skeleton;

namespace TalmeTro.PlayerIo
{
    public class ZJobLeaderBoardRequestTopPlayers : ZPlayerIoJobParallel<ZJobLeaderBoardRequestTopPlayers.Ans>
    {
        public class ZPlayerInfoEx : ZPlayerInfo
        {
            public int place;

            public ZPlayerInfoEx(int playerPlace, ZPlayerInfo info) :
                base(info.name, info.email, info.rating)
            {
                place = playerPlace;
            }
        }

        public class Ans : ZPlayerIoAns
        {
            public List<ZPlayerInfoEx> info;

            public Ans(List<ZPlayerInfoEx> playerInfo, ZPlayerIoAnsCode code, PlayerIOClient.PlayerIOError error) :
                base(code, error)
            {
                info = playerInfo;
            }
        }

        PlayerIOClient.Client _client;
        int _count;
        string _curPlayerId;

        public ZJobLeaderBoardRequestTopPlayers(PlayerIOClient.Client client, int topCount, string curPlayerId)
        {
            _client = client;
            _count = topCount;
            _curPlayerId = curPlayerId;
        }

        protected override void DoBegin()
        {
            ZScriptEgoist<JalriNor.Global.ZScheduleManager>.sharedInstance.BeginFiber(CoGetTopPlayeers);
        }

        protected override void DoForceFetch(ZPlayerIoAnsCode ansCode,
                                  out ZJobLeaderBoardRequestTopPlayers.Ans outAns,
                                  ref ZIJob restoringJob)
        {
            ZScriptEgoist<JalriNor.Global.ZScheduleManager>.sharedInstance.TryEndFiber(CoGetTopPlayeers);
            outAns = new ZJobLeaderBoardRequestTopPlayers.Ans(null, ZPlayerIoAnsCode.UnknownError, null);
        }


        IEnumerator CoGetTopPlayeers(object param)
        {
            ZJobLeaderBoardRequestTopPlayers.Ans ans = null;

            ZJobPlayerInfoRequest jobPlayerInfo = new ZJobPlayerInfoRequest(_client, _curPlayerId);
            jobPlayerInfo.Begin();
            while (!jobPlayerInfo.isFetched)
            {
                yield return null;
            }

            if (jobPlayerInfo.isSuccessful)
            {
                ZPlayerIoJobDbLoadRange loadObject = new ZPlayerIoJobDbLoadRange(_client, 
                    "PlayerInfo", "rating", null, null, null, _count);
                loadObject.Begin();
                while (!loadObject.isFetched)
                {
                    yield return null;
                }

                if (loadObject.isSuccessful)
                {
                    PlayerIOClient.DatabaseObject[] dbObjects = loadObject.ans.dbObjects;
                    List<ZPlayerInfoEx> topUsers = new List<ZPlayerInfoEx>();

                    int place = 1;
                    if (dbObjects != null && dbObjects.Length > 0)
                    {
                        foreach(PlayerIOClient.DatabaseObject obj in dbObjects)
                        {
                            topUsers.Add(new ZPlayerInfoEx(place, ZPlayerIoDbUtility.PlayerInfoFromDbObject(obj)));
                            place++;
                        }
                    }

                    ZPlayerInfo infoCurrent = jobPlayerInfo.ans.info[_curPlayerId];
                    // The match is by email because the converted ZPlayerInfo objects carry no
                    // player id.
                    int index = topUsers.FindIndex(item => item.email == infoCurrent.email);
                    if (index == -1)
                    {
                        int xPos = InterpolateResultExponential(topUsers, infoCurrent.rating);
                        // The list then has one more entry than the loaded range, and its last
                        // entry holds the estimated place.
                        topUsers.Add(new ZPlayerInfoEx(xPos, infoCurrent));
                    }
                    ans = new ZJobLeaderBoardRequestTopPlayers.Ans(topUsers, ZPlayerIoAnsCode.Ok, null);
                }
                else
                {
                    ans = new ZJobLeaderBoardRequestTopPlayers.Ans(null, loadObject.ans.code, loadObject.ans.error);
                }
            }
            else
            {
                ans = new ZJobLeaderBoardRequestTopPlayers.Ans(null, jobPlayerInfo.ans.code, jobPlayerInfo.ans.error);
            }

            Fetch(ans);
        }

        int InterpolateResultLinear(List<ZPlayerInfoEx> topUsers, float ratingXPlayer)
        {
            ZPlayerInfoEx topFirst = topUsers[0];
            ZPlayerInfoEx topLast = topUsers[topUsers.Count - 1];
            float result = 1.984765e+06f;
            if (topFirst.rating != 0)
            {
                result = ((float)topLast.place - topFirst.place) / topFirst.rating / ((float)topLast.rating / topFirst.rating - 1) * (ratingXPlayer - topFirst.rating) + topFirst.place;
            }
            else
            {
                result = topLast.place + 1;
            }

            return (int)result;
        }

        /// <summary>
        /// Estimates a place below the loaded list, assuming ratings fall geometrically. Each
        /// scorePercents entry averages a rating with the previous entry, percentMed is the mean
        /// ratio between neighbours, and the loop extends the last smoothed value by powers of
        /// percentMed, adding one place per step. Example: ratings 100, 80, 60 give 100, 90, 75 and
        /// percentMed (0.9 + 0.833) / 2 ≈ 0.867. For rating 50, moneyHalf goes 1000, 65, 56.3, 48.8
        /// while placeX goes 3, 4, 5, 6, so 6 is returned.
        /// </summary>
        int InterpolateResultExponential(List<ZPlayerInfoEx> topUsers, float ratingXPlayer)
        {
            if (ratingXPlayer < 0f)
            {
                // A negative rating counts as 0, so the loop runs until the extended value falls
                // to 0.01 or below.
                ratingXPlayer = 0f;
            }

            if (topUsers[0].rating == 0)
            {
                // As in InterpolateResultLinear, a top rating of 0 places the player right after
                // the list.
                return topUsers.Count + 1;
            }
            float scoreDelta = 0.01f;
            int placeX = 0;
            float[] scorePercents = new float[topUsers.Count];
            scorePercents[0] = topUsers[0].rating;
            for (int i = 1; i < topUsers.Count; ++i)
            {
                scorePercents[i] = 0.5f * topUsers[i].rating + 0.5f * scorePercents[i - 1];
                if(scorePercents[i] == 0)
                {
                    // Replacing a zero keeps the ratio in the next loop from dividing by zero.
                    scorePercents[i] = 1;
                }
            }

            float percentMed = 0;
            for (int i = 1; i < topUsers.Count; ++i)
            {
                percentMed += scorePercents[i] / scorePercents[i - 1];
            }
            percentMed /= (topUsers.Count - 1);

            // Starts high so the loop's first check passes for most ratings; a rating of 999.99 or
            // more skips the loop and gets place Count.
            float moneyHalf = 1000;

            placeX = topUsers.Count;
            int ii = 1;
            // When percentMed is 1 or more, as when the ratings do not fall, no steps are taken
            // and the place is Count.
            while (percentMed < 1f && ratingXPlayer + scoreDelta < moneyHalf)
            {
                moneyHalf = scorePercents[topUsers.Count - 1] * (float)Math.Pow(percentMed, ii);
                ii++;
                placeX++;
            }

            return placeX;

        }
        
    }
}
