/*
 * Controller that adopts GameObjects as children of its own transform and moves them onto its
 * layer.
 */
using UnityEngine;

using JalriNor.Collections;
using JalriNor.UnityAux;
using JalriNor.EditorSupport;
using JalriNor.Skeleton;
using JalriNor.Model;

internal class ZGDfiHiScriptViewController : ZScriptController<ZGDfiHiScriptViewController> {

	public void AddItem(GameObject go) {
		go.transform.parent = transform;
		// Only the root object's layer changes here, not its children's.
		go.layer = gameObject.layer;
	}
}
