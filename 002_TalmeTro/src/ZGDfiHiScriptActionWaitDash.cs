/*
 * Step that waits for the actor in the configured player slot to dash. DoBegin caches the actor
 * and subscribes to the dispatcher, and DoEnd unsubscribes.
 */
using UnityEngine;
using JalriNor.Skeleton;

class ZGDfiHiScriptActionWaitDash :
    ZGDfiActionSimple
{
    public int actorSlotIndex = 0;

    ZGDfiActor _actor;

    protected override void DoBegin ()
    {
        _actor = ZGDfiGpController.Find ().GetModule <ZGDfiGpModuleStaff> ().GetPlayer (actorSlotIndex).actor;

        ZScriptEgoist <ZGDfiEventDispatcher>.sharedInstance.eventActorDash += OnActorMovement;
    }

    protected override void DoEnd ()
    {
        ZScriptEgoist <ZGDfiEventDispatcher>.sharedInstance.eventActorDash -= OnActorMovement;
    }

    private void OnActorMovement (ZGDfiActor actor)
    {
        // Dashes by other actors leave the step running.
        if (_actor == actor) {
            End ();
        }
    }
}
