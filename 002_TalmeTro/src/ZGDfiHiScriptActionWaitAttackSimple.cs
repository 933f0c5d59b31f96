/*
 * Step that finishes when the actor in the given player slot makes a simple attack. DoBegin
 * resolves that actor and subscribes to the dispatcher event, and DoEnd unsubscribes.
 */
using UnityEngine;
using JalriNor.Skeleton;

class ZGDfiHiScriptActionWaitAttackSimple :
    ZGDfiActionSimple
{
    public int actorSlotIndex = 0;

    ZGDfiActor _actor;

    protected override void DoBegin ()
    {
        _actor = ZGDfiGpController.Find ().GetModule <ZGDfiGpModuleStaff> ().GetPlayer (actorSlotIndex).actor;

        ZScriptEgoist <ZGDfiEventDispatcher>.sharedInstance.eventActorAttackSimple += OnActorMovement;
    }

    protected override void DoEnd ()
    {
        ZScriptEgoist <ZGDfiEventDispatcher>.sharedInstance.eventActorAttackSimple -= OnActorMovement;
    }

    private void OnActorMovement (ZGDfiActor actor)
    {
        // Reference comparison, so attacks by actors in other slots are ignored.
        if (_actor == actor) {
            End ();
        }
    }
}
