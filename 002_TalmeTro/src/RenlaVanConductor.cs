/*
 * Holds the scene's lanes, found once in DoStart, and a list of cursors that callers add and
 * remove through RegisterCursor and UnregisterCursor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using JalriNor.Skeleton;
using JalriNor.Unity3d;

internal class RenlaVanConductor : ZScriptController<RenlaVanConductor>
{

	[Serializable]
	public class DebugDef
	{
		public Boolean isDebugEnabled;
		public GameObject prefabMovePoint;
	}

	public DebugDef debugDef = new DebugDef();

	/// <summary>
	/// Stays null until DoStart runs, so reading allLanes earlier gives null.
	/// </summary>
	IEnumerable<RenlaVanLane> _allLanes;
	public IEnumerable<RenlaVanLane> allLanes {
		get { return _allLanes; }
	}

	List<RenlaVanCursor> _allCursors = new List<RenlaVanCursor>();
	public IEnumerable<RenlaVanCursor> allCursors {
		get { return _allCursors; }
	}

	protected override void DoStart()
	{
		_allLanes = UGameObjectExt.FindSceneObjectsComponents<RenlaVanLane>();
	}

	public void RegisterCursor(RenlaVanCursor cursor)
	{
		// Duplicates are kept, and each Remove drops only the first match.
		_allCursors.Add(cursor);
	}

	public void UnregisterCursor(RenlaVanCursor cursor)
	{
		_allCursors.Remove(cursor);
	}

}
