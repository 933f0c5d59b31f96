// ------------------------------------------------------------------------------
//
// Description:	file contains analytics constants
//
// ------------------------------------------------------------------------------

public static class ZAnalyticsKey
{
    // Config
    public const string configLaunchFirstTime = "launch_first_time";
    /// <summary>
    /// Start points for the launch day and month are each kept under two keys, a Time key and a
    /// Ticks key. The session last, day and month keys below follow the same pairing, while session
    /// start has only a Time key.
    /// </summary>
    public const string configLaunchDayStartTime = "launch_day_start_time";
    public const string configLaunchDayStartTicks = "launch_day_start_ticks";
    public const string configLaunchMonthStartTime = "launch_month_start_time";
    public const string configLaunchMonthStartTicks = "launch_month_start_ticks";
    public const string configSessionLastTime = "session_last_time";
    public const string configSessionLastTicks = "session_last_ticks";
    public const string configSessionStartTime = "session_start_time";
    /// <summary>
    /// Matches in the session, together with the daily and monthly session entries further down,
    /// are counters rather than time stamps.
    /// </summary>
    public const string configSessionMatchesCount = "session_matches_count";
    public const string configSessionDayStartTime = "session_day_start_time";
    public const string configSessionDayStartTicks = "session_day_start_ticks";
    public const string configSessionDailyCount = "session_daily_count";
    public const string configSessionMonthStartTime = "session_month_start_time";
    public const string configSessionMonthStartTicks = "session_month_start_ticks";
    public const string configSessionMonthlyCount = "session_monthly_count";

    // Params
    public const string paramRuntimePlatform = "Runtime_Platform";
    /// <summary>
    /// Parameter names use capitalized words joined by underscores, unlike the lowercase config
    /// keys above, so a parameter name never equals a config key.
    /// </summary>
    public const string paramOsVersion = "OS_Version";
    public const string paramClientVersion = "Client_Version";
    public const string paramDurationMinutes = "Duration_Minutes";
    public const string paramMatchesCount = "Matches_Count";
    public const string paramSessionsCount = "Sessions_Count";
    public const string paramTrophy = "Trophy";
    public const string paramOrderNumber = "Order_Number";
    public const string paramResult = "Result";
    public const string paramUiSource = "Ui_Source";
    public const string paramMessage = "Message";
    public const string paramError = "Error";
    
    // Events
    public const string eventLaunchFirst = "Launch_First";
    /// <summary>
    /// Event names follow the same capitalized style as the parameters. The first-launch and
    /// session-count events each come in PerDay and PerMonth forms, matching the day and month
    /// periods of the config keys.
    /// </summary>
    public const string eventLaunchFirstPerDay = "Launch_First_PerDay";
    public const string eventLaunchFirstPerMonth = "Launch_First_PerMonth";
    public const string eventSessionStart = "Session_Start";
    public const string eventSessionEnd = "Session_End";
    public const string eventSessionCountPerDay = "Session_Count_PerDay";
    public const string eventSessionCountPerMonth = "Session_Count_PerMonth";
    public const string eventProfileTrophyGot = "Profile_Trophy_Got";
    public const string eventDebugAssertFailed = "Debug_Assert_Failed";
}
