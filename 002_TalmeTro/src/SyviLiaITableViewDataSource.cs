/// <summary>
/// Supplies table cells by index, from 0 up to numberOfCellsInTableView minus one.
/// </summary>
internal interface SyviLiaITableViewDataSource
{
 int numberOfCellsInTableView { get; }
 SyviLiaTableViewCell GetTableViewCell(SyviLiaTableView tableView, int index);
}
