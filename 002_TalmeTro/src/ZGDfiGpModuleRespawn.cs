/*
 * Parks actors out of play and places them back at respawn points. Awake lays out four parking
 * slots below the level, starting at y = -100 and 10 units apart. MoveOutworld puts an actor in
 * the first free slot and stores a respawn point, chosen at random from the Gpo module's list or
 * given by the forced variant. MoveToRespawn later frees that slot and moves the actor to the
 * stored point. Each move is announced through the event dispatcher.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using JalriNor.DotNet;
using JalriNor.Skeleton;

class ZGDfiGpModuleRespawn : ZGDfiGpModule {

	//--------------------------------------------------------------------------
	#region SUBCLASSES

	class OutworldSlot {
		/// <summary>
		/// Off-map parking position; an actor of null marks the slot as free.
		/// </summary>
		public Vector2 outworldPosition;

		public ZGDfiActor actor;
		public ZGDfiRespawnPoint respawnPoint;
	}

	#endregion
	//======================================


	//--------------------------------------------------------------------------
	#region MEMBERS

	const int _outworldSlotCount = 4;

	Vector2 _outworldBasePosition = new Vector2(0.0f, -100.0f);
	Vector2 _outworldSlotOffset = new Vector2(0.0f, -10.0f);

	OutworldSlot[] _outworldSlots = new OutworldSlot[_outworldSlotCount];

	#endregion
	//======================================



	//--------------------------------------------------------------------------
	#region UNITY CALLBACKS

	void Awake() {

		for (int i = 0; i < _outworldSlotCount; ++i) {
			_outworldSlots[i] = new OutworldSlot();
			// Slot i sits at base plus i times offset, e.g. i = 2 gives (0, -120).
			_outworldSlots[i].outworldPosition = _outworldBasePosition + i * _outworldSlotOffset;
		}
	}

	void Start() {

	}

	void Update() {

	}

	#endregion
	//======================================


	//--------------------------------------------------------------------------
	#region INTERFACE

	public void MoveOutworld(ZGDfiActor actor) {
		ZGDfiRespawnPoint respawnPoint;
		MoveOutworld(actor, out respawnPoint);
	}

	/**
	Moves actor to outworld position and returns selected respawn point in specified out.
		@param actor to move.
	*/
	public void MoveOutworld(ZGDfiActor actor, out ZGDfiRespawnPoint outRespawnPoint) {

		// Returns null when all four slots hold actors, so at most four actors can be parked at
		// once.
		OutworldSlot slot = FindEmptyOutworldSlot();

		slot.actor = actor;
		slot.respawnPoint = FindRespawnPoint();

		actor.transform.position = slot.outworldPosition;

		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorMoveOutworld.Invoke(actor, slot.respawnPoint);

		outRespawnPoint = slot.respawnPoint;
	}

	public void MoveOutworldForced(ZGDfiActor actor, ZGDfiRespawnPoint inRespawnPoint) {
		OutworldSlot slot = FindEmptyOutworldSlot();

		slot.actor = actor;
		slot.respawnPoint = inRespawnPoint;

		actor.transform.position = slot.outworldPosition;

		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorMoveOutworld.Invoke(actor, slot.respawnPoint);
	}

	public void MoveToRespawn(ZGDfiActor actor) {
		ZGDfiRespawnPoint point;
		MoveToRespawn(actor, out point);
	}

	public void MoveToRespawn(ZGDfiActor actor, out ZGDfiRespawnPoint outRespawnPoint) {
		// The actor must have been parked with a MoveOutworld call; the slot is freed before the
		// move.
		OutworldSlot slot = FindOutworldSlot(actor);
		slot.actor = null;

		actor.transform.position = slot.respawnPoint.transform.position;

		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorMoveToRespawn.Invoke(actor, slot.respawnPoint);

		outRespawnPoint = slot.respawnPoint;
	}

	public void MoveToRespawnForced(ZGDfiActor actor, ZGDfiRespawnPoint respawnPoint = null) {
		// Without a given point, a random one is chosen; this method neither reads nor frees any
		// parking slot.
		if (respawnPoint == null) {
			respawnPoint = FindRespawnPoint();
		}

		actor.transform.position = respawnPoint.transform.position;

		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorMoveToRespawn.Invoke(actor, respawnPoint);
	}
	#endregion
	//======================================


	//--------------------------------------------------------------------------
	#region UTILS

	OutworldSlot FindEmptyOutworldSlot() {
		OutworldSlot slot = _outworldSlots.FirstOrDefault(x => x.actor == null);

		return slot;
	}

	OutworldSlot FindOutworldSlot(ZGDfiActor actor) {
		OutworldSlot slot = _outworldSlots.FirstOrDefault(x => x.actor == actor);

		return slot;
	}

	bool IsActorOutworld(ZGDfiActor actor) {
		bool isOutworld = _outworldSlots.Any(x => x.actor == actor);

		return isOutworld;
	}

	ZGDfiRespawnPoint FindRespawnPoint() {
		IEnumerable<ZGDfiRespawnPoint> allPoints = gpController.TryGetModule<ZGDfiGpModuleGpo>().respawnPoints.all;
		// Picks from every respawn point with no regard to whether it is in use.
		ZGDfiRespawnPoint ret = allPoints.GetRandom();

		return ret;
	}

	#endregion
	//======================================

}
