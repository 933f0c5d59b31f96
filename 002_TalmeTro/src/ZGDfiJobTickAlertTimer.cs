/*
 * Counts down on the alert of a ZGDfiJobShowAlert, rewriting its message once per second. DoBegin
 * subscribes to the alert job's fetch event before checking whether that job is done. If it is
 * already fetched, the timer fetches false at once. If the alert job fetches first,
 * OnJobShowAlertFetch force-fetches the timer with false. If the countdown ends first, the timer
 * fetches true. Both fetch paths remove the subscription.
 */
using System;
using System.Collections;
using UnityEngine;
using TalmeTro;
using JalriNor;
using JalriNor.Skeleton;

internal class ZGDfiJobTickAlertTimer : ZJobSimple<ZAnsSimple>
{
    private ZGDfiJobShowAlert _jobShowAlert;
    private string _messageFormatId;
    private int _timerDuration;

    public ZGDfiJobTickAlertTimer(ZGDfiJobShowAlert jobShowAlert, string messageFormatId, int timerDuration)
    {
        _jobShowAlert = jobShowAlert;
        _messageFormatId = messageFormatId;
        _timerDuration = timerDuration;
    }

    protected override void DoBegin()
    {
        _jobShowAlert.eventFetch += OnJobShowAlertFetch;

        if (!_jobShowAlert.isFetched)
        {
            StartCoroutine(CoTimer());
        }
        else
        {
            Fetch(new ZAnsSimple(false));
        }
    }

    protected override void DoFetch(ZAnsSimple ans)
    {
        _jobShowAlert.eventFetch -= OnJobShowAlertFetch;
    }

    protected override void DoForceFetch(ZAnsSimple ans, ref ZIJob restoringJob)
    {
        _jobShowAlert.eventFetch -= OnJobShowAlertFetch;
    }

    protected override ZAnsSimple CreateForceFetchAns(bool ansCode)
    {
        return new ZAnsSimple(ansCode);
    }

    private IEnumerator CoTimer()
    {
        // Counts down to 0 inclusive: a duration of 3 shows 3, 2, 1, 0, each for one second, and
        // fetches about four seconds after the start.
        int timeRest = _timerDuration;

        while (timeRest >= 0)
        {
            ZGDfiLocalizedString newMessage = null;

            // A known localization key is formatted with the remaining seconds. Otherwise the id
            // itself is used as a .NET format string, so "{0}s left" shows "3s left".
            if (TalmeTro.ZLocUtility.HasString(_messageFormatId))
            {
                newMessage = TalmeTro.ZLocUtility.StringFormat(_messageFormatId, timeRest);
            }
            else
            {
                newMessage = TalmeTro.ZLocUtility.DevString(String.Format(_messageFormatId, timeRest));
            }

            _jobShowAlert.alertView.SetMessage(newMessage);
            yield return new UnityEngine.WaitForSeconds(1.0f);
            timeRest--;
        }

        Fetch(new ZAnsSimple(true));
    }

    private void OnJobShowAlertFetch(ZIJob jobShowAlert)
    {
        ForceFetch(false);
    }
}
