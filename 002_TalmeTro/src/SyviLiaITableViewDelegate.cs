/// <summary>
/// OnTrySelectCell can refuse a selection through its out parameter before the selection changes.
/// </summary>
internal interface SyviLiaITableViewDelegate
{
 void OnTrySelectCell(SyviLiaTableView tableView,
  int index, out bool shouldBeSelected);

 void OnDidTableChangeSelection(SyviLiaTableView tableView);
}
