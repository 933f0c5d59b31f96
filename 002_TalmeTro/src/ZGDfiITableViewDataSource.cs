/// <summary>
/// Supplies a table view with its cell count and with the cell at each index.
/// </summary>
internal interface ZGDfiITableViewDataSource
{
 int numberOfCellsInTableView { get; }
 ZGDfiTableViewCell GetTableViewCell(ZGDfiTableView tableView, int index);
}
