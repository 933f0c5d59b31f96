/*
 * String keys whose values are the snake_case form of their field names, with the three level keys
 * grouped apart from the rest.
 */
using UnityEngine;

public static class ZEventKey
{
	public const string levelName = "level_name";
	public const string levelPack = "level_pack";
	public const string levelResult = "level_result";

	public const string version = "version";
	public const string profileId = "profile_id";
	public const string trophy = "trophy";
	public const string screenName = "screen_name";
	public const string popupName = "popup_name";
	public const string alertName = "alert_name";
}
