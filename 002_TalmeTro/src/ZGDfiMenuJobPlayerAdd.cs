/*
 * A job that sends or confirms a friend invite to one receiver and reports success as a
 * ZAnsSimple. The work runs as a coroutine on the schedule manager and polls the invite job each
 * frame until it is fetched. On failure it shows an error alert with a single OK button and waits
 * for that alert to be fetched. Callers therefore get the result only after the alert finishes.
 */
using System.Collections;

using JalriNor;
using JalriNor.Skeleton;

class ZGDfiMenuJobPlayerAdd : ZJob<ZAnsSimple>
{
    string _playerRecieverId = string.Empty;

    public ZGDfiMenuJobPlayerAdd(string playerRecieverId)
    {
        _playerRecieverId = playerRecieverId;
    }

    protected override void DoBegin()
    {
        // The coroutine runs on the schedule manager's host object, so the job itself needs no
        // MonoBehaviour.
        ZScriptSingleton<JalriNor.Global.ZScheduleManager>.sharedInstance.StartCoroutine(CoDoBegin());
    }

    IEnumerator CoDoBegin()
    {
        bool isSuccess = false;

        TalmeTro.Friends.ZJobFriendInviteSendOrConfirm jobFriendInvite = new TalmeTro.Friends.ZJobFriendInviteSendOrConfirm
        (
            ZScriptSingleton<ZGDfiPlayerIoManager>.sharedInstance.registeredClient,
            ZScriptSingleton<ZGDfiLoginManager>.sharedInstance.playerId,
            _playerRecieverId
        );
        jobFriendInvite.Begin();
        while (!jobFriendInvite.isFetched) {
            yield return null;
        }

        if (jobFriendInvite.isSuccessful) {
            isSuccess = true;
        }

        // Failed,
        if (!isSuccess) {
            // Inform the user.
            ZGDfiJobShowAlert jobShowAlert = new ZGDfiJobShowAlert
            (
                TalmeTro.ZLocUtility.String("alert_view_title_error"),
                TalmeTro.ZLocUtility.String("alert_view_message_error_internet_connection"),
                -1,
                true,
                new ZGDfiLocalizedString[]{ TalmeTro.ZLocUtility.String("alert_view_btn_ok") }
            );

            jobShowAlert.Begin();
            while (!jobShowAlert.isFetched) {
                yield return null;
            }
        }

        // Both the success and failure paths reach this line, so the job always delivers an
        // answer.
        Fetch(new ZAnsSimple(isSuccess));
    }
}
