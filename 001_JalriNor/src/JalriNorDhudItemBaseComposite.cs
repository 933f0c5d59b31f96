using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An item made of stacked items; a page break may fall between them. Its height is the sum of
/// theirs.
/// </summary>
public abstract class JalriNorDhudItemBaseComposite : JalriNorDhudItem {
	protected JalriNorDhudItemBaseComposite(string itemId, object context):
		base(itemId, context)
	{
	}
	
	public override bool isAtomic {
		get { return false; }
	}
	
	/// <summary>
	/// Skips the items above cursorY and draws the next ones while they fit. An item that starts
	/// below cursorY leaves a gap at the top, so heightDiff always counts from cursorY.
	/// </summary>
	public override void Draw(int x, int y, int cursorY, int roomLeft, GUISkin skin, bool isLocked, out int heightDiff, out bool isEndOfList) {
		heightDiff = 0;
		isEndOfList = true;
		int itemY = 0;
		foreach (var item in EnItems()) {
			if (itemY >= cursorY) {
				int top = itemY - cursorY;
				int itemHeightDiff;
				item.Draw(x, y + top, 0, roomLeft - top, skin, isLocked, out itemHeightDiff, out isEndOfList);
				heightDiff = top + itemHeightDiff;
				if (isEndOfList == false) {
					break;
				}
			}
			itemY += item.height;
		}
	}
	
	protected abstract IEnumerable<JalriNorDhudItem> EnItems();
}
