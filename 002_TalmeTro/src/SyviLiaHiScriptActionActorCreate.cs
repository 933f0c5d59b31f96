/*
 * Builds a local player and actor for a slot from the inspector fields, registers the player with
 * the staff module and places the actor. It can make the camera follow the actor, and it ends
 * within the same call.
 */
using UnityEngine;
using JalriNor.Global;
using JalriNor.Skeleton;
using TalmeTro;

internal class SyviLiaHiScriptActionActorCreate : ZGDfiActionSimple
{
  public Vector2 position = Vector2.zero;
  public NorroRel.ZCharacterType characterType;
  public int slotIndex;
  public float respawnDuration;
  public bool cameraFocus;
  public bool isDebug;
  public GameObject actorPrefab;

  protected override void DoBegin()
  {
    var gpController = ZGDfiGpController.Find();
    var player = ZGDfiBuilderLevel.sharedInstance.BuildPlayerBase(slotIndex, characterType, 0, 0, null, null, false, 0);
    ZGDfiBuilderLevel.sharedInstance.SetupPlayerLocal(player, NorroRel.ZGpModeType.Ffa);

    ZGDfiActor actor = null;
    // isDebug selects the overload that builds from actorPrefab; otherwise the actor is built from
    // characterType alone.
    if (!isDebug)
      actor = ZGDfiBuilderLevel.sharedInstance.BuildActorBase(characterType, player);
    else actor = ZGDfiBuilderLevel.sharedInstance.BuildActorBase(actorPrefab, characterType, player);
    ZGDfiBuilderLevel.sharedInstance.SetupActorLocal(actor, slotIndex, false);

    actor.transform.position = position;
    actor.GetStat("RespawnDuration").baseValue = respawnDuration;
    // The staff module connected here is the one that the other actions query through
    // GetPlayer(slotIndex).
    gpController.GetModule<ZGDfiGpModuleStaff>().ConnectPlayer(player);
    if (cameraFocus)
      gpController.GetModule<ZGDfiGpModuleCamera>().gpCamera.SwitchToFollowTarget(actor.transform);

    End();
  }
}
