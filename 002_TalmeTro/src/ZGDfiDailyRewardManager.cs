/*
 * Offers a daily coin reward each time a clock shifted to UTC-6 passes 19:00. On a profile change,
 * the next reward time is derived from the stored time of the last reward. A coroutine polls every
 * second and opens the reward dialog once time is synced, canGiveReward is set, the time has come,
 * no popup is open and a profile exists. Pressing the dialog stores a streak modifier and the
 * reward time, adds coins, computes the next time, schedules a notification and saves.
 */
using JalriNor;
using JalriNor.Skeleton;
using JalriNor.Global;
using TalmeTro;

using UnityEngine;
using System.Collections;
using System;
using System.Globalization;

public class ZGDfiDailyRewardManager : ZScriptGlob<ZGDfiDailyRewardManager>
{
    #region Fields

    // --------------------------------------------------
    // Private

    private bool _canGiveReward = false;

    /// <summary>
    /// Offset added to synced UTC to get the clock that all reward times use.
    /// </summary>
    private TimeSpan _etalonTimeZone = new TimeSpan(-6, 0, 0);
    private const int _etalonRewardHour = 19;

    /// <summary>
    /// Streak value from 1 to 5, worked out when the dialog opens and used when it is pressed.
    /// </summary>
    private int _dailyRewardModifier = 1;

    /// <summary>
    /// Tick 0 makes the reward due at once until a profile sets the real time.
    /// </summary>
    private DateTime _nextTimeReward = new DateTime(0);

    #endregion

    #region Public

    public bool canGiveReward
    {
        get { return _canGiveReward; }
        set { _canGiveReward = value; }
    }

    public void DevForceGiveDailyReward()
    {
        ShowRewardDialog();
    }

    #endregion

    #region Event Handlers

    private void OnEventProfileChanged( TalmeTro.ZProfile profile )
    {
        if (profile != null)
        {
            _nextTimeReward = CalculateNextTimeReward(GetLastDailyRewardTime(profile));
        }
    }

    #endregion

    #region Unity

    protected override void DoPostLoad()
    {
        ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventProfileChanged += OnEventProfileChanged;

        StartCoroutine(CoPeriodicallyCheckReward());
    }

    #endregion

    #region Private

    private DateTime CalculateNextTimeReward(DateTime lastTimeReward)
    {
        // A last reward at 14:00 gives 19:00 the same day, and one at 20:00 gives 19:00 the next
        // day. Tick 0 gives 19:00 on the first day, so the reward is already due.
        DateTime nextTimeReward = new DateTime(lastTimeReward.Year, lastTimeReward.Month, lastTimeReward.Day, _etalonRewardHour, 0, 0);
        if (lastTimeReward.Hour >= _etalonRewardHour)
        {
          nextTimeReward = nextTimeReward.AddDays(1);
        }

        return nextTimeReward;
    }

    private void ShowRewardDialog()
    {
        TalmeTro.ZProfile profile = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile;
        // A profile with no stored modifier reads 0.
        _dailyRewardModifier = profile.coreSection.TryGetValue(0, "daily_reward_modifier");

        // The streak steps up and saturates: 0 becomes 1, 4 becomes 5, and 5 stays 5.
        _dailyRewardModifier = Mathf.Clamp(_dailyRewardModifier + 1, 1, 5);

        // More than 24 h past the due time resets the streak: a reward due at 19:00 and claimed
        // after 19:00 the next day gets 1.
        DateTime nextRewardTimeMax = new DateTime(_nextTimeReward.Ticks + new TimeSpan(24, 0, 0).Ticks);
        if (GetCurrentTime().Ticks > nextRewardTimeMax.Ticks)
        {
            _dailyRewardModifier = 1;
        }

        // Any button on the dialog gives the reward, since DailyRewardDlgProc ignores the index.
        ZGDfiAlertView alertViewReward = ZGDfiAlertView.CreateAndShowDailyRewardPopup(DailyRewardDlgProc, true);
    }

    private void GiveReward(int dailyRewardModifier)
    {
        TalmeTro.ZProfile profile = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile;

        profile.coreSection.SetupValue<int>(dailyRewardModifier, "daily_reward_modifier");
        profile.AddCoins(TalmeTro.ZConst.GetDailyReward(dailyRewardModifier));

        string timeRewardStr = GetCurrentTime().ToString(TalmeTro.ZConst.timeFormat);
        profile.coreSection.SetupValue<string>(timeRewardStr, "daily_reward_time");
        profile.winCountDuringDay = 0;

        // Uses the claim time, so the next reward is due at the next 19:00 after the claim.
        _nextTimeReward = CalculateNextTimeReward(GetCurrentTime());
        // Seconds until that time, truncated to int for the notification delay.
        TimeSpan remainDate = new TimeSpan(_nextTimeReward.Ticks - GetCurrentTime().Ticks);

        ZGDfiLocalNotificationManager.Notification localNotification =
            new ZGDfiLocalNotificationManager.Notification((int)remainDate.TotalSeconds,
                                                           (TalmeTro.ZLocUtility.String("app_local_notification_daily_reward")).text,
                                                           string.Empty);
        ZScriptEgoist<ZGDfiLocalNotificationManager>.sharedInstance.SetUpNotification("daily_reward", localNotification);
        ZScriptEgoist<ZGDfiLocalNotificationManager>.sharedInstance.ReScheduleNotifications();

        ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();
    }

    void DailyRewardDlgProc(ZGDfiAlertView alertView, int buttonIndex)
    {
        GiveReward(_dailyRewardModifier);
    }

    private static DateTime GetLastDailyRewardTime(TalmeTro.ZProfile profile)
    {
        DateTime timeRewardLast = new DateTime(0);
        string timeRewardLastStr = profile.coreSection.TryGetValue<string>(null, "daily_reward_time");
        // A missing or empty value leaves tick 0; a value that fails to parse logs a warning and
        // also falls back to tick 0.
        if (!String.IsNullOrEmpty(timeRewardLastStr) && !DateTime.TryParseExact(timeRewardLastStr, TalmeTro.ZConst.timeFormat, null, DateTimeStyles.None, out timeRewardLast))
        {
            JalriNor.ZDebug.Warning(false, "Can't parse ZPforile field - {0}", "daily_reward_time");
            timeRewardLast = new DateTime(0);
        }

        return timeRewardLast;
    }

    private DateTime GetCurrentTime()
    {
        return new DateTime(ZScriptEgoist<ZTimeManager>.sharedInstance.nowUtc.Ticks + _etalonTimeZone.Ticks);
    }

    #endregion

    #region Coroutines

    IEnumerator CoPeriodicallyCheckReward()
    {
        while (true)
        {
            bool isTimeSynced = ZScriptEgoist<ZTimeManager>.sharedInstance.isSynced;
            bool isTimeToGiveReward = GetCurrentTime().Ticks > _nextTimeReward.Ticks;
            // Unlike the bundle coroutine, a missing popup controller blocks the dialog here.
            bool isPopUpNotExist = ZGDfiPopupViewController.instance != null && !ZGDfiPopupViewController.instance.isPopupExist;
            bool hasProfile = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.hasProfile;

            if (isTimeSynced && _canGiveReward && isTimeToGiveReward && isPopUpNotExist && hasProfile)
            {
                ShowRewardDialog();
            }

            // Conditions are re-checked once per second for as long as this component runs.
            yield return new WaitForSeconds(1.0f);
        }
    }

    #endregion
}
