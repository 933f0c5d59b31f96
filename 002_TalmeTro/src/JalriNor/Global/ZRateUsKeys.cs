/*
 * Holds the string keys for rating-prompt settings and state.
 */
namespace JalriNor.Global
{
	public static class ZRateUsKeys
	{
		/// <summary>
		/// The keys from dayPostponedTo onward share a rateus_ prefix. The three keys above them do
		/// not.
		/// </summary>
		public const string iOsAppId = "ios_app_id";
		public const string androidAppId = "android_app_id";
		public const string postponingDays = "postponing_days";
		public const string dayPostponedTo = "rateus_day_postponed_to";
		public const string isSkipped = "rateus_is_skipped";
		public const string isRated = "rateus_is_rated";
		public const string isPostponed = "rateus_is_postponed";
	}
}
