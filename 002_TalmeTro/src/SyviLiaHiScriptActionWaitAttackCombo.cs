/*
 * Captures the slot's actor at begin and waits for the dispatcher's attack-combo event, ending
 * when that actor performs one. DoEnd unsubscribes.
 */
using JalriNor.Skeleton;

internal class SyviLiaHiScriptActionWaitAttackCombo : ZGDfiActionSimple
{
  public int actorSlotIndex;
  private ZGDfiActor _actor;

  protected override void DoBegin()
  {
    _actor = ZGDfiGpController.Find().GetModule<ZGDfiGpModuleStaff>().GetPlayer(actorSlotIndex).actor;
    ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorAttackCombo += OnActorMovement;
  }

  protected override void DoEnd()
  {
    ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorAttackCombo -= OnActorMovement;
  }

  private void OnActorMovement(ZGDfiActor actor)
  {
    // Combos by other actors are ignored.
    if (_actor == actor)
      End();
  }
}
