/// <summary>
/// Receives taps and drags coming from individual picker cells.
/// </summary>
internal interface SyviLiaIPickerViewCellDelegate
{
 void HandleClickOnCell(SyviLiaPickerViewCell cell);
 void HandleDragCell(SyviLiaPickerViewCell cell);
}
