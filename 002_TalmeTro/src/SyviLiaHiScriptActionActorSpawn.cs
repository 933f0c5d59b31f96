/*
 * Force-respawns an existing slot's actor, sets its respawn duration and position, optionally
 * makes the camera follow it, then ends.
 */
using UnityEngine;
using TalmeTro;
using JalriNor.Skeleton;

internal class SyviLiaHiScriptActionActorSpawn : ZGDfiAction
{
  public Vector2 spawnPosition = Vector2.zero;
  public int slotIndex;
  public bool focusCamera;
  public float respawnDuration;

  protected override void DoBegin()
  {
    var gpController = ZGDfiGpController.TryFind();
    var actor = gpController.GetModule<ZGDfiGpModuleStaff>().GetPlayer(slotIndex).actor;

    gpController.GetModule<ZGDfiGpModuleRespawn>().MoveToRespawnForced(actor);
    actor.GetStat("RespawnDuration").baseValue = respawnDuration;
    // This comes after the forced respawn, so spawnPosition is the last position written here.
    actor.transform.position = spawnPosition;
    if (focusCamera)
      gpController.GetModule<ZGDfiGpModuleCamera>().gpCamera.SwitchToFollowTarget(actor.transform);

    End();
  }
}
