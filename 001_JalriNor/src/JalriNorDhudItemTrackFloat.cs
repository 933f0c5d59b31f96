/*
 * Shows a read-only title and a formatted float value side by side, with the value in the skin's
 * label_value style.
 */
using System;
using UnityEngine;

public class JalriNorDhudItemTrackFloat : JalriNorDhudItemBaseAtomic 
{
	private string _text;
	private Func<object, float> _getter;
	public JalriNorDhudItemTrackFloat(string itemId, object context, string text, Func<object, float> getter):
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

		float value = isLocked ? 0.0f : _getter(context);
		string formattedValue = FormatFloat(value);
		GUI.Label ( rtLabelValue, formattedValue, skin.GetStyle("label_value") );
	}
	
	/// <summary>
	/// Magnitudes below 1 get three decimals, so 0.25 gives 0.250. Other values below 1000,
	/// negatives included, get two, so 12.5 gives 12.50. Larger values use scientific form, so 1500
	/// gives 1.5E03.
	/// </summary>
	private string FormatFloat(float num)
	{
		string text = null;
		if (Mathf.Abs(num) < 1.0f) {
			text = num.ToString("F3");	
		} else if (num < 1000.0f) {
			text = num.ToString("F2");
		} else {
			text = num.ToString("0.#E-00");
		}
		return text;
	}
}
