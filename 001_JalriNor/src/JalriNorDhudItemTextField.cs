/*
 * Shows a title label above a single-line text field bound to a string getter and setter on the
 * item's context.
 */
using System;
using UnityEngine;

public class JalriNorDhudItemTextField : JalriNorDhudItemBaseAtomic 
{
	private JalriNorDhudItemLabel _lblTitle;
	private Func<object, string> _getter;
	private Action<object, string> _setter;
	public JalriNorDhudItemTextField(string itemId, object context, 
		string title, Func<object, string> getter, Action<object, string> setter):
		base(itemId, context)
	{
		_lblTitle = new JalriNorDhudItemLabel(itemId, title);
		_setter = setter;
		_getter = getter;
		this.height = _lblTitle.height + 30;
	}
	
	protected override void DoAtomicDraw (int x, int y, GUISkin skin, bool isLocked)
	{
		_lblTitle.Draw(x, y, 0, _lblTitle.height, skin, isLocked);
		
		Rect rtField = new Rect(x, y + _lblTitle.height, 220, 30);
		// A null from the getter is shown as an empty string.
		string curValue = isLocked ? "" : _getter(context) ?? "";
		string newValue = GUI.TextField ( rtField, curValue, skin.textField );
		// While locked, typed edits are discarded, so the setter is never called.
		if (isLocked) {
			newValue = curValue;
		}
		if (newValue != curValue) 
		{
			_setter(context, newValue);	
		}
	}
}
