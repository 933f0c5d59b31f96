/*
 * Holds the notification key string for the daily reward.
 */
namespace TalmeTro
{
 public static class ZNotificationKeys
 {
  public const string dailyReward = "daily_reward";
 }
}
