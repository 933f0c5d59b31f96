/*
 * Assigns the serialized movement mask to the actor of the player in the given slot, then ends
 * immediately.
 */
using TalmeTro;
using JalriNor.Skeleton;

internal class SyviLiaHiScriptActionActorMovementMask : ZGDfiActionSimple
{
  public int actorSlotIndex;
  public ZGDfiActor.MovementMask movementMask = new ZGDfiActor.MovementMask();

  protected override void DoBegin()
  {
    var gpController = ZGDfiGpController.TryFind();
    var actor = gpController.GetModule<ZGDfiGpModuleStaff>().GetPlayer(actorSlotIndex).actor;

    actor.movementMask = movementMask;

    End();
  }
}
