/*
 * Holds the action name strings for showing, hiding and switching screens, popups, alerts and
 * their backgrounds.
 */
namespace JalriNor.Global
{
	public static class ZUiActionName
	{
	 /// <summary>
	 /// Each group has a show, a hide and a switch name. Every value is its member name written in
	 /// snake case.
	 /// </summary>
	 public const string screenHide = "screen_hide";
	 public const string screenShow = "screen_show";
	 public const string screenSwitch = "screen_switch";
	 
	 public const string popupShow = "popup_show";
	 public const string popupHide = "popup_hide";
	 public const string popupSwitch = "popup_switch";
	 
	 /// <summary>
	 /// Popup and alert backgrounds have their own names, separate from the popup and alert names.
	 /// </summary>
	 public const string popupBackgroundShow = "popup_background_show";
	 public const string popupBackgroundHide = "popup_background_hide";
	 public const string popupBackgroundSwitch = "popup_background_switch";
	 
	 public const string alertShow = "alert_show";
	 public const string alertHide = "alert_hide";
	 public const string alertSwitch = "alert_switch";
	 
	 public const string alertBackgroundShow = "alert_background_show";
	 public const string alertBackgroundHide = "alert_background_hide";
	 public const string alertBackgroundSwitch = "alert_background_switch";
	}
}
