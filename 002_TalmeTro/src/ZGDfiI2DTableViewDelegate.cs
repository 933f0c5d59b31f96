/*
 * Approves each selection through the out flag and hears of selection changes.
 */
using UnityEngine;

internal interface ZGDfiI2DTableViewDelegate
{
	void OnTrySelectCell(ZGDfi2DTableView tableView, IndexPath indexPath, out bool shouldBeSelected);
	void OnDidTableChangeSelection(ZGDfi2DTableView tableView);
}
