/*
 * Step that completes when the actor in the given player slot becomes enraged. The actor is
 * resolved in DoBegin, and the subscription lasts until DoEnd.
 */
using UnityEngine;
using JalriNor.Skeleton;

class ZGDfiHiScriptActionWaitEnrage :
    ZGDfiActionSimple
{
    public int actorSlotIndex = 0;

    ZGDfiActor _actor;

    protected override void DoBegin ()
    {
        _actor = ZGDfiGpController.Find ().GetModule <ZGDfiGpModuleStaff> ().GetPlayer (actorSlotIndex).actor;

        ZScriptEgoist <ZGDfiEventDispatcher>.sharedInstance.eventActorEnrage += OnActorEnrage;
    }

    protected override void DoEnd ()
    {
        ZScriptEgoist <ZGDfiEventDispatcher>.sharedInstance.eventActorEnrage -= OnActorEnrage;
    }

    private void OnActorEnrage (ZGDfiActor actor)
    {
        // Only the cached actor's enrage ends the step.
        if (_actor == actor) {
            End ();
        }
    }
}
