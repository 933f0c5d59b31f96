/// <summary>
/// The gamepad key codes of the UI: select, and the four directions (see ZGDfiGamepadKeyUtility).
/// </summary>
internal enum ZGDfiGamepadKeyCode
{
	select = 0,
	up = 11,
	down = 12,
	left = 13,
	right = 14,
}
