/*
 * Holds the impact this collider delivers. The collider stays disabled from Awake until Activate
 * supplies an impact, and Deactivate clears that impact and disables the collider again.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(Collider))]
internal class ZGDfiOffenceTrigger : MonoBehaviour
{
	public ZGDfiImpact impact;

	private bool _isActivated;

	private Collider _collider;

	private void Awake()
	{
		_collider = base.GetComponent<Collider>();
		// If Activate ran before Awake, the flag it set keeps the collider enabled here.
		_collider.enabled = _isActivated;
	}

	public void Activate(ZGDfiImpact impact)
	{
		_isActivated = true;
		this.impact = impact;
		if (_collider != null)
		{
			_collider.enabled = true;
		}
	}

	public void Deactivate()
	{
		_isActivated = false;
		impact = null;
		if (_collider != null)
		{
			_collider.enabled = false;
		}
	}
}
