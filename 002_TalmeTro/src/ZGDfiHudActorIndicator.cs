/*
 * Draws a bar whose width eases toward a target fraction. The bar is resized by scaling trValue
 * along x relative to the x scale it had in Awake.
 */
using UnityEngine;

internal class ZGDfiHudActorIndicator : MonoBehaviour
{
	public Transform trValue;

	private float _value;

	private float _valueSmoothed;

	private float _defaultScaleX;

	public float smoothingVelocity = 1f;

	private void Awake()
	{
		_defaultScaleX = trValue.localScale.x;
		SetupBar(trValue, _value);
	}

	private void Update()
	{
		if (_valueSmoothed != _value)
		{
			// The displayed value moves at most smoothingVelocity per second and never overshoots
			// the target. With a velocity of 1, a 0.1 s frame, a displayed 1.0 and a target of
			// 0.5, the bar shows 0.9.
			float step = smoothingVelocity * Time.deltaTime;
			if (_valueSmoothed > _value)
			{
				_valueSmoothed = Mathf.Max(_valueSmoothed - step, _value);
			}
			else
			{
				_valueSmoothed = Mathf.Min(_valueSmoothed + step, _value);
			}
			SetupBar(trValue, _valueSmoothed);
		}
	}

	public float value
	{
		get
		{
			return _value;
		}
		set
		{
			_value = value;
		}
	}

	private void SetupBar(Transform trBar, float value)
	{
		float scaleX = _defaultScaleX * value;
		trBar.localScale = new Vector3(scaleX, trBar.localScale.y, trBar.localScale.z);
	}
}
