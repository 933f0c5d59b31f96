using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace JalriNor.Global.Dhud {
	/// <summary>
	/// Builds the Dhud menus from paths: "A/B/item" makes the menus A and A/B, each opened by a
	/// button in its parent, and puts the item, titled "item", in A/B. One menu is shown at a
	/// time, none until ShowDhud. A menu is locked while an unlock condition of it or of one of its
	/// parents is false. The menus belong to the scene, and the next scene starts a new tree.
	/// </summary>
	public class ZDhudMenuBuilder : JalriNorDhudMenu.IMenuDelegate {
		private const char _pathDelimiter = '/';
		private const string _skinName = "dhud_skin";
		
		private static ZDhudMenuBuilder _sharedInstance;
		
		private GUISkin _skin;
		private JalriNorDhudMenu _menuRoot;
		private JalriNorDhudMenu _curMenu;
		private Dictionary<JalriNorDhudMenu, List<Func<bool>>> _unlockConditions = new Dictionary<JalriNorDhudMenu, List<Func<bool>>>();
		
		public static ZDhudMenuBuilder sharedInstance {
			get {
				if (_sharedInstance == null || _sharedInstance._menuRoot == null) {
					_sharedInstance = new ZDhudMenuBuilder();
				}
				return _sharedInstance;
			}
		}
		
		private ZDhudMenuBuilder() {
			_skin = Resources.Load(_skinName, typeof(GUISkin)) as GUISkin;
			_menuRoot = CreateMenu(string.Empty, "DHUD", false);
			_curMenu = _menuRoot;
		}
		
		public void ShowDhud() {
			_curMenu.enabled = true;
		}
		
		#region JalriNorDhudMenu.IMenuDelegate
		
		public void PopMenu(JalriNorDhudMenu menu) {
			menu.enabled = false;
			_curMenu = menu.parentMenu;
			_curMenu.enabled = true;
		}
		
		public void HideDhud() {
			_curMenu.enabled = false;
		}
		
		public bool IsMenuLocked(JalriNorDhudMenu menu) {
			for (var itMenu = menu; itMenu != null; itMenu = itMenu.parentMenu) {
				List<Func<bool>> conditions;
				if (_unlockConditions.TryGetValue(itMenu, out conditions) && conditions.Any(x => x() == false)) {
					return true;
				}
			}
			return false;
		}
		
		#endregion
		
		public void AddMenu(string path) {
			SetupMenu(path.Split(_pathDelimiter));
		}
		
		public void AddUnlockCondition(string path, Func<bool> condition) {
			var menu = SetupMenu(path.Split(_pathDelimiter));
			if (_unlockConditions.ContainsKey(menu) == false) {
				_unlockConditions[menu] = new List<Func<bool>>();
			}
			_unlockConditions[menu].Add(condition);
		}
		
		public void AddLabel(string path) {
			AddItem(path, (itemId, text) => new JalriNorDhudItemLabel(itemId, text));
		}
		
		public void AddButton(string path, object context, Action<object> action) {
			AddItem(path, (itemId, text) => new JalriNorDhudItemButton(itemId, context, text, action));
		}
		
		public void AddEditBool(string path, object context, Func<object, bool> getter, Action<object, bool> setter) {
			AddItem(path, (itemId, text) => new JalriNorDhudItemSwitch(itemId, context, text, getter, setter));
		}
		
		public void AddEditFloat(string path, object context, Func<object, float> getter, Action<object, float> setter, float minValue, float maxValue) {
			AddItem(path, (itemId, text) => new JalriNorDhudItemNumberFloat(itemId, context, text, getter, setter, minValue, maxValue));
		}
		
		public void AddEditInt(string path, object context, Func<object, int> getter, Action<object, int> setter, int minValue, int maxValue) {
			AddItem(path, (itemId, text) => new JalriNorDhudItemNumberInt(itemId, context, text, getter, setter, minValue, maxValue));
		}
		
		public void AddTrackFloat(string path, object context, Func<object, float> getter) {
			AddItem(path, (itemId, text) => new JalriNorDhudItemTrackFloat(itemId, context, text, getter));
		}
		
		public void AddTrackInt(string path, object context, Func<object, int> getter) {
			AddItem(path, (itemId, text) => new JalriNorDhudItemTrackInt(itemId, context, text, getter));
		}
		
		public void AddTrackTimeSpan(string path, object context, Func<object, TimeSpan> getter) {
			AddItem(path, (itemId, text) => new JalriNorDhudItemTrackTimeSpan(itemId, context, text, getter));
		}
		
		/// <summary>
		/// The string item has no title of its own, so the title leads the value, e.g. "Srv: host".
		/// </summary>
		public void AddTrackString(string path, object context, Func<object, string> getter) {
			AddItem(path, (itemId, text) => new JalriNorDhudItemTrackString(itemId, context, xContext => text + " " + getter(xContext)));
		}
		
		/// <summary>
		/// The callbacks use -1 for no choice.
		/// </summary>
		public void AddRadioGroup(string path, object context, IEnumerable<string> items, bool allowNone, Func<object, int> funcCheck, Action<object, int> funcUpdate) {
			AddItem(path, (itemId, text) => new JalriNorDhudItemRadioGroup(itemId, context, text, items, allowNone,
				xContext => { int index = funcCheck(xContext); return index == -1 ? (int?)null : index; },
				(xContext, xIndex) => funcUpdate(xContext, xIndex ?? -1)));
		}
		
		private void AddItem(string path, Func<string, string, JalriNorDhudItem> createItem) {
			var parts = path.Split(_pathDelimiter);
			var menu = SetupMenu(parts.Take(parts.Length - 1));
			menu.AddItem(createItem(path, parts.Last()));
		}
		
		/// <summary>
		/// Returns the menu of the path, creating the missing menus on the way; a menu's id is its
		/// path.
		/// </summary>
		private JalriNorDhudMenu SetupMenu(IEnumerable<string> parts) {
			var menu = _menuRoot;
			var menuId = string.Empty;
			foreach (var part in parts) {
				menuId = (menuId.Length == 0) ? part : menuId + _pathDelimiter + part;
				if (menu.HasSubmenu(menuId) == false) {
					var submenu = CreateMenu(menuId, part, true);
					menu.AddSubmenu(submenu);
					menu.AddItem(new JalriNorDhudItemButton(menuId, submenu, part, OpenMenu));
				}
				menu = menu.GetSubmenu(menuId);
			}
			return menu;
		}
		
		private JalriNorDhudMenu CreateMenu(string menuId, string title, bool shouldShowBack) {
			var menu = JalriNorDhudMenu.Create(menuId, title, shouldShowBack, _skin);
			menu.menuDelegate = this;
			menu.enabled = false;
			return menu;
		}
		
		private void OpenMenu(object context) {
			_curMenu.enabled = false;
			_curMenu = (JalriNorDhudMenu)context;
			_curMenu.enabled = true;
		}
	}
}
