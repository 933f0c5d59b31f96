using TalmeTro;
using JalriNor.Skeleton;

/// <summary>
/// Replaces a slot fighter's movement mask with the one set on this action.
/// </summary>
internal class SyviLiaHiScriptActionActorMovementMask : SyviLiaActionSimple
{
  public int actorSlotIndex;
  public SyviLiaActor.MovementMask movementMask = new SyviLiaActor.MovementMask();

  protected override void DoBegin()
  {
    // The result of TryFind is used without a null check, so a controller must exist.
    var gpController = SyviLiaGpController.TryFind();
    var actor = gpController.GetModule<SyviLiaGpModuleStaff>().GetPlayer(actorSlotIndex).actor;

    actor.movementMask = movementMask;

    End();
  }
}
