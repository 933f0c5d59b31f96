/*
 * Paired Serialize and Deserialize helpers that pack game state into a Photon Hashtable under byte
 * keys from ZPhotonCode and read it back with ZPhotonUtility.GetDataField. Each Serialize call
 * writes only its own keys, so a caller can fill one table with several helpers, and the receiver
 * reads it with the matching Deserialize calls. Actors cross the network as their player's slot
 * index and are looked up again through the controller's staff module. Prefabs and impacts travel
 * as name paths that the receiving side resolves with Resources.Load or GameObject.Find. The
 * revive position and the killer are written only when present and are detected on read with
 * HasDataField.
 */
using UnityEngine;
using System.Collections;
using JalriNor.Photon;
using JalriNor.Model;
using JalriNor.Unity3d;

/// <summary>
///  常用模块信息组合
/// </summary>
static class ZGDfiGpNetworkUtility
{
	public static void SerializeContext(string context, Hashtable outData)
	{
		// The indexer adds the key or replaces an earlier value stored under it.
		outData[(byte)ZPhotonCode.Context] = context;
	}

	public static string DeserializeContext(Hashtable data)
	{
		string context = ZPhotonUtility.GetDataField<string>(data, (byte)ZPhotonCode.Context);
		return context;
	}

	public static void SerializeSlotIndex(int slotIndex, Hashtable outData)
	{
		outData[(byte)ZPhotonCode.SlotIndex] = slotIndex;
	}

	public static int DeserializeSlotIndex(Hashtable data)
	{
		int slotIndex = ZPhotonUtility.GetDataField<int>(data, (byte)ZPhotonCode.SlotIndex);
		return slotIndex;
	}

	/// <summary>
	/// Stored as two separate float fields rather than as a Vector2 object; the read side rebuilds
	/// the vector from both.
	/// </summary>
	public static void SerializePositionInWorld(Vector2 position, Hashtable outData)
	{
		outData[(byte)ZPhotonCode.PositionX] = position.x;
		outData[(byte)ZPhotonCode.PositionY] = position.y;
	}

	public static Vector2 DeserializePositionInWorld(Hashtable data)
	{
		// Declared without an initializer; assigning both fields makes the struct definitely
		// assigned before it is returned.
		Vector2 vector;
		vector.x = ZPhotonUtility.GetDataField<float>(data, (byte)ZPhotonCode.PositionX);
		vector.y = ZPhotonUtility.GetDataField<float>(data, (byte)ZPhotonCode.PositionY);
		return vector;
	}

	/// <summary>
	/// Uses its own pair of keys, so a world position and a camera position can share one table.
	/// </summary>
	public static void SerializePositionInCamera(Vector2 position, Hashtable outData)
	{
		outData[(byte)ZPhotonCode.PositionCameraX] = position.x;
		outData[(byte)ZPhotonCode.PositionCameraY] = position.y;
	}
	
	public static Vector2 DeserializePositionInCamera(Hashtable data)
	{
		Vector2 vector;
		vector.x = ZPhotonUtility.GetDataField<float>(data, (byte)ZPhotonCode.PositionCameraX);
		vector.y = ZPhotonUtility.GetDataField<float>(data, (byte)ZPhotonCode.PositionCameraY);
		return vector;
	}

	/// <summary>
	/// Writes nothing when position is null, and that absence is how the receiver learns there is
	/// no value.
	/// </summary>
	public static void SerializePositionRevice(Vector2? position, Hashtable outData)
	{
		if (position != null)
		{
			outData[(byte)ZPhotonCode.PositionReviceX] = position.Value.x;
			outData[(byte)ZPhotonCode.PositionReviceY] = position.Value.y;
		}
	}
	
	public static Vector2? DeserializePositionRevice(Hashtable data)
	{
		Vector2? position = null;

		// Only the X key is checked; SerializePositionRevice writes X and Y together.
		bool hasData = ZPhotonUtility.HasDataField(data, (byte)ZPhotonCode.PositionReviceX);;
		if (hasData)
		{
			Vector2 bufPosition = Vector2.zero;
			bufPosition.x = ZPhotonUtility.GetDataField<float>(data, (byte)ZPhotonCode.PositionReviceX);
			bufPosition.y = ZPhotonUtility.GetDataField<float>(data, (byte)ZPhotonCode.PositionReviceY);
			position = bufPosition;
		}
		
		return position;
	}

	public static void SerializeVelocity(Vector2 velocity, Hashtable outData)
	{
		outData[(byte)ZPhotonCode.VelocityX] = velocity.x;
		outData[(byte)ZPhotonCode.VelocityY] = velocity.y;
	}
	
	public static Vector2 DeserializeVelocity(Hashtable data)
	{
		Vector2 vector;
		vector.x = ZPhotonUtility.GetDataField<float>(data, (byte)ZPhotonCode.VelocityX);
		vector.y = ZPhotonUtility.GetDataField<float>(data, (byte)ZPhotonCode.VelocityY);
		return vector;
	}

	public static void SerializeIsLanded(bool isLanded, Hashtable outData)
	{
		outData[(byte)ZPhotonCode.IsLanded] = isLanded;
	}

	public static bool DeserializeIsLanded(Hashtable data)
	{
		bool isLanded = ZPhotonUtility.GetDataField<bool>(data, (byte)ZPhotonCode.IsLanded);
		return isLanded;
	}

	public static void SerializeDirHoriz(ZDirHoriz direction, Hashtable outData)
	{
		outData[(byte)ZPhotonCode.DirHorizType] = direction;
	}

	/// <summary>
	/// Enum values are stored as the enum object itself and read back as the same enum type.
	/// </summary>
	public static ZDirHoriz DeserializeDirHoriz(Hashtable data)
	{
		ZDirHoriz dirHoriz = ZPhotonUtility.GetDataField<ZDirHoriz>(data, (byte)ZPhotonCode.DirHorizType);
		return dirHoriz;
	}

	public static void SerializeDirWay(ZDirWay direction, Hashtable outData)
	{
		outData[(byte)ZPhotonCode.DirWayType] = direction;
	}

	public static ZDirWay DeserializeDirWay(Hashtable data)
	{
		ZDirWay dirWay = ZPhotonUtility.GetDataField<ZDirWay>(data, (byte)ZPhotonCode.DirWayType);
		return dirWay;
	}

	public static void SerializeHealth(float hp, Hashtable outData)
	{
		outData[(byte)ZPhotonCode.Health] = hp;
	}

	public static float DeserializeHealth(Hashtable data)
	{
		float hp = ZPhotonUtility.GetDataField<float>(data, (byte)ZPhotonCode.Health);
		return hp;
	}

	public static void SerializeHealthMax(float hp, Hashtable outData)
	{
		outData[(byte)ZPhotonCode.HealthMax] = hp;
	}

	public static float DeserializeHealthMax(Hashtable data)
	{
		float hp = ZPhotonUtility.GetDataField<float>(data, (byte)ZPhotonCode.HealthMax);
		return hp;
	}

	public static void SerializeRage(float rageCount, Hashtable outData)
	{
		outData[(byte)ZPhotonCode.Rage] = rageCount;
	}
	
	public static float DeserializeRage(Hashtable data)
	{
		float rageCount = ZPhotonUtility.GetDataField<float>(data, (byte)ZPhotonCode.Rage);
		return rageCount;
	}

	public static void SerializeEnrage(bool isEnrage, Hashtable outData)
	{
		outData[(byte)ZPhotonCode.Enrage] = isEnrage;
	}
	
	public static bool DeserializeEnrage(Hashtable data)
	{
		bool isEnrage = ZPhotonUtility.GetDataField<bool>(data, (byte)ZPhotonCode.Enrage);
		return isEnrage;
	}

	public static void SerializeActionName(string actionName, Hashtable outData)
	{
		outData[(byte)ZPhotonCode.ActionName] = actionName;
	}
	
	public static string DeserializeActionName(Hashtable data)
	{
		string actionName = ZPhotonUtility.GetDataField<string>(data, (byte)ZPhotonCode.ActionName);
		return actionName;
	}

	public static void SerializeMasterMode(ZGDfiActorStrategyMaster.ModeType modeType, Hashtable outData)
	{
		outData[(byte)ZPhotonCode.MasterModeType] = modeType;
	}

	public static ZGDfiActorStrategyMaster.ModeType DeserializeMasterMode(Hashtable data)
	{
		ZGDfiActorStrategyMaster.ModeType modeType = ZPhotonUtility.GetDataField<ZGDfiActorStrategyMaster.ModeType>(data, (byte)ZPhotonCode.MasterModeType);
		return modeType;
	}

	/// <summary>
	/// Sent as Unity's Euler angles in degrees. Quaternion.Euler on the read side rebuilds the same
	/// rotation, though these angles may differ from the ones originally used to create it.
	/// </summary>
	public static void SerializeRotation(Quaternion rotation, Hashtable outData)
	{
		outData[(byte)ZPhotonCode.RotationX] = rotation.eulerAngles.x;
		outData[(byte)ZPhotonCode.RotationY] = rotation.eulerAngles.y;
		outData[(byte)ZPhotonCode.RotationZ] = rotation.eulerAngles.z;
	}

	public static Quaternion DeserializeRotation(Hashtable data)
	{
		Vector3 rotationEuler;
		rotationEuler.x = ZPhotonUtility.GetDataField<float>(data, (byte)ZPhotonCode.RotationX);
		rotationEuler.y = ZPhotonUtility.GetDataField<float>(data, (byte)ZPhotonCode.RotationY);
		rotationEuler.z = ZPhotonUtility.GetDataField<float>(data, (byte)ZPhotonCode.RotationZ);
		Quaternion rotation = Quaternion.Euler(rotationEuler);
		return rotation;
	}

	public static void SerializeOrderContextHit(ZGDfiOrder.ContextHit contextHit, Hashtable outData)
	{
		outData[(byte)ZPhotonCode.ContextHitHitAngle] = contextHit.hitAngle;
		outData[(byte)ZPhotonCode.ContextHitHitVelocity] = contextHit.hitVelocity;
		outData[(byte)ZPhotonCode.ContextHitIsFlip] = contextHit.isFlip;
		outData[(byte)ZPhotonCode.ContextHitHitType] = contextHit.hitType;
		outData[(byte)ZPhotonCode.ContextHitPowerType] = contextHit.powerType;
		outData[(byte)ZPhotonCode.ContextHitTakeHitDuration] = contextHit.takeHitDuration;
		// The owner goes as a slot index from GetSlotIndex, which is -1 when the actor has no
		// player.
		outData[(byte)ZPhotonCode.ContextHitOwnerSlotIndex] = GetSlotIndex(contextHit.ownerActor);
		outData[(byte)ZPhotonCode.ContextHitHitDirection] = contextHit.hitDirection;
		outData[(byte)ZPhotonCode.ContextHitDamage] = contextHit.damage;
		outData[(byte)ZPhotonCode.ContextHitDeltaRage] = contextHit.dRage;
	}

	public static ZGDfiOrder.ContextHit DeserializeOrderContextHit(Hashtable data)
	{
		// Reads back every field that SerializeOrderContextHit writes; GetActor turns the owner's
		// slot index back into that slot's current actor, or null.
		ZGDfiOrder.ContextHit contextHit = new ZGDfiOrder.ContextHit()
		{
			hitAngle = ZPhotonUtility.GetDataField<float>(data, (byte)ZPhotonCode.ContextHitHitAngle),
			hitVelocity = ZPhotonUtility.GetDataField<float>(data, (byte)ZPhotonCode.ContextHitHitVelocity),
			isFlip = ZPhotonUtility.GetDataField<bool>(data, (byte)ZPhotonCode.ContextHitIsFlip),
			hitType = ZPhotonUtility.GetDataField<ZGDfiImpactHit.Type>(data, (byte)ZPhotonCode.ContextHitHitType),
			powerType = ZPhotonUtility.GetDataField<ZGDfiImpactHit.PowerType>(data, (byte)ZPhotonCode.ContextHitPowerType),
			takeHitDuration = ZPhotonUtility.GetDataField<float>(data, (byte)ZPhotonCode.ContextHitTakeHitDuration),
			ownerActor = GetActor(ZPhotonUtility.GetDataField<int>(data, (byte)ZPhotonCode.ContextHitOwnerSlotIndex)),
			hitDirection = ZPhotonUtility.GetDataField<ZDirHoriz>(data, (byte)ZPhotonCode.ContextHitHitDirection),
			damage = ZPhotonUtility.GetDataField<float>(data, (byte)ZPhotonCode.ContextHitDamage),
			dRage = ZPhotonUtility.GetDataField<float>(data, (byte)ZPhotonCode.ContextHitDeltaRage),
		};
		
		return contextHit;
	}

	public static void SerializeOrderContextDie(ZGDfiOrder.ContextDie contextDie, Hashtable outData)
	{
		outData[(byte)ZPhotonCode.ContextDieIsByDeadZone] = contextDie.isByDeadZone;
		// The killer key is written only when there is a killer, and it uses the actor's own
		// slotIndex rather than GetSlotIndex.
		if (contextDie.killerActor != null)
		{
			outData[(byte)ZPhotonCode.ContextDieKillerActorSlotIndex] = contextDie.killerActor.slotIndex;
		}
	}
	
	public static ZGDfiOrder.ContextDie DeserializeOrderContextDie(Hashtable data)
	{
		ZGDfiOrder.ContextDie contextDie = new ZGDfiOrder.ContextDie();
		contextDie.isByDeadZone = ZPhotonUtility.GetDataField<bool>(data, (byte)ZPhotonCode.ContextDieIsByDeadZone);

		// killerActor is assigned only when the killer key is present.
		if (ZPhotonUtility.HasDataField(data, (byte)ZPhotonCode.ContextDieKillerActorSlotIndex))
		{
			contextDie.killerActor = GetActor(ZPhotonUtility.GetDataField<int>(data, (byte)ZPhotonCode.ContextDieKillerActorSlotIndex));
		}

		return contextDie;
	}

	public static void SerializeHittedClientNr(int clientNr, Hashtable outData)
	{
		outData[(byte)ZPhotonCode.ContextHitHittedClientNr] = clientNr;

	}

	public static int DeserializeHittedClientNr(Hashtable data)
	{
		int clientNr = ZPhotonUtility.GetDataField<int>(data, (byte)ZPhotonCode.ContextHitHittedClientNr);

		return clientNr;
	}

	public static void SerializeBonusName(string name, Hashtable outData)
	{
		outData[(byte)ZPhotonCode.BonusName] = name;
	}

	public static string DeserializeBonusName(Hashtable data)
	{
		string name = ZPhotonUtility.GetDataField<string>(data, (byte)ZPhotonCode.BonusName);
		return name;
	}

	public static void SerializeStatus(ZGDfiActor.StatusType statusType, Hashtable outData)
	{
		outData[(byte)ZPhotonCode.ActorPlayingStatus] = statusType;
	}

	public static ZGDfiActor.StatusType DeserializeStatus(Hashtable data)
	{
		ZGDfiActor.StatusType statusType = ZPhotonUtility.GetDataField<ZGDfiActor.StatusType>(data, (byte)ZPhotonCode.ActorPlayingStatus);

		return statusType;
	}

	public static void SerializeBulletPrefabShell(ZGDfiImpactShell prefabShell, Hashtable outData)
	{
		// Only the prefab's name path is sent, and the receiver loads the asset again from it.
		outData[(byte)ZPhotonCode.BulletPrefabShell] = prefabShell.GetNamePath();
	}
	
	public static ZGDfiImpactShell DeserializeBulletPrefabShell(Hashtable data)
	{
		ZGDfiImpactShell prefabShell = null;

		string namePath = ZPhotonUtility.GetDataField<string>(data, (byte)ZPhotonCode.BulletPrefabShell);
		// Resources.Load returns null when nothing of type ZGDfiImpactShell exists at that path,
		// and that null is returned as is.
		prefabShell = (ZGDfiImpactShell)Resources.Load(namePath, typeof(ZGDfiImpactShell));
		return prefabShell;
	}

	public static void SerializeBulletImactToAttach(ZGDfiImpact prefabToAttach, Hashtable outData)
	{
		// Sends the impact's GetNamePath, and the receiver treats that string as a scene hierarchy
		// path.
		outData[(byte)ZPhotonCode.BulletImpactToAttach] = prefabToAttach.GetNamePath();
	}
	
	public static ZGDfiImpact DeserializeBulletImactToAttach(Hashtable data)
	{
		ZGDfiImpact prefabImpactToAdd = null;

		string hierarchyPath = ZPhotonUtility.GetDataField<string>(data, (byte)ZPhotonCode.BulletImpactToAttach);
		// The named object must exist as a live scene object on the receiver, because GetComponent
		// is called on whatever GameObject.Find returns.
		GameObject go = GameObject.Find(hierarchyPath);
		prefabImpactToAdd = go.GetComponent<ZGDfiImpact>();
		return prefabImpactToAdd;
	}

	public static void SerializePlayerParamChange(ZGDfiPlayer.Param param, int deltaValue, Hashtable outData)
	{
		outData[(byte)ZPhotonCode.PlayerParamChangedParam] = param;
		outData[(byte)ZPhotonCode.PlayerParamChangedDeltaValue] = deltaValue;
	}
	
	/// <summary>
	/// Both values come back through out parameters because SerializePlayerParamChange writes them
	/// as a pair.
	/// </summary>
	public static void DeserializePlayerParamChange(Hashtable data, out ZGDfiPlayer.Param outParam, out int deltaValue)
	{
		outParam = ZPhotonUtility.GetDataField<ZGDfiPlayer.Param>(data, (byte)ZPhotonCode.PlayerParamChangedParam);
		deltaValue = ZPhotonUtility.GetDataField<int>(data, (byte)ZPhotonCode.PlayerParamChangedDeltaValue);
	}

	public static void SerializeImpactState(ZGDfiImpactState impactState, Hashtable outData)
	{
		ZGDfiImpact impactOrigin = impactState.GetBasicImpactOrSelf();
		// Whatever GetBasicImpactOrSelf returns must be a ZGDfiImpactState, or this cast throws
		// InvalidCastException.
		ZGDfiImpactState impactStateOrigin = (ZGDfiImpactState)impactOrigin;
		outData[(byte)ZPhotonCode.ImpactStateOwnerSlotIndex] = GetSlotIndex(impactState.ownerActor);
		// Only the owner slot and the name path of that impact are written; no other field of
		// impactState is sent.
		outData[(byte)ZPhotonCode.ImpactStateBasicImpactNamePath] = impactStateOrigin.GetNamePath();
	}

	public static ZGDfiImpactState DeserializeImpactState(Hashtable data)
	{
		string namePath = ZPhotonUtility.GetDataField<string>(data, (byte)ZPhotonCode.ImpactStateBasicImpactNamePath);
		ZGDfiActor ownerActor = GetActor(ZPhotonUtility.GetDataField<int>(data, (byte)ZPhotonCode.ImpactStateOwnerSlotIndex));
		// The receiver finds the source impact in its own scene, calls SmartClone on it and sets
		// ownerActor on the result.
		GameObject go = GameObject.Find(namePath);
		ZGDfiImpactState impactOrigin = go.GetComponent<ZGDfiImpactState>();
		ZGDfiImpactState impactState = (ZGDfiImpactState)impactOrigin.SmartClone();
		impactState.ownerActor = ownerActor;
		return impactState;
	}
	
	public static void SerializeBulletId(int bulletId, Hashtable outData)
	{
		outData[(byte)ZPhotonCode.BulletId] = bulletId;
	}
	
	public static int DeserializeBulletId(Hashtable data)
	{
		int bulletId = ZPhotonUtility.GetDataField<int>(data, (byte)ZPhotonCode.BulletId);
		return bulletId;
	}

	public static void SerializeBulletIsKill(bool isKill, Hashtable outData)
	{
		outData[(byte)ZPhotonCode.BulletIsKill] = isKill;
	}
	
	public static bool DeserializeBulletIsKill(Hashtable data)
	{
		bool isKill = ZPhotonUtility.GetDataField<bool>(data, (byte)ZPhotonCode.BulletIsKill);
		return isKill;
	}

	/// <summary>
	/// Maps an actor to its player's slot index through the staff module, and returns -1 when
	/// TryGetPlayer finds no player.
	/// </summary>
	static int GetSlotIndex(ZGDfiActor actor)
	{
		int slotIndex = -1;

		ZGDfiPlayer player = ZGDfiGpController.Find().GetModule<ZGDfiGpModuleStaff>().TryGetPlayer(actor);
		if (player != null)
		{
			slotIndex = player.slotIndex;
		}
		return slotIndex;
	}

	/// <summary>
	/// Reverse of GetSlotIndex: returns the actor of the slot's player, or null when that slot has
	/// no player.
	/// </summary>
	static ZGDfiActor GetActor(int slotIndex)
	{
		ZGDfiActor actor = null;
		
		ZGDfiPlayer player = ZGDfiGpController.Find().GetModule<ZGDfiGpModuleStaff>().TryGetPlayer(slotIndex);
		if (player != null)
		{
			actor = player.actor;
		}
		return actor;
	}
}
