using System.Collections.Generic;
using JalriNor.Global;

namespace JalriNor.Gesture
{
	/// <summary>
	/// Base of the recognizers. While attached it gets the touches of ZGestureManager; a touch it takes
	/// on begin is tracked until it ends or is forced to end (by a rival, Disable or Detach), and a touch
	/// forced to end is not seen again.
	/// </summary>
	public abstract class ZGestureRecognizer : ZIGestureRecognizer
	{
		private bool _isAttached;
		private bool _isEnabled = true;
		private List<ZITouch> _touches = new List<ZITouch>();
		private List<ZIGestureRecognizer> _rivalRecognizers = new List<ZIGestureRecognizer>();

		#region Touches from ZGestureManager

		public void HandleTouchBegin(ZITouch touch)
		{
			if (_isEnabled && DoTouchBegin(touch))
			{
				_touches.Add(touch);
			}
		}

		public void HandleTouchTrack(ZITouch touch)
		{
			if (_touches.Contains(touch))
			{
				DoTouchTrack(touch);
			}
		}

		public void HandleTouchEnd(ZITouch touch)
		{
			if (_touches.Remove(touch))
			{
				DoTouchEnd(touch, false);
			}
		}

		#endregion

		/// <summary>
		/// Called when the gesture is recognized on these touches: the rivals let them go.
		/// </summary>
		protected void ForceEndRivalsForTouches(IEnumerable<ZITouch> touches)
		{
			foreach (ZIGestureRecognizer rival in _rivalRecognizers)
			{
				rival.ForceEndForTouches(touches);
			}
		}

		/// <summary>
		/// Returns whether the recognizer takes the touch.
		/// </summary>
		protected abstract bool DoTouchBegin(ZITouch touch);
		protected virtual void DoTouchTrack(ZITouch touch) {}
		protected abstract void DoTouchEnd(ZITouch touch, bool isForced);

		#region ZIGestureRecognizer

		public bool isEnabled { get { return _isEnabled; } }

		public void Enable()
		{
			_isEnabled = true;
		}

		public void Disable()
		{
			_isEnabled = false;
			ForceEndForTouches(_touches.ToArray());
		}

		public void ForceEndForTouches(IEnumerable<ZITouch> touches)
		{
			foreach (ZITouch touch in new List<ZITouch>(touches))
			{
				if (_touches.Remove(touch))
				{
					DoTouchEnd(touch, true);
				}
			}
		}

		public void AddRivalRecognizer(ZIGestureRecognizer recognizer)
		{
			_rivalRecognizers.Add(recognizer);
		}

		public void RemoveRivalRecognizer(ZIGestureRecognizer recognizer)
		{
			_rivalRecognizers.Remove(recognizer);
		}

		#endregion

		#region ZIAttachable

		public bool isAttached { get { return _isAttached; } }

		public void Attach()
		{
			if (!_isAttached)
			{
				_isAttached = true;
				ZGestureManager.instance.AddRecognizer(this);
			}
		}

		public void Detach()
		{
			if (_isAttached)
			{
				_isAttached = false;
				ForceEndForTouches(_touches.ToArray());
				if (ZGestureManager.hasInstance)
				{
					ZGestureManager.sharedInstance.RemoveRecognizer(this);
				}
			}
		}

		#endregion
	}
}
