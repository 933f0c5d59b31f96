using JalriNor.Skeleton;

/// <summary>
/// Waits until the slot's fighter dies from any cause.
/// </summary>
internal class SyviLiaHiScriptActionWaitActorDie : SyviLiaActionSimple
{
  public int actorSlotIndex;
  private SyviLiaActor _actor;

  protected override void DoBegin()
  {
    // The fighter is read once at start; a fighter spawned later in that slot is not watched.
    _actor = SyviLiaGpController.Find().GetModule<SyviLiaGpModuleStaff>().GetPlayer(actorSlotIndex).actor;
    ZScriptEgoist<SyviLiaEventDispatcher>.sharedInstance.eventActorDie += OnActorDie;
  }

  protected override void DoEnd()
  {
    ZScriptEgoist<SyviLiaEventDispatcher>.sharedInstance.eventActorDie -= OnActorDie;
  }

  private void OnActorDie(SyviLiaActor killed, SyviLiaActor killer, bool isByDeathZone)
  {
    // Deaths of other fighters are ignored.
    if (killed == _actor)
      End();
  }
}
