/// <summary>
/// Supplies a picker view with its cell count and with the cell at each index.
/// </summary>
internal interface ZGDfiIPickerViewDataSource
{
 int numberOfCellsInPickerView { get; }
 ZGDfiPickerViewCell GetPickerViewCell(
  ZGDfiPickerView pickerView, int index);
}
