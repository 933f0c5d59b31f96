/*
 * Plain data holder for one player's row, with name, email, rating and level as public fields.
 */
using PlayerIOClient;
using UnityEngine;
using JalriNor;
using JalriNor.Global;
using JalriNor.Skeleton;

namespace TalmeTro.PlayerIo
{
    public class ZPlayerInfo
    {
        public string name;
        public string email;
        public int rating;
        public int level;

        public ZPlayerInfo()
        {
        }

        /// <summary>
        /// level is not set here and stays 0.
        /// </summary>
        public ZPlayerInfo(string playerName, string playerEmail, int playerRating)
        {
            name = playerName;
            email = playerEmail;
            rating = playerRating;
        }
    }
}
