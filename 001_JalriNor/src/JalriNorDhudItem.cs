using UnityEngine;

/// <summary>
/// An item of a Dhud menu. A page draws it from cursorY, its own offset where the previous page
/// stopped, within roomLeft pixels; heightDiff is the height drawn and isEndOfList is false when
/// the item was cut off and goes on on the next page.
/// </summary>
public abstract class JalriNorDhudItem {
	private string _itemId;
	private object _context;
	private int _height;
	
	protected JalriNorDhudItem(string itemId, object context) {
		_itemId = itemId;
		_context = context;
	}
	
	public string itemId {
		get { return _itemId; }
	}
	
	public object context {
		get { return _context; }
	}
	
	public int height {
		get { return _height; }
		protected set { _height = value; }
	}
	
	/// <summary>
	/// An atomic item is drawn whole or not at all.
	/// </summary>
	public abstract bool isAtomic { get; }
	
	public abstract void Draw(int x, int y, int cursorY, int roomLeft, GUISkin skin, bool isLocked, out int heightDiff, out bool isEndOfList);
	
	public void Draw(int x, int y, int cursorY, int roomLeft, GUISkin skin, bool isLocked) {
		int heightDiff;
		bool isEndOfList;
		Draw(x, y, cursorY, roomLeft, skin, isLocked, out heightDiff, out isEndOfList);
	}
}
