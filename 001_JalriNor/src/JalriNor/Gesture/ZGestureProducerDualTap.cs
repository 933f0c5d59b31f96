using System;
using UnityEngine;
using JalriNor.Global;

namespace JalriNor.Gesture
{
	/// <summary>
	/// Two-finger tap: a touch begun in the first area and one begun in the second are down together, and
	/// both end as taps (no further than ZGestureFactory.tapMaxShift from where they began). The callback
	/// gets both end positions when the second finger lifts.
	/// </summary>
	public class ZGestureProducerDualTap : ZGestureRecognizer
	{
		private Rect _areaRectOne;
		private Rect _areaRectTwo;
		private Action<Vector2, Vector2> _funcDualTap;

		private ZITouch _touchOne;
		private ZITouch _touchTwo;
		private Vector2 _positionOne;
		private Vector2 _positionTwo;
		private bool _isBothDown;
		private bool _isFailed;

		public ZGestureProducerDualTap(Rect areaRectOne, Rect areaRectTwo, Action<Vector2, Vector2> funcDualTap)
		{
			_areaRectOne = areaRectOne;
			_areaRectTwo = areaRectTwo;
			_funcDualTap = funcDualTap;
		}

		protected override bool DoTouchBegin(ZITouch touch)
		{
			if (_touchOne == null && _areaRectOne.Contains(touch.startPosition))
			{
				_touchOne = touch;
			}
			else if (_touchTwo == null && _areaRectTwo.Contains(touch.startPosition))
			{
				_touchTwo = touch;
			}
			else
			{
				return false;
			}
			_isBothDown |= _touchOne != null && _touchTwo != null;
			return true;
		}

		protected override void DoTouchEnd(ZITouch touch, bool isForced)
		{
			_isFailed |= isForced || (touch.curPosition - touch.startPosition).magnitude > ZGestureFactory.tapMaxShift;
			if (touch == _touchOne)
			{
				_touchOne = null;
				_positionOne = touch.curPosition;
			}
			else
			{
				_touchTwo = null;
				_positionTwo = touch.curPosition;
			}

			if (_touchOne == null && _touchTwo == null)
			{
				if (_isBothDown && !_isFailed)
				{
					_funcDualTap(_positionOne, _positionTwo);
				}
				_isBothDown = false;
				_isFailed = false;
			}
		}
	}
}
