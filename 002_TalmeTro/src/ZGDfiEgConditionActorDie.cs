/// <summary>
/// Reached when an actor of a local player dies (the challenge ends with the player's death).
/// </summary>
internal class ZGDfiEgConditionActorDie : ZGDfiEgCondition {

	protected override void DoBegin() {
		ZGDfiEventDispatcher.sharedInstance.eventActorDie += OnActorDie;
	}

	protected override void DoCancel() {
		if (ZGDfiEventDispatcher.hasInstance) {
			ZGDfiEventDispatcher.sharedInstance.eventActorDie -= OnActorDie;
		}
	}

	private void OnActorDie(ZGDfiActor dieActor, ZGDfiActor killerActor, bool isByDeathZone) {
		var gpModuleStaff = ZGDfiGpController.Find().GetModule<ZGDfiGpModuleStaff>();
		if (dieActor.player != null && gpModuleStaff.GetIsPlayerLocal(dieActor.player)) {
			Reach();
		}
	}
}
