/// <summary>
/// Told when the picker selection changes and when scrolling starts and stops.
/// </summary>
internal interface SyviLiaIPickerViewDelegate
{
 void OnDidPickerChangeSelection(SyviLiaPickerView pickerView);
 void OnScrollBegin();
 void OnScrollEnd();
}
