/*
 * Each frame, while a character-switch click motion is active, rotates the motion block indices
 * among every scene actor whose driver carries a motion op module. It then points the camera at
 * the actor now holding the lowest block index and makes that actor's player the only locally
 * controlled slot. Start caches the motion pool from the control module, and Update reads it every
 * frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using JalriNor.Skeleton;

/// <summary>
/// Switches between character motion blocks.
/// </summary>
internal class ZGDfiDevCharacterSwitcher : MonoBehaviour {
  //
  private ZGDfiMotionPool _motionPool;

  #region Unity lifecycle
  private void Start() {
    this._motionPool = ZGDfiGpController.Find().GetModule<ZGDfiGpModuleControl>().motionPool;
  }

  private void Update() {
    var motionDevCharacterClick = (ZGDfiMotionClick)this._motionPool.GetMotion(ZGDfiMotion.Type.SwitchCharacter);
    // A switch happens only while the click motion exists and has not ended, so it can repeat on
    // each frame the motion stays active.
    var shouldSwitch = motionDevCharacterClick != null && !motionDevCharacterClick.isEnded;

    if (shouldSwitch) {
      var moduleGpo = ZGDfiGpController.Find().TryGetModule<ZGDfiGpModuleGpo>();
      var moduleStaff = ZGDfiGpController.Find().GetModule<ZGDfiGpModuleStaff>();

      // switch players motion blocks
      var motions = new List<ZGDfiDmActorOpMotion>();
      foreach (var actor in moduleGpo.actors.all) {
        var driver = actor.GetComponent<ZGDfiDriver>();
        var motionActorOp = driver.TryGetModule<ZGDfiDmActorOpMotion>();

        if (motionActorOp != null) {
          motions.Add(motionActorOp);
        }
      }

      // With zero or one actor holding a motion op there is nothing to rotate, so camera and
      // player stay as they are.
      if (motions.Count > 1) {
        // switch other motions
        var lastBlockIndex = motions.Last().motionBlockIndex;
        // Walks backwards so each slot takes the index of the one before it, and the first takes
        // the saved last index; for example indices [0, 1, 2] become [2, 0, 1].
        for (int i = motions.Count - 1; i > 0; i--) {
          motions[i].ResetMotionBlock(motions[i - 1].motionBlockIndex);
        }
        motions.First().ResetMotionBlock(lastBlockIndex);

        // switch camera
        var motionFirst = (ZGDfiDmActorOpMotion)motions.Aggregate((agr, x) => (agr == null || agr.motionBlockIndex > x.motionBlockIndex) ? x : agr);
        var actor = motionFirst.driver.GetComponent<ZGDfiActor>();
        ZGDfiGpController.Find().GetModule<ZGDfiGpModuleCamera>().gpCamera.SwitchToFollowTarget(actor.transform);

        // switch player
        var player = moduleStaff.TryGetPlayer(actor);
        // Replaces the whole local slot array, so only this one player stays under local control.
        moduleStaff.localSlotIndexes = new int[] { player.slotIndex };
      }
    }
  }
  #endregion
}
