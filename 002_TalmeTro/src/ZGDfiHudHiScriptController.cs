/*
 * Adopts a GameObject as a child of this controller and gives it this controller's layer.
 */
using UnityEngine;
using JalriNor.Skeleton;

public class ZGDfiHudHiScriptController : ZScriptController<ZGDfiHudHiScriptController>
{
	public void AddItem(GameObject go)
	{
		go.transform.parent = base.transform;
		go.layer = base.gameObject.layer;
	}
}
