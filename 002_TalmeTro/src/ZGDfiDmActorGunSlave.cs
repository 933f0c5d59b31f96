/*
 * Recreates and removes bullets on this copy from the messages the master gun sends. DoBegin opens
 * one receiver per code on the actor's slot, each bound to its own handler. DoEnd disposes both
 * receivers, so it must follow DoBegin. The handlers read the table with the ZGDfiGpNetworkUtility
 * deserializers that match the master's serializers.
 */
using System.Collections;

using UnityEngine;

/// <summary>
/// Mirrors the authoritative gun's bullets on this copy. It listens on the same slot and codes, 21
/// and 22, as ZGDfiDmActorGunMaster.
/// </summary>
class ZGDfiDmActorGunSlave : ZGDfiDmActor
{
    ZGDfiNetworkReceiver _receiverBulletCreate;
    ZGDfiNetworkReceiver _receiverBulletDestroy;

    public ZGDfiDmActorGunSlave(ZGDfiDriver driver, ZGDfiActor actor)
        : base(driver, actor)
    {
    }

    protected override void DoBegin()
    {
        _receiverBulletCreate = new ZGDfiNetworkReceiver(slotIndex.ToString(), 21, OnClentEventCreate);
        _receiverBulletDestroy = new ZGDfiNetworkReceiver(slotIndex.ToString(), 22, OnClentEventDestroy);
    }

    protected override void DoEnd()
    {
        _receiverBulletCreate.Dispose();
        _receiverBulletCreate = null;
        _receiverBulletDestroy.Dispose();
        _receiverBulletDestroy = null;
    }

    /// <summary>
    /// The bullet is created with the master's id rather than a new one, so a later destroy message
    /// carrying that id names the same bullet. The client number and event code arguments are not
    /// used.
    /// </summary>
    void OnClentEventCreate(int clientNr, byte eventCode, Hashtable data)
    {
        ZGDfiImpactShell prefabImpactShell = ZGDfiGpNetworkUtility.DeserializeBulletPrefabShell(data);
        ZGDfiImpact prefabImpactToAttach = ZGDfiGpNetworkUtility.DeserializeBulletImactToAttach(data);
        Vector3 positionInWorld = ZGDfiGpNetworkUtility.DeserializePositionInWorld(data);
        Vector3 velocity = ZGDfiGpNetworkUtility.DeserializeVelocity(data);
        int bulletId = ZGDfiGpNetworkUtility.DeserializeBulletId(data);

        actor.aspectGun.CreateBulletWithId(prefabImpactShell, prefabImpactToAttach, positionInWorld, velocity, bulletId);
    }

    void OnClentEventDestroy(int clientNr, byte eventCode, Hashtable data)
    {
        int bulletId = ZGDfiGpNetworkUtility.DeserializeBulletId(data);
        bool isKill = ZGDfiGpNetworkUtility.DeserializeBulletIsKill(data);

        actor.aspectGun.DestroyBullet(bulletId, isKill);
    }
}
