/*
 * Step that finishes when the actor in the configured player slot performs a smash attack. The
 * actor is looked up once in DoBegin, and the dispatcher subscription lasts until DoEnd.
 */
using UnityEngine;
using JalriNor.Skeleton;

class ZGDfiHiScriptActionWaitAttackSmash :
    ZGDfiActionSimple
{
    public int actorSlotIndex = 0;

    ZGDfiActor _actor;

    protected override void DoBegin ()
    {
        _actor = ZGDfiGpController.Find ().GetModule <ZGDfiGpModuleStaff> ().GetPlayer (actorSlotIndex).actor;
        
        ZScriptEgoist <ZGDfiEventDispatcher>.sharedInstance.eventActorAttackSmash += OnActorMovement;
    }
    
    protected override void DoEnd ()
    {
        ZScriptEgoist <ZGDfiEventDispatcher>.sharedInstance.eventActorAttackSmash -= OnActorMovement;
    }
    
    private void OnActorMovement (ZGDfiActor actor)
    {
        // Smashes by any other actor are ignored.
        if (_actor == actor) {
            End ();
        }
    }
}
