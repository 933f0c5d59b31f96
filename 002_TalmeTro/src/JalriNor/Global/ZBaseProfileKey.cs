/*
 * Holds the constant strings for the profile file location and the keys read from that file.
 */
namespace JalriNor.Global
{
	public static class ZBaseProfileKey
	{
		/// <summary>
		/// This is a relative path, and its folder part matches profileParentPath.
		/// </summary>
		public const string mutableProfilesPath = "Profile/profiles.json";
		public const string profileParentPath = "Profile";
		public const string version = "version";
		public const string defaultProfileId = "default";
		public const string profilesArray = "profiles_array";
		public const string lastUsedProfile = "last_used_profile";
		public const string coreSectionPath = "core_section";
		public const string trophySection = "trophy_section";
		public const string trophyIsAchieved = "is_achieved";
		public const string protectedData = "protectedData";
	}
}
