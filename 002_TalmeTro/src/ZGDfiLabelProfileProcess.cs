/*
 * Countdown label tied to a profile process. StartObserve subscribes to the process's time updates
 * and end event, shows the time left and shows backResponsive. EndObserve unsubscribes, restores
 * the default text and hides backResponsive. Each time update is formatted with one of four
 * templates chosen by _mode, ranging from days-hours-minutes-seconds down to seconds only. Only
 * the overload of EndObserve that takes a process removes the handlers, so it should be paired
 * with the StartObserve call for that same process.
 */
using System;
using UnityEngine;

using TalmeTro;
using JalriNor.Skeleton;
using JalriNor.Unity3d;
using JalriNor.Global;

internal class ZGDfiLabelProfileProcess : MonoBehaviour
{
    /// <summary>
    /// In Default mode the template is chosen by the largest non-zero unit. Every other mode always
    /// uses its single template.
    /// </summary>
    [SerializeField]
    private Mode _mode = Mode.Default;

    /// <summary>
    /// Passed to ZLocUtility.StringFormat with the units in the order of the letters in each name.
    /// For example, _templateHms receives hours, minutes and seconds.
    /// </summary>
    [SerializeField]
    private string _templateDhms = string.Empty;
    [SerializeField]
    private string _templateHms = string.Empty;
    [SerializeField]
    private string _templateMs = string.Empty;
    [SerializeField]
    private string _templateS = string.Empty;

    [SerializeField]
    private string _textDefaultKey = string.Empty;

    public Transform backResponsive = null;
    [SerializeField]
    private ZGDfiLabel _lblTimeLeft = null;

    private bool _isActive = false;

    #region mono
    private void Start()
    {
        DoStart();
    }
    #endregion

    #region properties
    public bool isActive { get { return _isActive; } }
    #endregion

    #region - public methods -
    public void StartObserve(TalmeTro.ZProfileProcess profileProcess)
    {
        // Each call adds the handlers again, so call this once per process to avoid running them
        // twice.
        profileProcess.eventTimeRestUpdate += OnEventTimeRestUpdate;
        profileProcess.eventEnd += OnEnd;

        InitLabelValue(profileProcess);
        TryChangeBackResponsiveState(true);

        _isActive = true;
    }

    public void EndObserve(TalmeTro.ZProfileProcess profileProcess)
    {
        profileProcess.eventTimeRestUpdate -= OnEventTimeRestUpdate;
        profileProcess.eventEnd -= OnEnd;

        EndObserve();
    }

    /// <summary>
    /// Leaves event subscriptions in place, so handlers stay attached unless the overload that
    /// takes a process was used.
    /// </summary>
    public void EndObserve()
    {
        SetTextDefault();
        TryChangeBackResponsiveState(false);

        _isActive = false;
    }
    #endregion

    #region - delegates -
    protected virtual void DoStart()
    {
        SetTextDefault();
    }

    private void OnEventTimeRestUpdate(TalmeTro.ZProfileProcess profileProcess, TimeSpan timeSpan)
    {
        // Unity's equality check is false for a destroyed component, so events that arrive after
        // this object is destroyed are ignored.
        if (this != null)
        {
            UpdateLabelValue(profileProcess.duration, timeSpan);
        }
    }

    private void OnEnd(TalmeTro.ZProfileProcess profileProcess)
    {
        if (this != null)
        {
            // When the process ends the label is cleared, not set to the default text, and the
            // handlers stay subscribed.
            _lblTimeLeft.text = string.Empty;
            TryChangeBackResponsiveState(false);
        }
    }
    #endregion

    #region - label update -
    private void UpdateLabelValue(TimeSpan duration, TimeSpan timeSpan)
    {
        SetLblTimeLeftValue(timeSpan);
        TryChangeBackResponsiveState(true);
    }

    private void SetLblTimeLeftValue(TimeSpan timeSpan)
    {
        ZGDfiLocalizedString locString = null;
        switch (_mode)
        {
            case Mode.Default:
                // Example: 1 day 2 hours uses _templateDhms with 1, 2, 0, 0. 5 minutes 7 seconds
                // uses _templateMs with 5, 7. 42 seconds uses _templateS with 42.
                if (timeSpan.Days > 0)
                {
                    locString = ZLocUtility.StringFormat(_templateDhms, timeSpan.Days, timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
                }
                else if (timeSpan.Hours > 0)
                {
                    locString = ZLocUtility.StringFormat(_templateHms, timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
                }
                else if (timeSpan.Minutes > 0)
                {
                    locString = ZLocUtility.StringFormat(_templateMs, timeSpan.Minutes, timeSpan.Seconds);
                }
                else
                {
                    locString = ZLocUtility.StringFormat(_templateS, timeSpan.Seconds);
                }

                break;
            case Mode.Day:
                // The fixed modes use TimeSpan components, not totals, so Mode.Hour shows 2 hours
                // for a span of 1 day 2 hours.
                locString = ZLocUtility.StringFormat(_templateDhms, timeSpan.Days, timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
                break;
            case Mode.Hour:
                locString = ZLocUtility.StringFormat(_templateHms, timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
                break;
            case Mode.Minute:
                locString = ZLocUtility.StringFormat(_templateMs, timeSpan.Minutes, timeSpan.Seconds);
                break;
            case Mode.Second:
                locString = ZLocUtility.StringFormat(_templateS, timeSpan.Seconds);
                break;
            default:
                break;
        }

        _lblTimeLeft.SetLocalizedText(locString);
    }

    private void InitLabelValue(TalmeTro.ZProfileProcess profileProcess)
    {
        SetTextDefault();

        // Time left is the end time minus the time manager's current time, and both must be UTC
        // for the difference to be correct.
        var timeLeft = profileProcess.endTimeUtc - ZTimeManager.sharedInstance.nowUtc;
        // A process already past its end shows zero, which in Default mode falls through to the
        // seconds template.
        if (timeLeft.TotalSeconds < 0) // edge case 1
        {
            timeLeft = new TimeSpan(0, 0, 0, 0);
        }
        UpdateLabelValue(profileProcess.duration, timeLeft);
    }
    #endregion

    #region - mode -
    private enum Mode
    {
        Default,
        Day,
        Hour,
        Minute,
        Second,
    }
    #endregion

    #region - back responsive -
    /// <summary>
    /// The check uses activeInHierarchy, so under an inactive parent every show request calls
    /// SetActive(true) again.
    /// </summary>
    private void TryChangeBackResponsiveState(bool shouldShow)
    {
        const bool YES = true;

        if (backResponsive != null && backResponsive.gameObject.activeInHierarchy != shouldShow)
        {
            backResponsive.gameObject.SetActive(shouldShow == YES);
        }
    }
    #endregion

    private void SetTextDefault()
    {
        // A blank key shows empty text through DevString instead of looking up a string.
        var locString = string.IsNullOrEmpty(_textDefaultKey) ?
            ZLocUtility.DevString(string.Empty)
            : ZLocUtility.String(_textDefaultKey);
        _lblTimeLeft.SetLocalizedText(locString);
    }
}
