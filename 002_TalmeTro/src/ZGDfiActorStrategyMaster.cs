/*
 * Master strategy that builds one mode for each ModeType through the master mode factory, adds
 * them all, then orders them by priority; it has no per-frame logic and accepts every impact.
 */
using UnityEngine;

public class ZGDfiActorStrategyMaster : ZGDfiActorStrategy<ZGDfiActorStrategyMaster.ModeType> {

    public enum ModePriority {
        Land,
        Air,
        Dash,
        Shield,
        Attack,
        Hitted,
        Dead
    }
	
	public enum ModeType {
		Land,
		Air,
		Dash,
		Shield,
		AttackDash,
		Attack,
		Hitted,
		Dead
	}

	public ZGDfiActorStrategyMaster(ZGDfiActor actor, ZGDfiActorStrategyPermitions permitions)
		: base(actor, permitions) {
		
		foreach (ModeType type in System.Enum.GetValues(typeof(ModeType))) {
			var mode = ZGDfiActorModeMaster<int>.CreateMode(type, this);
			AddMode(mode);
		}
		
		// Ordering runs only after all modes have been added.
		OrderModesByPriority();
	}

	protected override void DoUpdate () {}

	// - utilites ----
	public override bool CouldAttachImpact(ZGDfiImpactState impact) {
		// Impacts are accepted regardless of the actor's mode or state.
		return true;
	}
}
