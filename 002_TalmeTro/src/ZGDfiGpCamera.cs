using System.Linq;

using UnityEngine;

/// <summary>
/// The match camera rig ("camera_fake", whose child "camera_main" holds the camera). It follows
/// one target, the middle of several actors, or runs a camera script; it keeps its own z.
/// </summary>
internal class ZGDfiGpCamera : MonoBehaviour {

	public enum State {
		None,
		FollowTarget,
		FollowMultiple,
		Script
	}

	private State _state;
	private Transform _target;
	private ZGDfiActor[] _targets;
	private ZGDfiCameraScriptMoveTo _script;

	public State state {
		get { return _state; }
	}

	public Transform target {
		get { return _target; }
	}

	public void SwitchToFollowTarget(Transform target) {
		_state = State.FollowTarget;
		_target = target;
	}

	public void SwitchToFollowMultiple(ZGDfiActor[] actors) {
		_state = State.FollowMultiple;
		_targets = actors;
	}

	public void SwitchToScript(ZGDfiCameraScriptMoveTo script) {
		_state = State.Script;
		_script = script;
	}

	private void LateUpdate() {
		switch (_state) {
		case State.FollowTarget:
			if (_target != null) {
				MoveTo(_target.position);
			}
			break;
		case State.FollowMultiple:
			var actors = _targets.Where(x => x != null).ToArray();
			if (actors.Length > 0) {
				var sum = Vector3.zero;
				foreach (var actor in actors) {
					sum += actor.positionInCamera;
				}
				MoveTo(sum / actors.Length);
			}
			break;
		case State.Script:
			_script.Update(transform);
			break;
		}
	}

	private void MoveTo(Vector3 position) {
		transform.position = new Vector3(position.x, position.y, transform.position.z);
	}
}
