// ------------------------------------------------------------------------------
//
// Description:	file contains enumeration cursor modes
//
// ------------------------------------------------------------------------------

internal enum ZGDfiCursorMode
{
	/// <summary>
	/// Idle is zero and therefore the default mode.
	/// </summary>
	Idle,
	Single,
	Multiply
}
