/*
 * Keeps free-for-all score counts for the player on the driver's object by listening to actor
 * deaths and bonus pickups from the shared event dispatcher. Only events about this player's actor
 * count. A death credits the killer's player with a kill and a frag and adds a death to this
 * player, and a bonus pickup adds a bonus.
 */
using ZGDfi.GameplayPackage.ActorPackage;
using ZGDfi.GameplayPackage.BonusPackage;
using ZGDfi.GameplayPackage.PlayerPackage;
using JalriNor;
using JalriNor.Skeleton;
using JalriNor.Skeleton.Mvc;
using Object = UnityEngine.Object;

internal class ZGDfiDmPlayerLocalFfa : ZGDfiDriverModule
{
    private ZGDfiPlayer _player;
    private ZGDfiGpModuleStaff _moduleStaff;


    public ZGDfiDmPlayerLocalFfa( ZGDfiDriver driver )
        : base( driver )
    {}


    protected override void DoBegin()
    {
        _player = driver.GetComponent<ZGDfiPlayer>();
        _moduleStaff = ZGDfiGpController.Find().GetModule<ZGDfiGpModuleStaff>();
        ZGDfiEventDispatcher.sharedInstance.eventActorDie += OnActorDie;
        ZGDfiEventDispatcher.sharedInstance.eventBonusPicked += OnBonusPicked;
    }


    protected override void DoEnd()
    {
        if (ZGDfiEventDispatcher.hasInstance)
        {
            ZGDfiEventDispatcher.sharedInstance.eventActorDie -= OnActorDie;
            ZGDfiEventDispatcher.sharedInstance.eventBonusPicked -= OnBonusPicked;
        }
        _player = null;
    }


    private void OnActorDie( ZGDfiActor diedActor, ZGDfiActor killerActor, bool isByDeathZone )
    {
        if (_player.actor == diedActor)
        {
            // A null killer counts as a fatal explosion, so nobody is credited and the dying
            // player loses one frag instead.
            bool isByFatalExplosion = ReferenceEquals( killerActor, null );
            if (!isByFatalExplosion)
            {
                var killerPlayer = _moduleStaff.TryGetPlayer( killerActor );
                // If the staff module finds no player for the killer actor, nobody gets a kill,
                // but the death is still added below.
                if (killerPlayer != null)
                {
                    killerPlayer.ChangeKillsBy( 1 );
                    killerPlayer.ChangeFragsBy( 1 );
                }
            }
            else
            {
                _player.ChangeFragsBy( -1 );
            }

            _player.ChangeDeathsBy( 1 );
        }
    }


    private void OnBonusPicked( string name, ZGDfiActor picker )
    {
        if (_player.actor == picker)
        {
            _player.ChangeBonusesBy( 1 );
        }
    }
}
