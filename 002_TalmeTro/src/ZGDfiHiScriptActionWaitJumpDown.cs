/*
 * Step that ends when the actor in the configured player slot jumps down. DoBegin resolves the
 * actor and hooks the dispatcher, and DoEnd unhooks it.
 */
using UnityEngine;
using JalriNor.Skeleton;

class ZGDfiHiScriptActionWaitJumpDown :
    ZGDfiActionSimple
{
    public int actorSlotIndex = 0;

    ZGDfiActor _actor;

    protected override void DoBegin ()
    {
        _actor = ZGDfiGpController.Find ().GetModule <ZGDfiGpModuleStaff> ().GetPlayer (actorSlotIndex).actor;

        ZScriptEgoist <ZGDfiEventDispatcher>.sharedInstance.eventActorJumpDown += OnActorMovement;
    }

    protected override void DoEnd ()
    {
        ZScriptEgoist <ZGDfiEventDispatcher>.sharedInstance.eventActorJumpDown -= OnActorMovement;
    }

    private void OnActorMovement (ZGDfiActor actor)
    {
        // Jump-downs by actors in other slots are ignored.
        if (_actor == actor) {
            End ();
        }
    }
}
