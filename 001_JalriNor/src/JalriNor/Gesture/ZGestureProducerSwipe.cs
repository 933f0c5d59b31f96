using System;
using System.Collections.Generic;
using UnityEngine;
using JalriNor.Global;
using JalriNor.Model;

namespace JalriNor.Gesture
{
	/// <summary>
	/// Swipe: a touch begun in the area that has gone at least ZGestureFactory.swipeMinLength, mostly
	/// along the direction (screen y points up), and, when fast, at ZGestureFactory.swipeFastVelocity or
	/// more. The callback is called once per touch, as soon as it qualifies.
	/// </summary>
	public class ZGestureProducerSwipe : ZGestureRecognizer
	{
		private Rect _areaRect;
		private ZDirQuad _dirQuad;
		private bool _isFast;
		private Action _funcSwipe;
		private List<ZITouch> _swipedTouches = new List<ZITouch>();

		public ZGestureProducerSwipe(Rect areaRect, ZDirQuad dirQuad, bool isFast, Action funcSwipe)
		{
			_areaRect = areaRect;
			_dirQuad = dirQuad;
			_isFast = isFast;
			_funcSwipe = funcSwipe;
		}

		protected override bool DoTouchBegin(ZITouch touch)
		{
			return _areaRect.Contains(touch.startPosition);
		}

		protected override void DoTouchTrack(ZITouch touch)
		{
			Vector2 shift = touch.curPosition - touch.startPosition;
			if (_swipedTouches.Contains(touch) || shift.magnitude < ZGestureFactory.swipeMinLength)
			{
				return;
			}
			if (_isFast && touch.velocity < ZGestureFactory.swipeFastVelocity)
			{
				return;
			}

			ZDirQuad dir;
			if (Mathf.Abs(shift.x) > Mathf.Abs(shift.y))
			{
				dir = shift.x > 0 ? ZDirQuad.Right : ZDirQuad.Left;
			}
			else
			{
				dir = shift.y > 0 ? ZDirQuad.Up : ZDirQuad.Down;
			}
			if (dir == _dirQuad)
			{
				_swipedTouches.Add(touch);
				_funcSwipe();
			}
		}

		protected override void DoTouchEnd(ZITouch touch, bool isForced)
		{
			_swipedTouches.Remove(touch);
		}
	}
}
