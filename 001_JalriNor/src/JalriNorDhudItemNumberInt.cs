/*
 * Integer version of the float slider item: a JalriNorDhudItemTrackInt row shows the value, and a
 * slider below it writes changes back through the setter. The bounds are kept between draws.
 * Rebound resets them on demand or when the value leaves them.
 */
using System;
using JalriNor;
using UnityEngine;

public class JalriNorDhudItemNumberInt : JalriNorDhudItemBaseAtomic 
{
	private JalriNorDhudItem _itemTrack;
	private Func<object, int> _getter;
	private Action<object, int> _setter;
	private int _minValue;
	private int _maxValue;	
	
	public JalriNorDhudItemNumberInt(string itemId, object context, string text, 
		Func<object, int> getter, Action<object, int> setter, int minValue, int maxValue):
		base(itemId, context)
	{
		_itemTrack = new JalriNorDhudItemTrackInt(itemId + "_track", context, text, getter);
		_getter = getter;
		_setter = setter;
		_minValue = minValue;
		_maxValue = maxValue;
		this.height = _itemTrack.height + 30;
	}
	
	protected override void DoAtomicDraw (int x, int y, GUISkin skin, bool isLocked)
	{
		const int HSliderWidth = 170;
		Rect rtSlider = new Rect ( x, y + _itemTrack.height, HSliderWidth, 30 );
		Rect rtRebound = new Rect ( rtSlider.xMax + 10.0f, rtSlider.yMin, 40, 30 );
		
		_itemTrack.Draw(x, y, 0, _itemTrack.height, skin, isLocked);		
		int curValue = isLocked ? 0 : _getter(context);
		if (GUI.Button(rtRebound, "<.>", skin.button) ||
			!ZMath.BoundII(curValue, _minValue, _maxValue) || _minValue == _maxValue)
		{
			Rebound(curValue);
		}
		
		// The slider returns a float and the cast truncates toward zero, so the setter fires only
		// when the whole number changes.
		int newValue = (int)GUI.HorizontalSlider ( rtSlider, curValue, _minValue, _maxValue, skin.horizontalSlider, skin.horizontalSliderThumb );
		if (newValue != curValue) 
		{
			_setter(context, newValue);
		}
	}
	
	/// <summary>
	/// Values within plus or minus 5 get the fixed range -10..10. Larger values span a third to
	/// three times the value using integer division: 7 gives 2..21, and -9 gives -27..-3.
	/// </summary>
	private void Rebound(int curValue)
	{
		int absValue = Mathf.Abs(curValue);
		if (absValue <= 5) {
			_minValue = -10;
			_maxValue = 10;		
		} else if (curValue > 0) {
			_minValue = ZMath.ClipInt(curValue / 3, 0, int.MaxValue);
			_maxValue = ZMath.ClipInt(curValue * 3, 0, int.MaxValue);	
		} else {
			_minValue = ZMath.ClipInt(curValue * 3, int.MinValue, 0);
			_maxValue = ZMath.ClipInt(curValue / 3, int.MinValue, 0);	
		}
	}
	
}
