// ------------------------------------------------------------------------------
//
// Description:	file contains enumeration cursor numbers
//
// ------------------------------------------------------------------------------

internal enum ZGDfiCursorNum
{
	/// <summary>
	/// CursorCommon is zero; Cursor0 to Cursor3 get values one to four.
	/// </summary>
	CursorCommon,
	Cursor0,
	Cursor1,
	Cursor2,
    Cursor3
}
