/*
 * Switches the game config to pseudo-network play, with AI bots filling every slot not taken by a
 * local player, then always moves forward.
 */
using JalriNor.Model;
using NorroRel;
using TalmeTro;

internal class ZGDfiMatchMasterStageSetupPseudoNetwork : ZGDfiMatchMasterStage {
	protected override void DoBegin(ZDirWay dirWay) {
		ZGpConfig gpConfig = owner.GetOrCreateGpConfig();
		ZGpConfig.FfaDef ffaDef = (ZGpConfig.FfaDef)gpConfig.modeDef;

		//Countabilities

		ZGpConfig.PseudonetworkDefs pseudonetworkDefs = new ZGpConfig.PseudonetworkDefs();
		// For example, if maxSlotsCount were 4 with one local slot, three bots would be added.
		pseudonetworkDefs.aiBotsCount = ZConst.maxSlotsCount - ffaDef.localSlots.Count;
		gpConfig.mediumType = ZMediumType.PseudoNetwork;
		gpConfig.mediumDef = pseudonetworkDefs;

		// The duration is based on a full room, not the human count, since the bots fill the
		// remaining slots.
		ffaDef.matchDuration = ZConst.GetMatchDurationForPlayersCount(
			ZConst.maxSlotsCount
		);
		owner.SwitchStage(this, ZDirWay.Forward);
	}
}
