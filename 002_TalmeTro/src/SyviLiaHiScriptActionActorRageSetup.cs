using JalriNor.Skeleton;

/// <summary>
/// Sets a slot fighter's rage to a fixed count.
/// </summary>
internal class SyviLiaHiScriptActionActorRageSetup : SyviLiaActionSimple
{
  public int actorSlotIndex;
  public int rageCount;

  protected override void DoBegin()
  {
    var gpController = SyviLiaGpController.Find();
    var staffModule = gpController.GetModule<SyviLiaGpModuleStaff>();
    var player = staffModule.GetPlayer(actorSlotIndex);

    player.actor.aspectRage.SetRage(rageCount);

    End();
  }
}
