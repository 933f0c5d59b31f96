using UnityEngine;
using JalriNor.Global;

namespace JalriNor.Gesture
{
	/// <summary>
	/// Press: one touch begun in the area, from its begin until it ends (or is forced to end); its
	/// moves in between go to the delegate too.
	/// </summary>
	public class ZGestureProducerPress : ZGestureRecognizer
	{
		public interface IPressDelegate
		{
			void OnGesturePressBegin(Vector2 position);
			void OnGesturePressMove(Vector2 position);
			void OnGesturePressEnd();
		}

		private Rect _areaRect;
		private IPressDelegate _pressDelegate;
		private ZITouch _touch;

		public ZGestureProducerPress(Rect areaRect, IPressDelegate pressDelegate)
		{
			_areaRect = areaRect;
			_pressDelegate = pressDelegate;
		}

		protected override bool DoTouchBegin(ZITouch touch)
		{
			if (_touch != null || !_areaRect.Contains(touch.startPosition))
			{
				return false;
			}
			_touch = touch;
			_pressDelegate.OnGesturePressBegin(touch.curPosition);
			return true;
		}

		protected override void DoTouchTrack(ZITouch touch)
		{
			_pressDelegate.OnGesturePressMove(touch.curPosition);
		}

		protected override void DoTouchEnd(ZITouch touch, bool isForced)
		{
			_touch = null;
			_pressDelegate.OnGesturePressEnd();
		}
	}
}
