/*
 * Logs out of Facebook while an activity view is held. If the logout fails, it shows an error
 * alert about the internet connection and waits for the alert to be dismissed. Only then does it
 * answer, with a simple success flag taken from the logout job.
 */
using System.Collections;
using JalriNor.Global;
using JalriNor.Skeleton;
using TalmeTro;
using TalmeTro.Facebook;

/// <summary>
/// Script class for handling the Facebook logout
/// </summary>
internal class ZGDfiMenuJobFbLogout : JalriNor.ZJob<JalriNor.ZAnsSimple>
{
    public ZGDfiMenuJobFbLogout()
    {
    }

    protected override void DoBegin()
    {
        ZScheduleManager.sharedInstance.BeginFiber(CoBegin, null);
    }

    IEnumerator CoBegin(object param)
    {
        bool isSuccess = false;

        // The braces only scope the logout job between retaining and releasing the activity view
        // keyed on this job. There is no cancel option, so the loop waits until the logout
        // finishes.
        ZActivityUtility.RetainActivity(this, ZLocUtility.String("activity_view_message_menu_facebook_logout"));
        {
            ZFacebookJobLogout jobFbLogout = new ZFacebookJobLogout();
            jobFbLogout.Begin();

            while (!jobFbLogout.isFetched)
            {
                yield return null;
            }

            if (jobFbLogout.isSuccessful)
            {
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
        
        // Fetch comes last, so callers see the result only after any error alert has been
        // dismissed.
        Fetch(new JalriNor.ZAnsSimple(isSuccess));
    }
}
