/*
 * Holds constant keys and the relative path of the config file. The folder part of that path
 * equals mutableConfigParentPath.
 */
namespace JalriNor.Global
{
	internal static class ZConfigBaseKey
	{
		public const string mutableConfigPath = "Config/config.json";
		public const string mutableConfigParentPath = "Config";
		public const string defaultSegmentKey = "default";
		public const string version = "version";
		public const string protectedData = "protectedData";
	}
}
