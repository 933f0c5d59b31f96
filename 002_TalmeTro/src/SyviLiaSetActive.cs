/*
 * On Awake, when shouldChange is set, sets this GameObject's active state to isActive, and with
 * isRecursively also every descendant's.
 */
using UnityEngine;

internal class SyviLiaSetActive : MonoBehaviour {
	public bool isActive;
	public bool shouldChange = true;
	public bool isRecursively = true;
	
	public SyviLiaSetActive() {}
	
	void Awake () {
		if(shouldChange) {
			if(isRecursively) {
				gameObject.SetActive(isActive);
				SetActiveChildren(transform, isActive);
			}
			else {
				gameObject.SetActive(isActive);
			}
		}
	}
	
	/// <summary>
	/// Walks depth first, setting each child before descending into that child's own children.
	/// </summary>
	void SetActiveChildren(Transform transformObject, bool value) {
		foreach(Transform child in transformObject)
		{
			child.gameObject.SetActive(value);
			SetActiveChildren(child, value);
		}
	}
}
