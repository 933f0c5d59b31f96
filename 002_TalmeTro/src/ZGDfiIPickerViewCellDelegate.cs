/// <summary>
/// Receives clicks and drags on a picker view's cells; each call passes the cell.
/// </summary>
internal interface ZGDfiIPickerViewCellDelegate
{
 void HandleClickOnCell(ZGDfiPickerViewCell cell);
 void HandleDragCell(ZGDfiPickerViewCell cell);
}
