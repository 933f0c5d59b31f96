/*
 * On trigger enter and on every stay, applies the impact of the other collider's offence trigger
 * to this object's root when that impact accepts it; otherwise it ignores collisions between the
 * two colliders from then on.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
internal class ZGDfiDefenceTrigger : MonoBehaviour
{
	public GameObject owner
	{
		get
		{
			return base.transform.root.gameObject;
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		HandleCollision(other);
	}

	private void OnTriggerStay(Collider other)
	{
		HandleCollision(other);
	}

	private void HandleCollision(Collider other)
	{
		ZGDfiOffenceTrigger component = other.GetComponent<ZGDfiOffenceTrigger>();
		ZGDfiImpact impact = component.impact;
		if (impact.ShouldVisit(owner))
		{
			impact.Visit(owner);
		}
		else
		{
			Physics.IgnoreCollision(collider, other, true);
		}
	}
}
