/*
 * In challenge mode each dummy kill adds a fixed number of seconds to the end-game timer, if the
 * controller has such a condition. At game end it builds an end-game context from the first local
 * player's frags and the coins computed from them. The kill handler lives only between DoBegin and
 * DoEnd.
 */
using System.Linq;

using JalriNor.Skeleton;



internal class ZGDfiGpModuleChallenge : ZGDfiGpModule, ZGDfiIEgContextProducer
{
    protected override void DoBegin()
    {
        ZGDfiEventDispatcher.sharedInstance.eventDummyKilled += OnDummyKilled;
    }

    protected override void DoEnd()
    {
        ZGDfiEventDispatcher.sharedInstance.eventDummyKilled -= OnDummyKilled;
    }

    private void OnDummyKilled()
    {
        var egCondition = gpController.TryGetEgCondition <ZGDfiEgConditionTimer>();
        // Without a timer condition a kill changes nothing here.
        if( egCondition != null ) egCondition.AddSeconds( TalmeTro.ZConst.challengeTimeDeltaKill );
    }

    public  ZGDfiEgContext ComputeEgContext()
    {
		var               gpModuleStaff = gpController.GetModule <ZGDfiGpModuleStaff>();

		// Local player
		var          challengeLocalPlr = gpModuleStaff.localPlayers.First();
        var               challengeDef = new ZGDfiEgContext.ChallengeDef( 
            challengeLocalPlr.frags, ZGDfiGpUtility.CalculateChallengeDeltaCoins( challengeLocalPlr.frags ) );

        var               egContext = new ZGDfiEgContext( NorroRel.ZGpModeType.Challenge, challengeDef, gpController.gpConfig );

        return egContext;
    }
}
