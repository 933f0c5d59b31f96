/*
 * Draws a bar by scaling a transform's X axis against the width it had at Awake, so a value of 1
 * gives the original width and 0.5 gives half. The value can jump, but the drawn value moves
 * toward it at smoothingVelocity units per second in Update.
 */
using UnityEngine;
using System.Linq;

using JalriNor.UnityAux;


internal class ZGDfiActorIndicator : MonoBehaviour {
	public Transform trValue;
	private float _value;
	private float _valueSmoothed;
	private float _defaultScaleX;
	public float smoothingVelocity = 1f;



	public float value {
		get { return _value; }
		set { _value = value; }
	}



	// From Monobehavior

	private void Awake() {
		// Records the starting width once; later scaling is always relative to it.
		_defaultScaleX = trValue.localScale.x;

		SetupBar(trValue, _value);
	}

	private void Update() {
		if(_valueSmoothed != _value) {
			var totalDelta = smoothingVelocity * Time.deltaTime;
			if(_valueSmoothed > _value) {
				// Max and Min keep a step from overshooting the target: with smoothed 0.5, target
				// 0.2, velocity 1 and deltaTime 0.1, the bar shows 0.4 this frame.
				_valueSmoothed = Mathf.Max(_valueSmoothed - totalDelta, _value);
			} else {
				_valueSmoothed = Mathf.Min(_valueSmoothed + totalDelta, _value);
			}
			SetupBar(trValue, _valueSmoothed);
		}
	}



	// Smoothing

	private void SetupBar(Transform trBar, float value) {
		var newScaleX = _defaultScaleX * value;
		trBar.localScale = new Vector3(newScaleX, trBar.localScale.y, trBar.localScale.z);
	}
}
