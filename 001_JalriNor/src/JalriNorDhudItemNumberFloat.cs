/*
 * Edits a float with a slider drawn beneath a JalriNorDhudItemTrackFloat row that shows the same
 * getter's value. Each draw reads the value and may reset the slider bounds through Rebound. It
 * then calls the setter only if the slider moved. The bounds persist between draws and replace the
 * constructor's range once Rebound has run.
 */
using System;
using System.Linq;
using JalriNor;
using UnityEngine;

public class JalriNorDhudItemNumberFloat : JalriNorDhudItemBaseAtomic 
{
	private JalriNorDhudItem _itemTrack;
	private Func<object, float> _getter;
	private Action<object, float> _setter;
	private float _minValue;
	private float _maxValue;	
	
	public JalriNorDhudItemNumberFloat(string itemId, object context, string text, 
		Func<object, float> getter, Action<object, float> setter, float minValue, float maxValue):
		base(itemId, context)
	{
		_itemTrack = new JalriNorDhudItemTrackFloat(itemId + "_track", context, text, getter);
		_getter = getter;
		_setter = setter;
		_minValue = minValue;
		_maxValue = maxValue;
		// The height is the track row plus one 30-pixel row for the slider and the button.
		this.height = _itemTrack.height + 30;
	}
	
	protected override void DoAtomicDraw (int x, int y, GUISkin skin, bool isLocked)
	{
		const int HSliderWidth = 170;
		Rect rtSlider = new Rect ( x, y + _itemTrack.height, HSliderWidth, 30 );
		Rect rtRebound = new Rect ( rtSlider.xMax + 10.0f, rtSlider.yMin, 40, 30 );
		
		_itemTrack.Draw(x, y, 0, _itemTrack.height, skin, isLocked);
		// When locked, the getter is skipped and zero is used.
		float curValue = isLocked ? 0.0f : _getter(context);
		// Bounds are reset on the button press, when ZMath.BoundII rejects the current value, or
		// when min equals max.
		if (GUI.Button(rtRebound, "<.>", skin.button) ||
			!ZMath.BoundII(curValue, _minValue, _maxValue) || _minValue == _maxValue)
		{
			Rebound(curValue);
		}
		
		float newValue = GUI.HorizontalSlider ( rtSlider, curValue, _minValue, _maxValue, skin.horizontalSlider, skin.horizontalSliderThumb );
		if (newValue != curValue) 
		{
			_setter(context, newValue);
		}
	}
	
	/// <summary>
	/// Builds a range around the value. For magnitudes up to 1 the range is symmetric: 0.5 gives
	/// -1.5..1.5, and 0 gives -0.1..0.1. Otherwise it spans a third to three times the value: 6
	/// gives 2..18, and -6 gives -18..-2.
	/// </summary>
	private void Rebound(float curValue)
	{
		float absValue = Mathf.Abs(curValue);
		
		if (absValue <= 1.0f) {
			_minValue = Mathf.Min(-3.0f * absValue, -0.1f);
			_maxValue = Mathf.Max(3.0f * absValue, 0.1f);			
		} else if (curValue > 0) {
			_minValue = ZMath.ClipFloat(curValue / 3.0f, 0.0f, float.MaxValue);
			_maxValue = ZMath.ClipFloat(curValue * 3.0f, 0.01f, float.MaxValue);	
		} else {
			_minValue = ZMath.ClipFloat(curValue * 3.0f, float.MinValue, -0.01f);
			_maxValue = ZMath.ClipFloat(curValue / 3.0f, float.MinValue, 0);	
		}
	}
}
