/*
 * Facebook actions in three groups: session, friend and page actions, then posts, then reads.
 * Values follow declared order from zero, so inserting a member renumbers every later one.
 */
namespace TalmeTro.Facebook
{
    /// <summary>
    /// Represents Facebook events.
    /// </summary>
    public enum ZFacebookEvents
    {
        logIn,
        logOut,
        inviteFriend,
        linkPage,
        tagFriendInImage,
        grantNewReadPermission,
        dismissFriendPicker,
        // Posting
        postAppRequest,
        postAchievement,
        postImage,
        postMessage,
        postScreenShot,
        postScore,
        postScoreMessage,
        postScoreMessageWithDialog,
        // Getting
        getScore,
        getUserInfo,
        getFliends,
        getGraphResult,
        getAppRequest,
        getUserPicture,
        getLoginSsoStatus,
        getUserLinkedPage,
    }
}
