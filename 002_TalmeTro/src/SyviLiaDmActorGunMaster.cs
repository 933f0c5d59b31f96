using System.Collections;

using UnityEngine;

/// <summary>
/// Sends bullet creation and destruction from the authoritative gun so copies on other devices
/// mirror them. Codes 21 and 22 must match SyviLiaDmActorGunSlave.
/// </summary>
class SyviLiaDmActorGunMaster : SyviLiaDmActor
{
    SyviLiaNetworkSender _senderBulletCreate;
    SyviLiaNetworkSender _senderBulletDestroy;

    public SyviLiaDmActorGunMaster(SyviLiaDriver driver, SyviLiaActor actor)
        : base(driver, actor)
    {
    }

    protected override void DoBegin()
    {
        actor.aspectGun.eventBulletCreated += OnBulletCreate;
        actor.aspectGun.eventBulletDestroyed += OnBulletDestroy;

        _senderBulletCreate = new SyviLiaNetworkSenderSimple(slotIndex.ToString(), 21, true);
        _senderBulletDestroy = new SyviLiaNetworkSenderSimple(slotIndex.ToString(), 22, true);
    }

    protected override void DoEnd()
    {
        // The gun events are unhooked before the senders are disposed, so no handler can reach a
        // released sender.
        actor.aspectGun.eventBulletCreated -= OnBulletCreate;
        actor.aspectGun.eventBulletDestroyed -= OnBulletDestroy;

        _senderBulletCreate.Dispose();
        _senderBulletCreate = null;
        _senderBulletDestroy.Dispose();
        _senderBulletDestroy = null;
    }

    /// <summary>
    /// The bullet id goes with the bullet so a later destroy message can name the same bullet on
    /// every device.
    /// </summary>
    void OnBulletCreate(SyviLiaImpactShell impactShell, SyviLiaImpactShell prefabImpactShell, SyviLiaImpact prefabImpactToAttach, int bulletId)
    {
        Hashtable table = new Hashtable();
        SyviLiaGpNetworkUtility.SerializeBulletPrefabShell(prefabImpactShell, table);
        SyviLiaGpNetworkUtility.SerializeBulletImactToAttach(prefabImpactToAttach, table);
        SyviLiaGpNetworkUtility.SerializePositionInWorld(impactShell.transform.position, table);
        SyviLiaGpNetworkUtility.SerializeVelocity(impactShell.rigidbody.velocity, table);
        SyviLiaGpNetworkUtility.SerializeBulletId(bulletId, table);

        _senderBulletCreate.SendEvent(table);
    }

    void OnBulletDestroy(SyviLiaImpactShell impactShell, int bulletId, bool isKill)
    {
        Hashtable table = new Hashtable();
        SyviLiaGpNetworkUtility.SerializeBulletId(bulletId, table);
        SyviLiaGpNetworkUtility.SerializeBulletIsKill(isKill, table);

        _senderBulletDestroy.SendEvent(table);
    }
}
