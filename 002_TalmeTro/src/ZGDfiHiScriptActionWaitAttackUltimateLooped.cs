/*
 * Looping step that runs until an actor whose player slot equals actorSlotIndex fires an ultimate
 * attack. The event handler only sets a flag, and the base loop polls shouldEnd to finish the
 * step.
 */
using UnityEngine;
using JalriNor.Skeleton;

class ZGDfiHiScriptActionWaitAttackUltimateLooped :
    ZGDfiActionLoop
{
    public int actorSlotIndex = 0;

    bool _isEventUltimateRised;

    protected override void DoBegin ()
    {
        ZScriptEgoist <ZGDfiEventDispatcher>.sharedInstance.eventActorAttackUltimate += OnAttackUltimate;

        // Reset on every begin so a flag left from an earlier run cannot end this one at once.
        _isEventUltimateRised = false;

        base.DoBegin ();
    }

    protected override void DoEnd ()
    {
        ZScriptEgoist <ZGDfiEventDispatcher>.sharedInstance.eventActorAttackUltimate -= OnAttackUltimate;

        base.DoEnd ();
    }

    protected override bool shouldEnd
    {
        get {
            return _isEventUltimateRised;
        }
    }

    private void OnAttackUltimate (ZGDfiActor actor)
    {
        // Matched by slot index when the event fires, not by an actor cached at begin.
        if (actor.player.slotIndex == actorSlotIndex) {
            _isEventUltimateRised = true;
        }
    }
}
