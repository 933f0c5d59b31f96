/// <summary>
/// Told when a picker view's selection changes and when its scrolling starts and ends.
/// </summary>
internal interface ZGDfiIPickerViewDelegate
{
 void OnDidPickerChangeSelection(ZGDfiPickerView pickerView);
 void OnScrollBegin();
 void OnScrollEnd();
}
