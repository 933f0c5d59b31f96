/*
 * Shared layout constants: a key binding, a height factor, item sizes and spacings, a scrollbar
 * width and two style names.
 */
using UnityEngine;

public static class JalriNorDhudConst
{
	public const KeyCode kbBtnPassword = KeyCode.Home;
	public const float heightFactor = 0.8F;
	public const int layoutWidth = 220;
	public const int baseItemHeight = 30;
	public const int baseItemSpacingX = 10;
	public const int baseItemSpacingY = 8;
	public const int numberBtnReboundWidth = 40;
	public const int trackLblValueWidth = 60;
	public const int trackTimeSpanLblValueWidth = 80;
	public const int switchLblX = 30;
	public const int twoColumnBtnWidth = 105;
	/// <summary>
	/// Second column's x is button width plus spacing: 105 + 10 = 115.
	/// </summary>
	public const int twoColumnX2 = twoColumnBtnWidth + baseItemSpacingX;
	
	public const int verticalScrollbarWidth = 20;
	
	public const string styleLabelValue = "label_value";
	public const string styleLabelLogView = "label_log_view";
}

// EOF
