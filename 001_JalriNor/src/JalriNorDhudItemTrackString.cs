/*
 * Shows one line of text from the getter, or the word Locked while the item is locked, in which
 * case the getter is not called.
 */
using System;
using UnityEngine;

public class JalriNorDhudItemTrackString : JalriNorDhudItemBaseAtomic 
{
	private Func<object, string> _getter;
	public JalriNorDhudItemTrackString(string itemId, object context, Func<object, string> getter):
		base(itemId, context)
	{
		_getter = getter;
		this.height = 30;
	}
	
	protected override void DoAtomicDraw (int x, int y, GUISkin skin, bool isLocked)
	{
		Rect rtLabel = new Rect ( x, y, 220, 30 );
		string text = isLocked ? "Locked" : _getter(context);
		GUI.Label ( rtLabel, text, skin.label );
	}
}
