/// <summary>
/// Kinds of control a popup view has, None included.
/// </summary>
internal enum ZGDfiPopupViewControlType
{
 None,
 Title,
 Message,
 Icon,
 Btn
}
