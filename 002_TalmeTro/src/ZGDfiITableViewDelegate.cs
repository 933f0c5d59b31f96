/// <summary>
/// Asked whether a table cell index may be selected, then told when the selection changes.
/// </summary>
internal interface ZGDfiITableViewDelegate
{
 void OnTrySelectCell(ZGDfiTableView tableView,
  int index, out bool shouldBeSelected);

 void OnDidTableChangeSelection(ZGDfiTableView tableView);
}
