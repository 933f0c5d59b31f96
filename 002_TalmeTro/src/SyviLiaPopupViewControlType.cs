/// <summary>
/// Kinds of controls a popup view can contain, with None at 0.
/// </summary>
internal enum SyviLiaPopupViewControlType
{
 None,
 Title,
 Message,
 Icon,
 Btn
}
