/*
 * Records one touch's positions over time: the constructor takes the first, each Track call
 * appends one and updates the path length and raw speed, and End marks it finished; the state goes
 * Begin, Exist, End.
 */
using System.Collections.Generic;
using UnityEngine;

namespace JalriNor.Global
{
	/// <summary>
	/// A touch made by a touch strategy: begun at a position, tracked, then ended.
	/// </summary>
	public class ZTouch : ZITouch
	{
		private ZTouchState _touchState = ZTouchState.Begin;
		private List<Vector2> _path = new List<Vector2>();
		private Vector2 _prevPosition;
		private float _pathLength;
		private float _timeBegin;
		private float _timePrev;
		private float _velocityRaw;

		public ZTouch(Vector2 position, int touchIndex, int fingerId)
		{
			this.touchIndex = touchIndex;
			this.fingerId = fingerId;
			_path.Add(position);
			_prevPosition = position;
			_timeBegin = Time.time;
			_timePrev = _timeBegin;
		}

		public int fingerId { get; private set; }

		public void Track(Vector2 position)
		{
			float dt = Time.time - _timePrev;
			// Taken before the append, so dPosition below is the last step, new minus previous.
			_prevPosition = curPosition;
			_path.Add(position);
			_pathLength += dPosition.magnitude;
			// Speed of the last step only; e.g. 10 units in 0.02 s gives 500, and a zero time step
			// gives 0.
			_velocityRaw = dt > 0 ? dPosition.magnitude / dt : 0;
			_timePrev = Time.time;
			_touchState = ZTouchState.Exist;
		}

		public void End()
		{
			_touchState = ZTouchState.End;
		}

		#region ZITouch

		public ZTouchState touchState { get { return _touchState; } }
		public Vector2 startPosition { get { return _path[0]; } }
		public Vector2 curPosition { get { return _path[_path.Count - 1]; } }
		public Vector2 prevPosition { get { return _prevPosition; } }
		public Vector2 dPosition { get { return curPosition - _prevPosition; } }
		/// <summary>
		/// Average speed of the whole path over the time since the touch began, including the time
		/// since the last Track.
		/// </summary>
		public float velocity { get { return duration > 0 ? _pathLength / duration : 0; } }
		public float velocityRaw { get { return _velocityRaw; } }
		/// <summary>
		/// Zero while the touch is back at its start.
		/// </summary>
		public Vector2 direction { get { return (curPosition - startPosition).normalized; } }
		public Vector2 directionRaw { get { return dPosition.normalized; } }
		public int touchIndex { get; private set; }
		public List<Vector2> path { get { return _path; } }
		public float pathLength { get { return _pathLength; } }
		public float duration { get { return Time.time - _timeBegin; } }

		#endregion
	}
}
