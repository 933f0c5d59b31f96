/*
 * Lets a cell read the current selection and report clicks back.
 */
using UnityEngine;
using System.Collections.Generic;

internal interface ZGDfiI2DTableViewCellDelegate
{
	List<ZGDfi2DTableViewCell> selectedCells { get; }

	void HandleClickOnCell(ZGDfi2DTableViewCell cell);
}
