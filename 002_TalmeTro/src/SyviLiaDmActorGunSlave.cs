using System.Collections;

using UnityEngine;

/// <summary>
/// Mirrors the authoritative gun's bullets on this copy. It listens on the same slot and codes, 21
/// and 22, as SyviLiaDmActorGunMaster.
/// </summary>
class SyviLiaDmActorGunSlave : SyviLiaDmActor
{
    SyviLiaNetworkReceiver _receiverBulletCreate;
    SyviLiaNetworkReceiver _receiverBulletDestroy;

    public SyviLiaDmActorGunSlave(SyviLiaDriver driver, SyviLiaActor actor)
        : base(driver, actor)
    {
    }

    protected override void DoBegin()
    {
        _receiverBulletCreate = new SyviLiaNetworkReceiver(slotIndex.ToString(), 21, OnClentEventCreate);
        _receiverBulletDestroy = new SyviLiaNetworkReceiver(slotIndex.ToString(), 22, OnClentEventDestroy);
    }

    protected override void DoEnd()
    {
        _receiverBulletCreate.Dispose();
        _receiverBulletCreate = null;
        _receiverBulletDestroy.Dispose();
        _receiverBulletDestroy = null;
    }

    void OnClentEventCreate(int clientNr, byte eventCode, Hashtable data)
    {
        SyviLiaImpactShell prefabImpactShell = SyviLiaGpNetworkUtility.DeserializeBulletPrefabShell(data);
        SyviLiaImpact prefabImpactToAttach = SyviLiaGpNetworkUtility.DeserializeBulletImactToAttach(data);
        Vector3 positionInWorld = SyviLiaGpNetworkUtility.DeserializePositionInWorld(data);
        Vector3 velocity = SyviLiaGpNetworkUtility.DeserializeVelocity(data);
        int bulletId = SyviLiaGpNetworkUtility.DeserializeBulletId(data);

        // The sender's bullet id is kept, so a later destroy event carrying that id is matched to
        // this bullet.
        actor.aspectGun.CreateBulletWithId(prefabImpactShell, prefabImpactToAttach, positionInWorld, velocity, bulletId);
    }

    void OnClentEventDestroy(int clientNr, byte eventCode, Hashtable data)
    {
        int bulletId = SyviLiaGpNetworkUtility.DeserializeBulletId(data);
        bool isKill = SyviLiaGpNetworkUtility.DeserializeBulletIsKill(data);

        actor.aspectGun.DestroyBullet(bulletId, isKill);
    }
}
