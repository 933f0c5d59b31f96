/*
 * Receives cell clicks, and lets a cell read the selected cells and replace a cell by index.
 */
using System.Collections.Generic;


internal interface ZGDfiITableViewCellDelegate
{
 void HandleClickOnCell(ZGDfiTableViewCell cell);

 List< ZGDfiTableViewCell > selectedCells { get; }
 void ReplaceCell(int index, ZGDfiTableViewCell newCell);
}
