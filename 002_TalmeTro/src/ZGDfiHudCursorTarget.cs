/*
 * Marks an object that should get a HUD cursor: it registers with the cursor controller on Start
 * and unregisters on destroy, each only when the controller can be found.
 */
using UnityEngine;

/// <summary>
/// 指示器对象
/// </summary>
class ZGDfiHudCursorTarget : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		ZGDfiHudCursorController cursorController = ZGDfiHudCursorController.TryFind();
		if (cursorController != null)
		{
			cursorController.Register(this);
		}
	}
	
	void OnDestroy()
	{
		ZGDfiHudCursorController cursorController = ZGDfiHudCursorController.TryFind();
		if (cursorController != null)
		{
			// Uses TryUnregister because this target is not guaranteed to be in the controller's
			// map.
			cursorController.TryUnregister(this);
		}
	}
}
