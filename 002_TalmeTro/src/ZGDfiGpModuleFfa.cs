/*
 * Holds the arena and duration of a free-for-all match, set through Setup. At game end it turns
 * every player in the staff module into an outcome record and runs shared utility calculations for
 * medals, wins, rating, XP and coins. Valor is also calculated for network or pseudo-network
 * media. The outcomes are then sorted by medal and wrapped, together with the position of the
 * first local player, into an end-game context.
 */
using System.Linq;

using JalriNor.Skeleton;



internal class ZGDfiGpModuleFfa : ZGDfiGpModule, ZGDfiIEgContextProducer
{
	/// <summary>
	/// Stays at its default until Setup is called.
	/// </summary>
	private float                _matchDuration;
    private NorroRel.ZArenaNum _arenaNum;

    public NorroRel.ZArenaNum arenaNum { get { return _arenaNum; } }
    public float              matchDuration { get { return _matchDuration; } }

    public void Setup( NorroRel.ZArenaNum arenaNum, float matchDuration )
    {
        _arenaNum =    arenaNum;
        _matchDuration = matchDuration;
    }

    public  ZGDfiEgContext ComputeEgContext()
    {
        var gpModuleStaff = gpController.GetModule <ZGDfiGpModuleStaff>();

        // Players
        var                            playerOutcomes =
            new ZGDfiEgContext.PlayerOutcome[gpModuleStaff.players.Count];

        var                            i = 0;
        foreach( var kvPlr in gpModuleStaff.players )
        {
            var                      plr = kvPlr.Value;

		    // Stats are copied field by field, with xp and coins going into the bonus fields.
		    // xpMultiplier comes from the actor only when one exists. An XP boost then adds one to
		    // it, so 2 becomes 3.
		    var                    playerOutcome = new ZGDfiEgContext.PlayerOutcome();

		    playerOutcome.playerId =          plr.playerId;
		    playerOutcome.playerName =        plr.playerName;
		    playerOutcome.isConnected =       plr.isConnected;
		    playerOutcome.slotIndex =         plr.slotIndex;
		    playerOutcome.characterType =     plr.characterType;
		    playerOutcome.kills =             plr.kills;
		    playerOutcome.deaths =            plr.deaths;
		    playerOutcome.frags =             plr.frags;
		    playerOutcome.rating =            plr.rating;
		    playerOutcome.valor =             plr.valor;
		    playerOutcome.bonusXp =           plr.xp;
		    playerOutcome.bonusCoin =         plr.coins;
		    playerOutcome.winCountDuringDay = plr.winCountDuringDay;
		    playerOutcome.bonusesCount =      plr.bonuses;

            // ..xp..
            if( plr.actor != null )
                playerOutcome.xpMultiplier =  plr.actor.xpMultiplier;

            // Игрок подбирал бонус увеличения опыта
            if( plr.isBoostingXp )
                playerOutcome.xpMultiplier++;

            playerOutcomes[i] = playerOutcome;
            i++;
        }

        // Every calculation receives the same unsorted array, and the medal and win step runs
        // before the deltas.
        ZGDfiGpUtility.CalculateFfaMedalsAndWins( playerOutcomes );
        ZGDfiGpUtility.CalculateFfaDeltaRating(   playerOutcomes );
        ZGDfiGpUtility.CalculateFfaDeltaXp(       playerOutcomes );
        ZGDfiGpUtility.CalculateFfaDeltaCoins(    playerOutcomes );

		if( (gpController.gpConfig.mediumType == NorroRel.ZMediumType.Network)
          ||(gpController.gpConfig.mediumType == NorroRel.ZMediumType.PseudoNetwork ) )
            ZGDfiGpUtility.CalculateValorDelta( playerOutcomes );

        // Sort
        playerOutcomes = playerOutcomes.OrderBy( x => (int)x.medal ).ToArray();

        // Local player
        var firstLocalIndex = gpModuleStaff.localSlotIndexes.First();
        // Looked up after sorting because sorting reorders the outcomes. OrderBy is stable, so
        // equal medals keep their staff order. FindIndex returns -1 when no outcome has that slot.
        var                            firstLocalPlayerOutcomeIndex = 
            System.Array.FindIndex( playerOutcomes, x => x.slotIndex == firstLocalIndex );

        // Result
        var                            ffaDef = new ZGDfiEgContext.FfaDef( playerOutcomes, firstLocalPlayerOutcomeIndex );
        var                            egContext = new ZGDfiEgContext( NorroRel.ZGpModeType.Ffa, ffaDef, gpController.gpConfig );

        return egContext;
    }
}
