/*
 * Lists the player presence states Offline, Menu and InMatch, with values from 0 to 2.
 */
namespace TalmeTro
{
	internal enum ZPlayerStatus
	{
		Offline,
		Menu,
		InMatch
	}
}
