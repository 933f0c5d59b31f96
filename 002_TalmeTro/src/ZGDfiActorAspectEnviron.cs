using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// What the actor stands on, from the land trigger's OnLandBegin/Stay/End messages: land while it
/// touches a platform or the ground (by their layers), air otherwise. Piercing moves the actor to
/// the piercing layer, so it drops through platforms; while piercing, platforms are not landed on.
/// </summary>
[RequireComponent(typeof(ZGDfiActor))]
public class ZGDfiActorAspectEnviron : MonoBehaviour {

	private HashSet<GameObject> _floors = new HashSet<GameObject>();
	private ZGDfiActor.EnvironType _environType = ZGDfiActor.EnvironType.Air;
	private ZGDfiActor.FloorType _floorType = ZGDfiActor.FloorType.None;
	private ZGDfiPlatform _curPlatform;
	private float _lastFlightTime;

	public ZGDfiActor.EnvironType environType {
		get { return _environType; }
	}

	/// <summary>
	/// The platform stood on, whose velocity the actor moves with.
	/// </summary>
	public ZGDfiPlatform curPlatform {
		get { return _curPlatform; }
	}

	/// <summary>
	/// Time of the last take-off; each flight has its own value.
	/// </summary>
	public float lastFlightTime {
		get { return _lastFlightTime; }
	}

	/// <summary>
	/// Only a platform can be dropped through, not the ground.
	/// </summary>
	public bool couldPierce {
		get { return _floorType == ZGDfiActor.FloorType.Platform; }
	}

	public bool isPiercingEnabled {
		get { return gameObject.layer == LayerMask.NameToLayer(TalmeTro.ZConst.layerNameActorPiercing); }
	}

	public void ResetLastFlightTime() {
		_lastFlightTime = Time.time;
	}

	/// <summary>
	/// Piercing for actorPiercingDuration, long enough to fall through the platform.
	/// </summary>
	public void EnablePiercingTimed() {
		TrySetPiercing(true);
		CancelInvoke("DisablePiercing");
		Invoke("DisablePiercing", TalmeTro.ZConst.actorPiercingDuration);
	}

	public void TrySetPiercing(bool isPiercing) {
		if (isPiercing != isPiercingEnabled) {
			var layerName = isPiercing ? TalmeTro.ZConst.layerNameActorPiercing : TalmeTro.ZConst.layerNameActorNormal;
			gameObject.layer = LayerMask.NameToLayer(layerName);
			if (isPiercing) {
				_floors.RemoveWhere(x => x == null || x.layer == LayerMask.NameToLayer(TalmeTro.ZConst.layerNamePlatform));
				UpdateFloor();
			}
		}
	}

	private void DisablePiercing() {
		TrySetPiercing(false);
	}

	// In the air the actor falls, unless the head state mask turns gravity off.
	private void Update() {
		var actor = GetComponent<ZGDfiActor>();
		if (_environType == ZGDfiActor.EnvironType.Air && actor.headStateMask.isGravityEnabled) {
			actor.curVelocityY += Physics.gravity.y * Time.deltaTime;
		}
	}

	private void OnLandBegin(GameObject goFloor) {
		if (GetFloorType(goFloor) != ZGDfiActor.FloorType.None) {
			_floors.Add(goFloor);
			UpdateFloor();
		}
	}

	private void OnLandStay(GameObject goFloor) {
		OnLandBegin(goFloor);
	}

	private void OnLandEnd(GameObject goFloor) {
		if (_floors.Remove(goFloor)) {
			UpdateFloor();
		}
	}

	private ZGDfiActor.FloorType GetFloorType(GameObject goFloor) {
		var floorType = ZGDfiActor.FloorType.None;
		if (goFloor.layer == LayerMask.NameToLayer(TalmeTro.ZConst.layerNameGround)) {
			floorType = ZGDfiActor.FloorType.Ground;
		} else if (goFloor.layer == LayerMask.NameToLayer(TalmeTro.ZConst.layerNamePlatform) && !isPiercingEnabled) {
			floorType = ZGDfiActor.FloorType.Platform;
		}
		return floorType;
	}

	/// <summary>
	/// The ground wins over a platform; leaving the last floor is a take-off.
	/// </summary>
	private void UpdateFloor() {
		_floors.RemoveWhere(x => x == null);

		var floorType = ZGDfiActor.FloorType.None;
		ZGDfiPlatform platform = null;
		foreach (var goFloor in _floors) {
			var itFloorType = GetFloorType(goFloor);
			if (itFloorType > floorType) {
				floorType = itFloorType;
			}
			if (itFloorType == ZGDfiActor.FloorType.Platform && platform == null) {
				platform = goFloor.GetComponent<ZGDfiPlatform>();
			}
		}

		if (floorType == ZGDfiActor.FloorType.None && _environType == ZGDfiActor.EnvironType.Land) {
			_lastFlightTime = Time.time;
		}
		_floorType = floorType;
		_curPlatform = floorType == ZGDfiActor.FloorType.Platform ? platform : null;
		_environType = floorType == ZGDfiActor.FloorType.None ? ZGDfiActor.EnvironType.Air : ZGDfiActor.EnvironType.Land;
	}
}
