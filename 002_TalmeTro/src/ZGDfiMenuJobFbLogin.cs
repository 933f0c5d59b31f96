/*
 * Logs the user into Facebook behind a cancellable activity view. It first asks for the current
 * single sign-on status and starts a full login only when the user is not already logged in. Each
 * wait polls per frame and ends when either the inner job or the activity view is fetched. A
 * fetched activity view is treated as the user cancelling: the pending inner job is force-fetched
 * as Cancelled and the answer is Cancelled.
 */
using System.Collections;
using JalriNor.Global;
using JalriNor.Skeleton;
using TalmeTro;
using TalmeTro.Facebook;

/// <summary>
/// Script class for handling the Facebook login
/// </summary>
internal class ZGDfiMenuJobFbLogin : JalriNor.ZJob<ZFacebookAns>
{
    public ZGDfiMenuJobFbLogin()
    {
	}

    protected override void DoBegin()
    {
        ZScheduleManager.sharedInstance.BeginFiber(CoFBLogin, null);
    }

    IEnumerator CoFBLogin(object param)
    {
        ZGDfiJobShowActivity jobShowActivity = new ZGDfiJobShowActivity(ZLocUtility.String("activity_view_message_menu_facebook_login"), true, ZLocUtility.String("menu_btn_cancel"));
        jobShowActivity.Begin();

        ZFacebookJobDetectSsoLoginStatus quDetectStatus = new ZFacebookJobDetectSsoLoginStatus();
        quDetectStatus.Begin();
        
        while (!quDetectStatus.isFetched && !jobShowActivity.isFetched)
        {
            yield return null;
        }

        // When the status check finishes first and the user is already logged in, the answer is Ok
        // with the status description, and no login job is started.
        if (quDetectStatus.isFetched)
        {
            if (!quDetectStatus.ans.loggedIn)
            {
                ZFacebookJobLogin quFacebookLogin = new ZFacebookJobLogin();
                quFacebookLogin.Begin();

                while (!quFacebookLogin.isFetched && !jobShowActivity.isFetched)
                {
                    yield return null;
                }

                if (quFacebookLogin.isFetched)
                {
                    Fetch(new ZFacebookAns(quFacebookLogin.ans.code, quFacebookLogin.ans.description));
                    // In this branch the activity view has not finished on its own, so it is
                    // closed by force-fetching it. The answer carries the login job's code and
                    // description whether the login succeeded or not.
                    jobShowActivity.ForceFetch(true);
                }
                else
                {
                    quFacebookLogin.ForceFetch(ZFacebookAnsCode.Cancelled);
                    Fetch(new ZFacebookAns(ZFacebookAnsCode.Cancelled, "User press cuncel button!"));
                }
		    }
		    else
		    {
                jobShowActivity.ForceFetch(true);
                Fetch(new ZFacebookAns(ZFacebookAnsCode.Ok, quDetectStatus.ans.description));
            }
        }
        else
        {
            quDetectStatus.ForceFetch(ZFacebookAnsCode.Cancelled);
            Fetch(new ZFacebookAns(ZFacebookAnsCode.Cancelled, "User press cuncel button!"));
        }
	}
}
