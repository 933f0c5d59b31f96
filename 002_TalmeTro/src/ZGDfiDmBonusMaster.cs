/*
 * Adds network broadcasts, keyed by the portal name, to the local bonus logic. Generated bonuses
 * are announced on code 40 by prefab name. On pickup, the bonus is either applied and its
 * destruction announced on code 42, or, when the actor may not apply bonuses, the pickup is
 * announced on code 41 with the actor's slot. Code 42 is both sent and received here, and each
 * received destroy tries to regenerate a bonus.
 */
using UnityEngine;
using System.Collections;
using JalriNor.Skeleton;
using ZGDf;

internal class ZGDfiDmBonusMaster : ZGDfiDmBonusLocal {
    ZGDfiNetworkSender _senderBonusCreate;
    ZGDfiNetworkSender _senderBonusPickup;
    ZGDfiNetworkSender _senderBonusDestroy;
    ZGDfiNetworkReceiver _recieverBonusDestroy;

    public ZGDfiDmBonusMaster(ZGDfiDriver driver, bool couldAutogenerate) : base(driver, couldAutogenerate) { }

    protected override void DoBegin() {
        // Base setup runs before the channels open, and DoEnd likewise calls the base before
        // disposing all four channels.
        base.DoBegin();

        _senderBonusCreate = new ZGDfiNetworkSenderSimple(portal.name, 40, true);
        _senderBonusPickup = new ZGDfiNetworkSenderSimple(portal.name, 41, true);

        _recieverBonusDestroy = new ZGDfiNetworkReceiver(
            portal.name,
            42,
            OnClientEventBonusDestroy);
        _senderBonusDestroy = new ZGDfiNetworkSenderSimple(portal.name, 42, true);
    }

    protected override void DoEnd() {
        base.DoEnd();

        _senderBonusCreate.Dispose();
        _senderBonusCreate = null;
        _senderBonusPickup.Dispose();
        _senderBonusPickup = null;
        _recieverBonusDestroy.Dispose();
        _recieverBonusDestroy = null;

        _senderBonusDestroy.Dispose();
        _senderBonusDestroy = null;     
    }

    protected override void DoHandleBonusGenerate(GameObject goPrefab) {
        var hash = new System.Collections.Hashtable();
        ZGDfiGpNetworkUtility.SerializeBonusName(goPrefab.name, hash);

        _senderBonusCreate.SendEvent(hash);
    }

    protected override void DoHandleBonusPickUp(ZGDfiBonusUnit unit, ZGDfiActor actor) {
        // When the actor's permissions allow it, the bonus is applied here and a regeneration is
        // attempted at once; otherwise this path does not apply the bonus.
        if (actor.strategy.permitions.couldApplyBonus) {
            unit.Apply(actor);
            var hash = new System.Collections.Hashtable();
            ZGDfiGpNetworkUtility.SerializeBonusName(unit.name, hash);
            _senderBonusDestroy.SendEvent(hash);

            TryRegenerateBonus();
        } else {
            var hash = new System.Collections.Hashtable();
            ZGDfiGpNetworkUtility.SerializeBonusName(unit.name, hash);
            ZGDfiGpNetworkUtility.SerializeSlotIndex(actor.slotIndex, hash);
            _senderBonusPickup.SendEvent(hash);
        }
    }

    void OnClientEventBonusDestroy(int clientNr, byte eventCode, System.Collections.Hashtable data) {
        var bonusName = ZGDfiGpNetworkUtility.DeserializeBonusName(data);
        TryRegenerateBonus();
    }
}
