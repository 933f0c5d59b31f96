using System;
using System.Collections.Generic;
using UnityEngine;
using JalriNor.Global;
using JalriNor.Skeleton;

namespace JalriNor.Gesture
{
	/// <summary>
	/// The touch source of the recognizers: each frame its touch strategy turns the device's touches into
	/// ZTouches, and every begin, track and end goes to the attached recognizers in the order they were
	/// attached. It is made on the first Attach and outlives the scene loads.
	/// </summary>
	public class ZGestureManager : ZScriptEgoist<ZGestureManager>, ZITouchStrategyTarget
	{
		private ZITouchStrategy _touchStrategy = new ZTouchStrategyInput();
		private List<ZTouch> _touches = new List<ZTouch>();
		private List<ZGestureRecognizer> _recognizers = new List<ZGestureRecognizer>();

		public static ZGestureManager instance
		{
			get
			{
				if (!hasInstance)
				{
					new GameObject("gesture_manager").AddComponent<ZGestureManager>();
				}
				return sharedInstance;
			}
		}

		public void AddRecognizer(ZGestureRecognizer recognizer)
		{
			_recognizers.Add(recognizer);
		}

		public void RemoveRecognizer(ZGestureRecognizer recognizer)
		{
			_recognizers.Remove(recognizer);
		}

		private void Update()
		{
			_touchStrategy.Update(this, Time.deltaTime);
		}

		// A copy, since a recognizer's callback may attach or detach recognizers.
		private void OnTouchBegin(ZITouch touch)
		{
			foreach (ZGestureRecognizer r in _recognizers.ToArray()) r.HandleTouchBegin(touch);
		}

		private void OnTouchTrack(ZITouch touch)
		{
			foreach (ZGestureRecognizer r in _recognizers.ToArray()) r.HandleTouchTrack(touch);
		}

		private void OnTouchEnd(ZITouch touch)
		{
			foreach (ZGestureRecognizer r in _recognizers.ToArray()) r.HandleTouchEnd(touch);
		}

		#region ZITouchStrategyTarget

		public List<ZTouch> touches { get { return _touches; } }

		public Action<ZITouch> funcTouchBegin { get { return OnTouchBegin; } }
		public Action<ZITouch> funcTouchTrack { get { return OnTouchTrack; } }
		public Action<ZITouch> funcTouchEnd { get { return OnTouchEnd; } }

		public ZTouch CreateTouch(Vector2 position, int touchIndex, int fingerId)
		{
			return new ZTouch(position, touchIndex, fingerId);
		}

		#endregion
	}
}
