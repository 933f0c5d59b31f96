/*
 * Keeps one spawned ZGDfiHudCursor per ZGDfiHudCursorTarget; each cursor is created from
 * prefabCursor under this object and destroyed when its target is unregistered. Targets register
 * themselves in their Start when the controller can be found. DoStart sweeps the scene for any
 * target not yet in the map, so with either start order each scene target present at DoStart is
 * registered once.
 */
using UnityEngine;
using System.Collections.Generic;
using JalriNor.Model;
using JalriNor.Unity3d;
using JalriNor.Skeleton;

/// <summary>
/// 指示器
/// </summary>
class ZGDfiHudCursorController : ZScriptController<ZGDfiHudCursorController>
{
	public ZGDfiHudCursor prefabCursor;

	Dictionary<ZGDfiHudCursorTarget, ZGDfiHudCursor> _targetToCursor = new Dictionary<ZGDfiHudCursorTarget, ZGDfiHudCursor>();
	
	protected override void DoStart()
	{
		var cursorTargetLst = UGameObjectExt.FindSceneObjectsComponents<ZGDfiHudCursorTarget>();
		foreach (var cursorTarget in cursorTargetLst)
		{
			if (!_targetToCursor.ContainsKey(cursorTarget))
			{
				Register(cursorTarget);
			}
		}
	}
	
	public void Register(ZGDfiHudCursorTarget target)
	{
		// prefab
		ZGDfiHudCursor cursor = Instantiate(prefabCursor) as ZGDfiHudCursor;
		cursor.transform.parent = this.transform;
		// Reapplied after parenting, since assigning transform.parent keeps the world scale and
		// can change localScale.
		cursor.transform.localScale = prefabCursor.transform.localScale;
		cursor.Setup(target);
		_targetToCursor[target] = cursor;
	}

	public void Unregister(ZGDfiHudCursorTarget target)
	{
		// Throws KeyNotFoundException for a target that is not registered; TryUnregister checks
		// first.
		ZGDfiHudCursor cursor = _targetToCursor[target];
		_targetToCursor.Remove(target);
		// Unity's overloaded comparison treats an already destroyed cursor as null, so Destroy is
		// skipped for it.
		if (cursor != null && cursor.gameObject != null)
		{
			Destroy(cursor.gameObject);
		}
	}

	public void TryUnregister(ZGDfiHudCursorTarget target)
	{
		if (GetIsRegistered(target))
		{
			Unregister(target);
		}
	}

	public bool GetIsRegistered(ZGDfiHudCursorTarget target)
	{
		bool isRegister = _targetToCursor.ContainsKey(target) == true;
		return isRegister;
	}
}
