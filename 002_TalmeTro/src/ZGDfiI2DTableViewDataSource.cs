/*
 * Supplies the column count, the cell count of each column and the cell for each index path.
 */
using UnityEngine;

internal interface ZGDfiI2DTableViewDataSource
{
	int numberOfColumnsInTableView { get; }
	
	int GetNumberOfCellsInColumn(int columnIndex);
	ZGDfi2DTableViewCell GetTableViewCellForRowAtIndexPath(ZGDfi2DTableView tableView, IndexPath indexPath);
}
