using System;
using UnityEngine;
using JalriNor.Model;

namespace JalriNor.Gesture
{
	/// <summary>
	/// Makes the recognizers (detached: Attach makes them live). Lengths are in screen pixels, with y
	/// pointing up as in the device's touches.
	/// </summary>
	public static class ZGestureFactory
	{
		/// <summary>
		/// Farthest a finger may go between down and up for a tap of the two-finger tap.
		/// </summary>
		public static float tapMaxShift { get { return Screen.height * 0.05f; } }

		/// <summary>
		/// Shortest way of a swipe, and the least mean speed (pixels a second) of a fast one.
		/// </summary>
		public static float swipeMinLength { get { return Screen.height * 0.08f; } }
		public static float swipeFastVelocity { get { return Screen.height * 1f; } }

		public static ZIGestureRecognizer CreateGrTap(Rect areaRect, float maxShift, Action<Vector2, object> funcTap, object context)
		{
			return new ZGestureProducerTap(areaRect, maxShift, funcTap, context);
		}

		public static ZIGestureRecognizer CreateGrDualTap(Rect areaRectOne, Rect areaRectTwo, Action<Vector2, Vector2> funcDualTap)
		{
			return new ZGestureProducerDualTap(areaRectOne, areaRectTwo, funcDualTap);
		}

		public static ZIGestureRecognizer CreateGrPress(Rect areaRect, ZGestureProducerPress.IPressDelegate pressDelegate)
		{
			return new ZGestureProducerPress(areaRect, pressDelegate);
		}

		public static ZIGestureRecognizer CreateGrDualPress(Rect areaRectOne, Rect areaRectTwo, ZGestureProducerDualPress.IDualPressDelegate pressDelegate)
		{
			return new ZGestureProducerDualPress(areaRectOne, areaRectTwo, pressDelegate);
		}

		public static ZIGestureRecognizer CreateGrSwipe(Rect areaRect, ZDirQuad dirQuad, bool isFast, Action funcSwipe)
		{
			return new ZGestureProducerSwipe(areaRect, dirQuad, isFast, funcSwipe);
		}
	}
}
