using JalriNor.Skeleton;

/// <summary>
/// Waits until the slot's fighter performs an attack combo.
/// </summary>
internal class SyviLiaHiScriptActionWaitAttackCombo : SyviLiaActionSimple
{
  public int actorSlotIndex;
  private SyviLiaActor _actor;

  protected override void DoBegin()
  {
    _actor = SyviLiaGpController.Find().GetModule<SyviLiaGpModuleStaff>().GetPlayer(actorSlotIndex).actor;
    ZScriptEgoist<SyviLiaEventDispatcher>.sharedInstance.eventActorAttackCombo += OnActorMovement;
  }

  protected override void DoEnd()
  {
    ZScriptEgoist<SyviLiaEventDispatcher>.sharedInstance.eventActorAttackCombo -= OnActorMovement;
  }

  private void OnActorMovement(SyviLiaActor actor)
  {
    // Combos by other fighters are ignored.
    if (_actor == actor)
      End();
  }
}
