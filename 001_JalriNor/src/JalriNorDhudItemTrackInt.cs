/*
 * Shows a read-only title and an integer value side by side, with the value in the skin's
 * label_value style.
 */
using System;
using UnityEngine;

public class JalriNorDhudItemTrackInt : JalriNorDhudItemBaseAtomic 
{
	private string _text;
	private Func<object, int> _getter;
	public JalriNorDhudItemTrackInt(string itemId, object context, string text, Func<object, int> getter):
		base(itemId, context)
	{
		_text = text;
		_getter = getter;
		this.height = 30;
	}
	
	protected override void DoAtomicDraw (int x, int y, GUISkin skin, bool isLocked)
	{
		const int LabelTitleWidth = 150;
		Rect rtLabelTitle = new Rect ( x, y, LabelTitleWidth, 30 );
		Rect rtLabelValue = new Rect ( rtLabelTitle.xMax + 10.0f, rtLabelTitle.yMin, 60, 30 );
		
		GUI.Label ( rtLabelTitle, _text, skin.label );

		// Locked items show 0 without calling the getter.
		int value = isLocked ? 0 : _getter(context);
		string formattedValue = FormatInt(value);
		GUI.Label ( rtLabelValue, formattedValue, skin.GetStyle("label_value") );
	}
	
	/// <summary>
	/// Values below one million, including every negative, print in full. Larger values switch to
	/// scientific form, so 2500000 gives 2.5E06.
	/// </summary>
	private string FormatInt(int num)
	{
		string text = null;
		if (num < 1000000) {
			text = num.ToString();
		} else {
			text = num.ToString("0.#E-00");
		}
		return text;		
	}
}
