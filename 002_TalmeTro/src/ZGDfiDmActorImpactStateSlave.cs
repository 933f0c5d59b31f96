/*
 * Forwards impact attach requests raised on this copy over code 18, where
 * ZGDfiDmActorImpactStateMaster attaches them. DoBegin subscribes and opens the sender; DoEnd
 * undoes both.
 */
using System.Collections;

using UnityEngine;

class ZGDfiDmActorImpactStateSlave : ZGDfiDmActor
{
    ZGDfiNetworkSender _senderAttach;

    public ZGDfiDmActorImpactStateSlave(ZGDfiDriver driver, ZGDfiActor actor)
        : base(driver, actor)
    {
    }

    protected override void DoBegin()
    {
        actor.aspectImpact.eventRequestImpactAttach += OnRequestImpactAttach;
        _senderAttach = new ZGDfiNetworkSenderSimple(slotIndex.ToString(), 18, true);
    }

    protected override void DoEnd()
    {
        actor.aspectImpact.eventRequestImpactAttach -= OnRequestImpactAttach;

        _senderAttach.Dispose();
        _senderAttach = null;
    }

    void OnRequestImpactAttach(ZGDfiImpactState impactState)
    {
        // Only a state owned by some other, non-null actor is sent. A state this actor owns
        // itself, or one with no owner, is dropped here.
        if (impactState.ownerActor != actor && impactState.ownerActor != null)
        {
            Hashtable table = new Hashtable();
            ZGDfiGpNetworkUtility.SerializeImpactState(impactState, table);

            _senderAttach.SendEvent(table);
        }
    }
}
