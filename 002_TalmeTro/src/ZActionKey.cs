// ------------------------------------------------------------------------------
//
// Description:	file contains different constants to describe some game part
//
// ------------------------------------------------------------------------------

public static class ZActionKey
{
	/// <summary>
	/// Each value is a const, so C# copies it into every caller at compile time, and a changed
	/// value reaches only code rebuilt against this class. Field names are camelCase while the
	/// values are lowercase snake_case.
	/// </summary>
	public const string currentTarget = "current_target";
	public const string nextTarget = "next_target";
	public const string uiActionName = "ui_action_name";
	public const string musicAction = "music_action";
	public const string self = "self";
	public const string parent = "parent";
	public const string keeper = "keeper";
	public const string target = "target";
	public const string heal = "heal";
	public const string damage = "damage";
	public const string multiplier = "multiplier";
	public const string sprite = "sprite";
	public const string duration = "duration";
}
