/*
 * Step that ends when the actor in the configured player slot reaches any checkpoint listed in
 * checkpointIndexes. DoBegin resolves the actor and subscribes to the dispatcher's checkpoint
 * event, and DoEnd unsubscribes.
 */
using UnityEngine;
using System.Linq;
using JalriNor.Skeleton;

class ZGDfiHiScriptActionWaitReachCheckpoint :
    ZGDfiActionSimple
{
    public int actorSlotIndex = 0;

    public int[] checkpointIndexes;

    ZGDfiActor _actor;

    protected override void DoBegin ()
    {
        _actor = ZGDfiGpController.Find ().GetModule <ZGDfiGpModuleStaff> ().GetPlayer (actorSlotIndex).actor;

        ZScriptEgoist <ZGDfiEventDispatcher>.sharedInstance.eventActorReachCheckpoint += OnReachCheckpoint;
    }

    protected override void DoEnd ()
    {
        // Checking hasInstance lets DoEnd complete when the dispatcher no longer exists.
        if (ZScriptEgoist <ZGDfiEventDispatcher>.hasInstance) {
            ZScriptEgoist <ZGDfiEventDispatcher>.sharedInstance.eventActorReachCheckpoint -= OnReachCheckpoint;
        }
    }

    private void OnReachCheckpoint (ZGDfiActor actor, int checkpointIndex)
    {
        // With checkpointIndexes {2, 5}, reaching checkpoint 5 ends the step and reaching 3 does
        // not.
        if ((actor == _actor) && (checkpointIndexes.Contains (checkpointIndex))) {
            End ();
        }
    }
}
