/*
 * Builds a scrolling Unity IMGUI menu panel: Create makes a GameObject carrying the component,
 * AddItem and AddSubmenu fill it, and OnGUI redraws it each GUI pass. Each pass draws a 220-wide
 * box 80% of screen height, with a title, Back/Hide buttons and an Up/Down row, then draws items
 * from the saved scroll position until room runs out. Up and Down only change that position, and
 * the change shows on the next pass. Back and Hide are handed to the delegate, which also reports
 * whether items are locked.
 */
using UnityEngine;
using JalriNor.Unity3d;
using JalriNor.DotNet;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class JalriNorDhudMenu : MonoBehaviour {
	
	public interface IMenuDelegate {
		void PopMenu(JalriNorDhudMenu menu);
		void HideDhud();
		bool IsMenuLocked(JalriNorDhudMenu menu);
	}
	
	private string _menuId;
	private string _menuTitle;
	private bool _shouldShowBack;
	private GUISkin _skin;
	private JalriNorDhudMenu.IMenuDelegate _menuDelegate;
	private JalriNorDhudMenu _parentMenu;
	private List<JalriNorDhudItem> _items = new List<JalriNorDhudItem>();
	private Dictionary<string, JalriNorDhudMenu> _submenus = new Dictionary<string, JalriNorDhudMenu>();
	
	/// <summary>
	/// Scroll position: the index of the first item drawn, and how many pixels of that item are
	/// already scrolled past.
	/// </summary>
	private int _firstDrawnIndex;
	private int _firstDrawnCursorY;
	
	public string menuId {
		get { return _menuId; }
	}
	
	public string menuTitle {
		get { return _menuTitle; }
	}
	
	public JalriNorDhudMenu.IMenuDelegate menuDelegate {
		get { return _menuDelegate; }
		set { _menuDelegate = value; }
	}
	
	public JalriNorDhudMenu parentMenu {
		get { return _parentMenu; }
		set { _parentMenu = value; }
	}
	
	public IEnumerable<JalriNorDhudItem> items {
		get { return _items; }
	}
	
	public static JalriNorDhudMenu Create(
		string menuId, 
		string menuTitle, 
		bool shouldShowBack, 
		GUISkin skin)
	{
		GameObject go = new GameObject(menuTitle);
		JalriNorDhudMenu menu = go.AddComponent<JalriNorDhudMenu>();
		menu._menuId = menuId;
		// Stored through skin.box.TrimStringFromRight with 220, the same width OnGUI gives the
		// title box.
		menu._menuTitle = skin.box.TrimStringFromRight(menuTitle, 220);
		menu._shouldShowBack = shouldShowBack;
		menu._skin = skin;
		return menu;
	}
	
	void OnGUI() {
		
		int menuHeight = (int)(Screen.height * 0.8f); 
		int curY = 0;
		
		bool isMenuLocked = _menuDelegate != null && _menuDelegate.IsMenuLocked(this);
		
		//[Title]
		GUI.Box(new Rect(0, 0, 220, menuHeight), _menuTitle, _skin.box);
		curY += 30;
		
		//[Up, Down, Back, & Hide]
		if (_shouldShowBack) {
			if (GUI.Button(new Rect(0, curY, 105, 30), "Back", _skin.button)) {
				if (_menuDelegate != null) {
					_menuDelegate.PopMenu(this);
				}
			}
		}
		
		if (GUI.Button(new Rect(115, curY, 105, 30), "Hide", _skin.button)) {
			if (_menuDelegate != null) {
				_menuDelegate.HideDhud();
			}
		}
		
		curY += 30;
		
		// Items start at 98: 30 for the title, 30 for Back/Hide, 30 for Up/Down and an 8 margin.
		int upDownY = curY;
		curY += 30;
		
		//[Margin]
		curY += 8;
		
		if (_firstDrawnIndex > 0 || _firstDrawnCursorY > 0) {
			if (GUI.Button(new Rect(0, upDownY, 105, 30), "Up", _skin.button)) {
				int roomLeft = menuHeight - curY;
				if (_firstDrawnCursorY > 0) {
					int drawCursorYCount = System.Math.Min(_firstDrawnCursorY, roomLeft);
					_firstDrawnCursorY -= drawCursorYCount;
					roomLeft -= drawCursorYCount;
					roomLeft -= 8;
				}
					
				// Walks back one page, charging each earlier item its height plus an 8 gap. With a
				// 600 screen, roomLeft is 480 - 98 = 382. If an earlier non-atomic item of height
				// 500 doesn't fit, it becomes first with 500 - 382 = 118 pixels hidden. An atomic
				// item that doesn't fit stops the walk without being added.
				for (; roomLeft > 0 && _firstDrawnIndex > 0; roomLeft -= 8) {
					int previousIndex = _firstDrawnIndex - 1;
					if (roomLeft < _items[previousIndex].height) {
						if (_items[previousIndex].isAtomic == false) { 
							_firstDrawnIndex = previousIndex;
							_firstDrawnCursorY = _items[previousIndex].height - roomLeft;
						}
						break;
					}
					
					_firstDrawnIndex = previousIndex;
					roomLeft -= _items[previousIndex].height;
				}
			}
		}
		
		int lastDrawnIndex = 0;
		int heightDiff = 0;
		// Only the first drawn item starts partway in, so later items reset this to 0.
		int firstDrawnCursorY = _firstDrawnCursorY;
		bool isEndOfList = true;
		for (lastDrawnIndex = _firstDrawnIndex; lastDrawnIndex < _items.Count; ++lastDrawnIndex) {
			
			if (lastDrawnIndex != _firstDrawnIndex) {
				firstDrawnCursorY = 0;
			}
			
			var roomLeft = menuHeight - curY;
			_items[lastDrawnIndex].Draw(0, curY, firstDrawnCursorY, roomLeft, _skin, isMenuLocked, out heightDiff, out isEndOfList);
			
			curY += (heightDiff + 8);
			// An item that reports it didn't reach its end ends the pass, since the space is used
			// up.
			if (isEndOfList == false) {
				break;
			}
		}
		
		//[Show up down only if]
		if (lastDrawnIndex < _items.LastIndex() || isEndOfList == false) {
			if (GUI.Button(new Rect(115, upDownY, 105, 30), "Down", _skin.button)) {
				// If the last item was drawn to its end, Down starts at the next item. Otherwise
				// Down keeps that item and adds the height it just drew to its scrolled-past
				// offset.
				if (isEndOfList) {
					_firstDrawnIndex = lastDrawnIndex + 1;
					_firstDrawnCursorY = 0;
				} else {
					_firstDrawnIndex = lastDrawnIndex;
					_firstDrawnCursorY = firstDrawnCursorY + heightDiff;
				}
			}
		}
	}
	
	public void AddItem(JalriNorDhudItem item) {
		_items.Add(item);
	}
	
	public void RemoveItem(string itemId) {
		int idx = _items.FindIndex(x => x.itemId == itemId);
		// An unknown id gives -1, so RemoveAt throws ArgumentOutOfRangeException.
		_items.RemoveAt(idx);
	}
	
	public JalriNorDhudItem GetItem(string itemId) {
		// First throws InvalidOperationException when no item has this id.
		JalriNorDhudItem item = _items.First(x => x.itemId == itemId);
		return item;
	}
	
	public bool HasItem(string itemId) {
		bool hasItem = _items.Any(x => x.itemId == itemId);
		return hasItem;
	}
	
	public void ReorderItem(string itemId, int newIndex) {
		int oldIndex = _items.FindIndex(x => x.itemId == itemId);
		if (oldIndex == newIndex) { return; }
		
		JalriNorDhudItem t = _items[oldIndex];
		_items.RemoveAt(oldIndex);
		// newIndex counts positions after the item has been removed.
		_items.Insert(newIndex, t);
	}
	
	public void AddSubmenu(JalriNorDhudMenu submenu) {
		// A submenu already stored under the same id is replaced and keeps its parentMenu.
		_submenus[submenu.menuId] = submenu;
		submenu.parentMenu = this;
	}
	
	public void RemoveSubmenu(string menuId) {
		// Throws KeyNotFoundException for an unknown id before anything is removed.
		_submenus[menuId].parentMenu = null;
		_submenus.Remove(menuId);
	}
	
	public bool HasSubmenu(string menuId) {
		bool hasSubmenu = _submenus.ContainsKey(menuId);
		return hasSubmenu;
	}
	
	public JalriNorDhudMenu GetSubmenu(string menuId) {
		var submenu = _submenus[menuId];
		return submenu;
	}
}
