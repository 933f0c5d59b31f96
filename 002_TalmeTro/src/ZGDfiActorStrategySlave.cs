/*
 * Slave strategy: it creates one mode per ModeType through the mode factory, sorts them by
 * priority, and accepts only impacts whose network mode is MasterAndSlave.
 */
using UnityEngine;
using System;

using JalriNor;
using FF.Utility;

public class ZGDfiActorStrategySlave : ZGDfiActorStrategy<ZGDfiActorStrategySlave.ModeType> {
    //--------------------------------------------------	
	public enum ModeType {
		Normal,
		Hitted,
	}
	//--------------------------------------------------	
	public enum ModePriority {
		Normal,
		Hitted,
	}
    //--------------------------------------------------	
	public ZGDfiActorStrategySlave(ZGDfiActor actor, ZGDfiActorStrategyPermitions permitions)
		:base(actor, permitions) {
		 foreach (ModeType t in Enum.GetValues(typeof(ModeType))) {
            var mode = ZGDfiActorModeSlave<int>.CreateMode(t, this);
            AddMode(mode);
        }
		OrderModesByPriority();
	}
    //--------------------------------------------------	
	public override bool CouldAttachImpact (ZGDfiImpactState impact)
	{
		// Impacts in any other network mode are refused for slave actors.
		var result = impact.networkMode == ZGDfiImpactState.NetworkMode.MasterAndSlave;
		return result;
	}
	//==================================================	
}
