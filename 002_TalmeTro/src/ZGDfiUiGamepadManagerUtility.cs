/*
 * Static helper taking an owner and a target GameObject.
 */
using UnityEngine;

public static class ZGDfiUiGamepadManagerUtility
{
	public static void InitGamepadControllerDynamicCell(GameObject owner, GameObject target)
	{
	}
}
