/*
 * Writes the chosen character and arena into the current profile and saves it, then lets the flow
 * continue. These are the keys QuickSetup reads back next time.
 */
using JalriNor.Model;
using JalriNor.Skeleton;
using NorroRel;
using TalmeTro;
using FF.Utility;

internal class ZGDfiMatchMasterStageSaveSelectedParams : ZGDfiMatchMasterStage {
	protected override void DoBegin(ZDirWay dirWay) {
		ZGDfiMatchMasterModuleFfa moduleFfa = owner.GetModule<ZGDfiMatchMasterModuleFfa>();
		// The character is read from the slot of local player 0, not from PlayerData, so whatever
		// was set up on the slot is stored.
		ZGpConfig.Slot curGamerSlot = moduleFfa.GetSlot(moduleFfa.localPlayers[0].playerType.ToPlayerIndex());

		ZGDfiMatchMasterModuleArena moduleArena = owner.GetModule<ZGDfiMatchMasterModuleArena>();
		ZGDfiMenuArenaType arenaType = moduleArena.arenaType;

		ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.coreSection.SetupValue(
			curGamerSlot.characterType.ToEnumId(), "last_played_character"
		);
		ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.coreSection.SetupValue(
			arenaType.ToEnumId(), "last_played_arena"
		);
		// Saves once, after both values are set, so they are persisted together.
		ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();

		owner.SwitchStage(this, dirWay);
	}

	protected override void DoEnd() {
	}

	/// <summary>
	/// Cancelling needs no cleanup job here.
	/// </summary>
	protected override JalriNor.ZIJob DoCancel() {
		return null;
	}

	public override bool TryHandleScreenWayClick(ZDirWay dirWay, object context = null) {
		owner.SwitchStage(this, dirWay);
		return true;
	}
}
