using UnityEngine;
using JalriNor.Global;

namespace JalriNor.Gesture
{
	/// <summary>
	/// Two-finger press: it begins once a touch begun in the first area and one begun in the second are
	/// down together, and ends when either of them ends. On its begin the rivals let both touches go.
	/// </summary>
	public class ZGestureProducerDualPress : ZGestureRecognizer
	{
		public interface IDualPressDelegate
		{
			void OnGesturePressBegin(Vector2 positionOne, Vector2 positionTwo);
			void OnGesturePressEnd();
		}

		private Rect _areaRectOne;
		private Rect _areaRectTwo;
		private IDualPressDelegate _pressDelegate;

		private ZITouch _touchOne;
		private ZITouch _touchTwo;
		private bool _isPressed;

		public ZGestureProducerDualPress(Rect areaRectOne, Rect areaRectTwo, IDualPressDelegate pressDelegate)
		{
			_areaRectOne = areaRectOne;
			_areaRectTwo = areaRectTwo;
			_pressDelegate = pressDelegate;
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

			if (_touchOne != null && _touchTwo != null)
			{
				_isPressed = true;
				ForceEndRivalsForTouches(new ZITouch[] { _touchOne, _touchTwo });
				_pressDelegate.OnGesturePressBegin(_touchOne.curPosition, _touchTwo.curPosition);
			}
			return true;
		}

		protected override void DoTouchEnd(ZITouch touch, bool isForced)
		{
			if (touch == _touchOne)
			{
				_touchOne = null;
			}
			else
			{
				_touchTwo = null;
			}

			if (_isPressed)
			{
				_isPressed = false;
				_pressDelegate.OnGesturePressEnd();
			}
		}
	}
}
