using UnityEngine;

/// <summary>
/// An item drawn whole when its height fits in the room left, otherwise left for the next page.
/// </summary>
public abstract class JalriNorDhudItemBaseAtomic : JalriNorDhudItem {
	protected JalriNorDhudItemBaseAtomic(string itemId, object context):
		base(itemId, context)
	{
	}
	
	public override bool isAtomic {
		get { return true; }
	}
	
	public override void Draw(int x, int y, int cursorY, int roomLeft, GUISkin skin, bool isLocked, out int heightDiff, out bool isEndOfList) {
		heightDiff = 0;
		isEndOfList = height <= roomLeft;
		if (isEndOfList) {
			DoAtomicDraw(x, y, skin, isLocked);
			heightDiff = height;
		}
	}
	
	protected abstract void DoAtomicDraw(int x, int y, GUISkin skin, bool isLocked);
}
