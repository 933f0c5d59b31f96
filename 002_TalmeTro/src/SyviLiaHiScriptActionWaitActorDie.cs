/*
 * Captures the slot's actor at begin and waits for the dispatcher's actor-death event, ending when
 * that actor dies. DoEnd unsubscribes.
 */
using JalriNor.Skeleton;

internal class SyviLiaHiScriptActionWaitActorDie : ZGDfiActionSimple
{
  public int actorSlotIndex;
  private ZGDfiActor _actor;

  protected override void DoBegin()
  {
    _actor = ZGDfiGpController.Find().GetModule<ZGDfiGpModuleStaff>().GetPlayer(actorSlotIndex).actor;
    ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorDie += OnActorDie;
  }

  protected override void DoEnd()
  {
    ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorDie -= OnActorDie;
  }

  private void OnActorDie(ZGDfiActor killed, ZGDfiActor killer, bool isByDeathZone)
  {
    // Deaths of other actors are ignored; only the actor captured in DoBegin ends the action.
    if (killed == _actor)
      End();
  }
}
