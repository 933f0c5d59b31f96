using System;
using UnityEngine;

/// <summary>
/// A button that calls its action with the context; a locked button does nothing.
/// </summary>
public class JalriNorDhudItemButton : JalriNorDhudItemBaseAtomic 
{
	private string _text;
	private Action<object> _action;
	
	public JalriNorDhudItemButton(string itemId, object context, string text, Action<object> action):
		base(itemId, context)
	{
		_text = text;
		_action = action;
		this.height = 30;
	}
	
	protected override void DoAtomicDraw (int x, int y, GUISkin skin, bool isLocked)
	{
		if (GUI.Button ( new Rect ( x, y, 220, height ), _text, skin.button ) && isLocked == false) 
		{
			_action(context);
		}
	}
}
