using System;

using UnityEngine;

using JalriNor.Model;

/// <summary>
/// A moving platform (scene object): it goes from where it starts to that place plus offset
/// (Forward) and back (Backward), each move lasting moveDuration. Its drivers start the moves and
/// wait waitTime between them; actors standing on it move with curVelocity.
/// </summary>
public class ZGDfiPlatform : MonoBehaviour {

	public Vector3 offset;
	public float moveDuration = 1f;
	public float waitTime = 1f;

	private Vector3 _positionStart;
	private ZDirWay _direction = ZDirWay.Backward;
	private Vector3 _curVelocity;
	private float _restMoveTime;
	private bool _isMoving;

	public event Action<ZGDfiPlatform> eventMoveBegin = delegate {};
	public event Action<ZGDfiPlatform> eventMoveEnd = delegate {};

	private void Awake() {
		_positionStart = transform.position;
	}

	/// <summary>
	/// The way of the current (or last) move.
	/// </summary>
	public ZDirWay direction {
		get { return _direction; }
	}

	public Vector3 curVelocity {
		get { return _curVelocity; }
	}

	/// <summary>
	/// Moves the other way than the last move; the first move is Forward.
	/// </summary>
	public void BeginMove() {
		BeginMove(_direction == ZDirWay.Forward ? ZDirWay.Backward : ZDirWay.Forward);
	}

	/// <summary>
	/// Moves from the current position to the end of the given way.
	/// </summary>
	public void BeginMove(ZDirWay direction) {
		_direction = direction;
		_restMoveTime = moveDuration;
		_curVelocity = (GetTarget() - transform.position) / moveDuration;
		_isMoving = true;
		eventMoveBegin(this);
	}

	public void TryEndMove() {
		_isMoving = false;
		_curVelocity = Vector3.zero;
	}

	private void Update() {
		if (_isMoving) {
			_restMoveTime -= Time.deltaTime;
			if (_restMoveTime > 0f) {
				transform.position += _curVelocity * Time.deltaTime;
			} else {
				transform.position = GetTarget();
				TryEndMove();
				eventMoveEnd(this);
			}
		}
	}

	private Vector3 GetTarget() {
		return _direction == ZDirWay.Forward ? _positionStart + offset : _positionStart;
	}
}
