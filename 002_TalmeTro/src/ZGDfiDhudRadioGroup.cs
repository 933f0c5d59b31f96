/*
 * Menu variant that holds mutually exclusive switches. Submenus are switched off, and every item
 * must be a ZGDfiDhudItemSwitch, or the cast in AddItem throws. Checking a switch unchecks the one
 * selected before it, and unchecking clears the selection. After every change, action is called
 * with the selected index, or null, and context. Indices follow the order switches were added.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using JalriNor.UnityAux;



internal class ZGDfiDhudRadioGroup : ZGDfiDhudMenu {
	private System.Action<int?, object> _action;
	private object _context;

	private int? _selectedIndex = null;
	private IList<ZGDfiDhudItemSwitch> _items = new List<ZGDfiDhudItemSwitch>();






	public System.Action<int?, object> action {
		get { return _action; }
		set { _action = value; }
	}

	public object context {
		get { return _context; }
		set { _context = value; }
	}



	// From ZGDfiDhudMenu:

	public override void AddSubmenu(ZGDfiDhudItemButton button, ZGDfiDhudMenu submenu) {

	}

	public override ZGDfiDhudMenu TryGetSubmenu(string submenuName) {
		return null;
	}

	public override ZGDfiDhudMenu GetSubmenu(string submenuName) {
		return null;
	}

	public override bool HasSubmenu(string submenuName) {
		return false;
	}

	public override void AddItem(ZGDfiDhudItem item) {
		// The cast throws InvalidCastException for any other item type.
		AddSwitch((ZGDfiDhudItemSwitch)item);
	}



	// Switches

	public void OnSwitchStateChange(int switchIndex, bool isChecked) {
		if(isChecked) {
			if(_selectedIndex != null) {
				_items[(int)_selectedIndex].isChecked = false;
			}
			_selectedIndex = switchIndex;
		} else { 
			_selectedIndex = null;
		}

		// action must be set before any switch changes; it receives null when nothing is selected.
		_action(_selectedIndex, _context);
	}



	// Utility

	private void AddSwitch(ZGDfiDhudItemSwitch item) {
		if(item.isChecked) {
			// A switch added already checked becomes the selection; a later checked one replaces
			// the index without unchecking the earlier one.
			_selectedIndex = _items.Count;
		}

		_items.Add(item);

		layout.AddItem(item);
	}
}
