/*
 * Step that ends when the rage of the actor in the given slot reaches rageCount. It listens to
 * that actor's own rage-change event rather than the dispatcher.
 */
using UnityEngine;
using JalriNor.Skeleton;

class ZGDfiHiScriptActionWaitRageValue :
    ZGDfiActionSimple
{
    public int actorSlotIndex = 0;

    public float rageCount;

    ZGDfiActor _actor;

    protected override void DoBegin ()
    {
        var player = ZGDfiGpController.Find ().GetModule <ZGDfiGpModuleStaff> ().GetPlayer (actorSlotIndex);
        _actor = player.actor;

        _actor.aspectRage.eventRageChange += OnRageChange;
    }

    protected override void DoEnd ()
    {
        _actor.aspectRage.eventRageChange -= OnRageChange;
        _actor = null;
    }

    private void OnRageChange (float rageCount)
    {
        // Exact float equality: for rageCount 3, a change from 2.5 to 3.5 never ends the step.
        if (rageCount == this.rageCount) {
            End ();
        }
    }
}
