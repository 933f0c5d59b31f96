using System;
using UnityEngine;
using JalriNor.Global;

namespace JalriNor.Gesture
{
	/// <summary>
	/// Tap: a touch begun in the area and ended no further than maxShift from where it began. The
	/// callback gets the end position and the context given at creation.
	/// </summary>
	public class ZGestureProducerTap : ZGestureRecognizer
	{
		private Rect _areaRect;
		private float _maxShift;
		private Action<Vector2, object> _funcTap;
		private object _context;

		public ZGestureProducerTap(Rect areaRect, float maxShift, Action<Vector2, object> funcTap, object context)
		{
			_areaRect = areaRect;
			_maxShift = maxShift;
			_funcTap = funcTap;
			_context = context;
		}

		protected override bool DoTouchBegin(ZITouch touch)
		{
			return _areaRect.Contains(touch.startPosition);
		}

		protected override void DoTouchEnd(ZITouch touch, bool isForced)
		{
			if (!isForced && (touch.curPosition - touch.startPosition).magnitude <= _maxShift)
			{
				_funcTap(touch.curPosition, _context);
			}
		}
	}
}
