/*
 * Names of game-wide events as string constants: level, profile, app rating, trophy and screen,
 * popup and alert visibility events, then app lifecycle events. Two values differ from their field
 * names, since levelEnded holds level_finished and configPresetSet holds config_updated, so search
 * by value when tracing a listener.
 */
using UnityEngine;

public static class ZEvent
{
    public const string levelStarted = "level_started";
    public const string levelEnded = "level_finished";
    public const string configPresetSet = "config_updated";
    public const string profileSet = "profile_set";
    public const string profileUnset = "profile_unset";
    public const string profileCreated = "profile_created";
    public const string profileRemoved = "profile_removed";
    public const string appRated = "app_rated";
    public const string appRatePostponed = "app_rate_postponed";
    public const string appRateSkipped = "app_rate_skipped";
    public const string trophyAchieved = "trophy_achieved";
    public const string screenShown = "screen_shown";
    public const string screenHidden = "screen_hidden";
    public const string popupShown = "popup_shown";
    public const string popupHidden = "popup_hidden";
    public const string alertShown = "alert_shown";
    public const string alertHidden = "alert_hidden";
    
    public const string appLaunch = "app_launch";
    public const string appEnterBackground = "app_enter_background";
    public const string appEnterForeground = "app_enter_foreground";
}
