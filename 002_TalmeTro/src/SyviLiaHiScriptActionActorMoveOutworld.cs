/*
 * For each listed slot, looks up the player and moves its actor out of the world through the
 * respawn module, then ends. An empty array ends at once.
 */
using UnityEngine;

internal class SyviLiaHiScriptActionActorMoveOutworld : ZGDfiAction
{
  public int[] _actorSlotIndexes;

  protected override void DoBegin()
  {
    var gpController = ZGDfiGpController.Find();
    var staffMode = gpController.GetModule<ZGDfiGpModuleStaff>();
    var respawnModule = gpController.GetModule<ZGDfiGpModuleRespawn>();

    foreach (var slotIndex in _actorSlotIndexes)
    {
      var player = staffMode.GetPlayer(slotIndex);
      respawnModule.MoveOutworld(player.actor);
    }

    End();
  }
}
