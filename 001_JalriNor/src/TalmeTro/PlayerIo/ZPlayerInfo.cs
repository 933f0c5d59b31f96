/*
 * Plain player record used by the leaderboard and player-info jobs.
 */
using UnityEngine;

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
