/// <summary>
/// Supplies the picker's cells by index, from 0 up to numberOfCellsInPickerView minus one.
/// </summary>
internal interface SyviLiaIPickerViewDataSource
{
 int numberOfCellsInPickerView { get; }
 SyviLiaPickerViewCell GetPickerViewCell(
  SyviLiaPickerView pickerView, int index);
}
