using UnityEngine;

/// <summary>
/// Moves the fighters of all listed slots out of the world without removing them.
/// </summary>
internal class SyviLiaHiScriptActionActorMoveOutworld : SyviLiaAction
{
  public int[] _actorSlotIndexes;

  protected override void DoBegin()
  {
    var gpController = SyviLiaGpController.Find();
    var staffMode = gpController.GetModule<SyviLiaGpModuleStaff>();
    var respawnModule = gpController.GetModule<SyviLiaGpModuleRespawn>();

    // The slot array must not be null; an empty array just ends the action.
    foreach (var slotIndex in _actorSlotIndexes)
    {
      var player = staffMode.GetPlayer(slotIndex);
      respawnModule.MoveOutworld(player.actor);
    }

    End();
  }
}
