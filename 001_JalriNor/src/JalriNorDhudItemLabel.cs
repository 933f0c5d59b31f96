/*
 * A fixed 220 by 30 line of text with no context. Because it is atomic, it is drawn only on a page
 * with at least 30 pixels of room left.
 */
using UnityEngine;

/// <summary>
/// A line of text.
/// </summary>
public class JalriNorDhudItemLabel : JalriNorDhudItemBaseAtomic 
{
	private string _text;
	
	public JalriNorDhudItemLabel(string itemId, string text):
		base(itemId, null)
	{
		_text = text;
		this.height = 30;
	}
	
	protected override void DoAtomicDraw (int x, int y, GUISkin skin, bool isLocked)
	{
		GUI.Label ( new Rect ( x, y, 220, height ), _text, skin.label );
	}
}
