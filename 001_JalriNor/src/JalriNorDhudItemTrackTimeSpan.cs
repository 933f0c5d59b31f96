/*
 * Shows a title next to a duration read from the getter and formatted as hours, minutes and
 * seconds.
 */
using System;
using UnityEngine;

public class JalriNorDhudItemTrackTimeSpan : JalriNorDhudItemBaseAtomic 
{
	private string _text;
	private Func<object, TimeSpan> _getter;
	public JalriNorDhudItemTrackTimeSpan(string itemId, object context, string text, Func<object, TimeSpan> getter):
		base(itemId, context)
	{
		_text = text;
		_getter = getter;
		this.height = 30;
	}
	
	protected override void DoAtomicDraw (int x, int y, GUISkin skin, bool isLocked)
	{
		const int LabelTitleWidth = 130;
		Rect rtLabelTitle = new Rect ( x, y, LabelTitleWidth, 30 );
		Rect rtLabelValue = new Rect ( rtLabelTitle.xMax + 10.0f, rtLabelTitle.yMin, 80, 30 );
		
		GUI.Label ( rtLabelTitle, _text, skin.label );
		
		// Hours come from TotalHours, so they keep counting past a day: 26 hours 5 minutes 3
		// seconds shows as 26:05:03. Locked items show 00:00:00.
		var value = isLocked ? new TimeSpan() : _getter(context);
		string formattedValue = string.Format("{0:00}:{1:00}:{2:00}", 
			(int)value.TotalHours, value.Minutes, value.Seconds);
		GUI.Label ( rtLabelValue, formattedValue, skin.GetStyle("label_value") );	
	}
}
