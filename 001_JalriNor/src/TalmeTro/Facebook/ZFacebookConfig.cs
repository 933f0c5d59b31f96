/*
 * A plain holder of the settings for the Facebook plugin. The fields have no defaults here, so the
 * bools start false and the strings start null until the caller fills them.
 */
namespace TalmeTro.Facebook
{
    /// <summary>
    /// Settings the manager hands to the Facebook plugin.
    /// </summary>
    public class ZFacebookConfig
    {
        public string appIdIos;
        public string appIdAndroid;
        public string appSecret;
        public bool autoFetchUserFriends;
        public bool autoFetchUserLikedPages;
        public bool needUserEmail;
        public bool needUserDoBInfo;
        public bool needUserLocationInfo;
        public bool needUserLikesInfo;
        public bool autoLoadScores;
        public bool scorePolicyLowerBetter;
        public bool debugMode;
        public string serverReceiveScoreURL;
        public string serverReceiveAchievementURL;
    }
}
