/*
 * Draws a checkbox with its text to the right, reading and writing a bool through the getter and
 * setter on the item's context.
 */
using System;
using UnityEngine;

public class JalriNorDhudItemSwitch : JalriNorDhudItemBaseAtomic 
{
	private string _text;
	private Func<object, bool> _getter;
	private Action<object, bool> _setter;
	
	public JalriNorDhudItemSwitch(string itemId, object context, string text, Func<object, bool> getter, Action<object, bool> setter):
		base(itemId, context)
	{
		_text = text;
		_getter = getter;
		_setter = setter;
		this.height = 30;
	}
	
	protected override void DoAtomicDraw (int x, int y, GUISkin skin, bool isLocked)
	{
		Rect rtLabel = new Rect ( x + 30, y, 190, height );
		GUI.Label ( rtLabel, _text, skin.label );
		
		// The toggle rectangle also covers the label, so clicking the text flips it too. When
		// locked it shows unchecked without calling the getter.
		Rect rtToggle = new Rect ( x, y, 220, height );
		bool curChecked = isLocked ? false : _getter(context);
		bool newChecked = GUI.Toggle ( rtToggle, curChecked, string.Empty, skin.toggle );
		if (curChecked != newChecked) 
		{
			_setter(context, newChecked);
		}		
	}
}
