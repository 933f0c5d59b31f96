using UnityEngine;
using JalriNor.Global;
using JalriNor.Skeleton;
using TalmeTro;

/// <summary>
/// Builds a local player and fighter for a slot in free-for-all mode, places it and joins it to
/// play.
/// </summary>
internal class SyviLiaHiScriptActionActorCreate : SyviLiaActionSimple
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
    var gpController = SyviLiaGpController.Find();
    var player = SyviLiaBuilderLevel.sharedInstance.BuildPlayerBase(slotIndex, characterType);
    // The player is set up before its fighter is built, since the fighter is built from that
    // player.
    SyviLiaBuilderLevel.sharedInstance.SetupPlayerLocal(player, NorroRel.ZGpModeType.Ffa);

    SyviLiaActor actor = null;
    if (!isDebug)
      actor = SyviLiaBuilderLevel.sharedInstance.BuildActorBase(characterType, player);
    else actor = SyviLiaBuilderLevel.sharedInstance.BuildActorBase(actorPrefab, characterType, player);
    SyviLiaBuilderLevel.sharedInstance.SetupActorLocal(actor, slotIndex);

    actor.transform.position = position;
    actor.GetStat("RespawnDuration").baseValue = respawnDuration;
    // Connects the player only after position and respawn time are set.
    gpController.GetModule<SyviLiaGpModuleStaff>().ConnectPlayer(player);
    if (cameraFocus)
      gpController.GetModule<SyviLiaGpModuleCamera>().gpCamera.SwitchToFollowTarget(actor.transform);

    End();
  }
}
