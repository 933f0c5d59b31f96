/*
 * Credits the local player with one kill and one frag each time the shared event dispatcher
 * reports a killed dummy. This lasts from Begin until End, when the handler is unsubscribed.
 */
using ZGDfi.GameplayPackage.DummyPackage;
using ZGDfi.GameplayPackage.PlayerPackage;
using ZGDfi.GameplayPackage.RespawnPointPackage;
using ZGDfi.GameplayPackage.WeaponPackage;
using JalriNor;
using JalriNor.Misc.Data;
using JalriNor.Photon;
using JalriNor.Skeleton;
using JalriNor.Skeleton.Mvc;
using Random = UnityEngine.Random;

internal class ZGDfiDmPlayerLocalChallenge : ZGDfiDriverModule
{
    private ZGDfiPlayer _player;
    private ZGDfiGpModuleStaff _moduleStaff;


    public ZGDfiDmPlayerLocalChallenge( ZGDfiDriver driver )
        : base( driver )
    {}


    protected override void DoBegin()
    {
        _player = driver.GetComponent<ZGDfiPlayer>();
        _moduleStaff = ZGDfiGpController.Find().GetModule<ZGDfiGpModuleStaff>();
        ZGDfiEventDispatcher.sharedInstance.eventDummyKilled += OnDummyKilled;
    }


    protected override void DoEnd()
    {
        // The dispatcher may already be gone during shutdown. In that case unsubscribing is
        // skipped, but the player reference is still cleared.
        if (ZGDfiEventDispatcher.hasInstance)
        {
            ZGDfiEventDispatcher.sharedInstance.eventDummyKilled -= OnDummyKilled;
        }
        _player = null;
    }


    private void OnDummyKilled()
    {
        _player.ChangeKillsBy( 1 );
        _player.ChangeFragsBy( 1 );
    }
}
