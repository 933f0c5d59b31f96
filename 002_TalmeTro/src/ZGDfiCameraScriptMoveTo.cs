using UnityEngine;

/// <summary>
/// Camera script: takes the camera in a straight line to a position (keeping its own z) in the
/// given time, then holds it there.
/// </summary>
internal class ZGDfiCameraScriptMoveTo {

	private Vector3 _position;
	private float _restDuration;

	public ZGDfiCameraScriptMoveTo(Vector3 position, float duration) {
		_position = position;
		_restDuration = duration;
	}

	public void Update(Transform transCamera) {
		var target = new Vector3(_position.x, _position.y, transCamera.position.z);
		if (_restDuration > Time.deltaTime) {
			transCamera.position += (target - transCamera.position) * (Time.deltaTime / _restDuration);
			_restDuration -= Time.deltaTime;
		} else {
			transCamera.position = target;
			_restDuration = 0f;
		}
	}
}
