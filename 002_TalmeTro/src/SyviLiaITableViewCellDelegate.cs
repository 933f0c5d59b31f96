using System.Collections.Generic;


/// <summary>
/// Cells report taps here, and the table owner can swap a cell at a given index.
/// </summary>
internal interface SyviLiaITableViewCellDelegate
{
 void HandleClickOnCell(SyviLiaTableViewCell cell);

 List< SyviLiaTableViewCell > selectedCells { get; }
 void ReplaceCell(int index, SyviLiaTableViewCell newCell);
}
