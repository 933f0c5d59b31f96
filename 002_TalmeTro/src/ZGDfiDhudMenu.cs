/*
 * A node in a menu tree. It hands placement and visibility to its layout and keeps submenus by
 * name. Navigation goes to an IDelegate, which is asked to push a submenu or pop this menu. A
 * submenu button carries the submenu's name as its context, and a click looks that name up and
 * pushes the result. The back button pops this menu. layout and menuDelegate must be assigned
 * before any setup call or click.
 */
using UnityEngine;
using System.Collections.Generic;

using JalriNor.UnityAux;

internal class ZGDfiDhudMenu : MonoBehaviour {
	private string _menuName;
	private string _menuPath;
	private ZGDfiDhudLayout _layout;
	private IDelegate _menuDelegate;
	private bool _isShown = false;
	private Dictionary<string, ZGDfiDhudMenu> _submenus = new Dictionary<string, ZGDfiDhudMenu>();



	public string menuName {
		get { return _menuName; }
		set { _menuName = value; }
	}

	public string menuPath {
		get { return _menuPath; }
		set { _menuPath = value; }
	}

	public ZGDfiDhudLayout layout {
		get { return _layout; }
		set { _layout = value; }
	}

	public ZGDfiDhudMenu.IDelegate menuDelegate {
		get { return _menuDelegate; }
		set { _menuDelegate = value; }
	}

	public bool isShown {
		// Visibility comes from the layout, so showing the layout directly is reflected here.
		get { return layout.isShown; }
	}



	// Setup

	public void SetupLabelTitle(ZGDfiDhudItemLabel labelTitle) {
		layout.AddLabelTitle(labelTitle);
	}

	public void SetupButtonBack(ZGDfiDhudItemButton buttonBack) {
		// The button's action is set before it is handed to the layout.
		buttonBack.action = OnButtonBackClicked;
		layout.AddButtonBack(buttonBack);
	}

	/// <summary>
	/// submenu.menuName must already be set, because it becomes both the button's context and the
	/// dictionary key.
	/// </summary>
	public virtual void AddSubmenu(ZGDfiDhudItemButton button, ZGDfiDhudMenu submenu) {
		// Is sent to OnButtonForSubmenuClicked
		button.context = submenu.menuName;

		button.action = OnButtonForSubmenuClicked;
		AddItem(button);
		// A second submenu under the same menu name replaces the first.
		_submenus[submenu.menuName] = submenu;
	}

	/// <summary>
	/// TryGetValue leaves null when the name is missing, so unknown names give null rather than
	/// throwing.
	/// </summary>
	public virtual ZGDfiDhudMenu TryGetSubmenu(string submenuName) {
		ZGDfiDhudMenu submenu = null;
		_submenus.TryGetValue(submenuName, out submenu);
		return submenu;
	}

	public virtual ZGDfiDhudMenu GetSubmenu(string submenuName) {
		var submenu = TryGetSubmenu(submenuName);
		return submenu;
	}

	public virtual bool HasSubmenu(string submenuName) {
		bool val = _submenus.ContainsKey(submenuName);
		return val;
	}

	public virtual void AddItem(ZGDfiDhudItem item) {
		layout.AddItem(item);
	}



	// Calbacks

	private void OnButtonForSubmenuClicked(object context) {
		// NOTE: AddSubmenu(...) sends submenu name as context
		string submenuName = (string)context;
		var submenu = GetSubmenu(submenuName);
		// An unknown name reaches PushMenu as null.
		menuDelegate.PushMenu(submenu);
	}

	private void OnButtonBackClicked(object context) {
		menuDelegate.PopMenu(this);
	}



	// Presentation

	public void Show() {
		layout.Show();
	}

	public void Hide() {
		layout.Hide();
	}



	/// <summary>
	/// Implemented by whatever owns the menu stack; PopMenu gets the menu that asked to be closed.
	/// </summary>
	public interface IDelegate {
		void PushMenu(ZGDfiDhudMenu newTop);
		void PopMenu(ZGDfiDhudMenu curTop);
	}
}
