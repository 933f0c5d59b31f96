/*
 * Relays the local gun's bullet events over the network. DoBegin subscribes to the gun aspect's
 * created and destroyed events and opens one sender per event code on the actor's slot. Each
 * handler packs its arguments into a Hashtable through ZGDfiGpNetworkUtility and sends it. DoEnd
 * undoes both steps and disposes fields that DoBegin set, so it must follow DoBegin.
 */
using System.Collections;

using UnityEngine;

/// <summary>
/// Sends bullet creation and destruction from the authoritative gun so copies on other devices
/// mirror them. Codes 21 and 22 must match ZGDfiDmActorGunSlave.
/// </summary>
class ZGDfiDmActorGunMaster : ZGDfiDmActor
{
    ZGDfiNetworkSender _senderBulletCreate;
    ZGDfiNetworkSender _senderBulletDestroy;

    public ZGDfiDmActorGunMaster(ZGDfiDriver driver, ZGDfiActor actor)
        : base(driver, actor)
    {
    }

    protected override void DoBegin()
    {
        actor.aspectGun.eventBulletCreated += OnBulletCreate;
        actor.aspectGun.eventBulletDestroyed += OnBulletDestroy;

        _senderBulletCreate = new ZGDfiNetworkSenderSimple(slotIndex.ToString(), 21, true);
        _senderBulletDestroy = new ZGDfiNetworkSenderSimple(slotIndex.ToString(), 22, true);
    }

    protected override void DoEnd()
    {
        actor.aspectGun.eventBulletCreated -= OnBulletCreate;
        actor.aspectGun.eventBulletDestroyed -= OnBulletDestroy;

        _senderBulletCreate.Dispose();
        _senderBulletCreate = null;
        _senderBulletDestroy.Dispose();
        _senderBulletDestroy = null;
    }

    /// <summary>
    /// Packs the shell prefab, the impact prefab to attach, the live shell's world position and
    /// rigidbody velocity, and the bullet id. The slave reads the same keys back to rebuild the
    /// bullet under this id. Only the live shell's state is sent, not the shell itself.
    /// </summary>
    void OnBulletCreate(ZGDfiImpactShell impactShell, ZGDfiImpactShell prefabImpactShell, ZGDfiImpact prefabImpactToAttach, int bulletId)
    {
        Hashtable table = new Hashtable();
        ZGDfiGpNetworkUtility.SerializeBulletPrefabShell(prefabImpactShell, table);
        ZGDfiGpNetworkUtility.SerializeBulletImactToAttach(prefabImpactToAttach, table);
        ZGDfiGpNetworkUtility.SerializePositionInWorld(impactShell.transform.position, table);
        ZGDfiGpNetworkUtility.SerializeVelocity(impactShell.rigidbody.velocity, table);
        ZGDfiGpNetworkUtility.SerializeBulletId(bulletId, table);

        _senderBulletCreate.SendEvent(table);
    }

    /// <summary>
    /// Only the id and the kill flag are sent; the slave finds its copy of the bullet by that id.
    /// </summary>
    void OnBulletDestroy(ZGDfiImpactShell impactShell, int bulletId, bool isKill)
    {
        Hashtable table = new Hashtable();
        ZGDfiGpNetworkUtility.SerializeBulletId(bulletId, table);
        ZGDfiGpNetworkUtility.SerializeBulletIsKill(isKill, table);

        _senderBulletDestroy.SendEvent(table);
    }
}
