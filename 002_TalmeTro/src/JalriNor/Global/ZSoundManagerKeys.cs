/*
 * Holds the string keys for the music volume and the effects volume.
 */
namespace JalriNor.Global
{
	internal static class ZSoundManagerKeys
	{
		public const string baseMusicVolume = "base_music_volume";
		public const string sfxVolume = "sfx_volume";
	}
}
