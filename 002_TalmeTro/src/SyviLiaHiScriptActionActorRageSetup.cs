/*
 * Sets the rage of the actor in the given slot to rageCount through its rage aspect, then ends
 * immediately.
 */
using JalriNor.Skeleton;

internal class SyviLiaHiScriptActionActorRageSetup : ZGDfiActionSimple
{
  public int actorSlotIndex;
  public int rageCount;

  protected override void DoBegin()
  {
    var gpController = ZGDfiGpController.Find();
    var staffModule = gpController.GetModule<ZGDfiGpModuleStaff>();
    var player = staffModule.GetPlayer(actorSlotIndex);

    player.actor.aspectRage.SetRage(rageCount);

    End();
  }
}
