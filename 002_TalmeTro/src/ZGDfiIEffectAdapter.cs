/*
 * Turns an effect on or off for a given GameObject target.
 */
using UnityEngine;

public interface ZGDfiIEffectAdapter
{
	void Activate(GameObject target);
	void Deactivate(GameObject target);
}
