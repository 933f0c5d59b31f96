/*
 * Fills the match setup with defaults for a quick start, then continues the flow in the same
 * direction. The character and arena come from the profile's last-played values when present,
 * which are the keys SaveSelectedParams writes. Otherwise the first unlocked character and the
 * Manor1 arena are used. The first boost in the boost data storage is always selected.
 */
using System.Linq;
using UnityEngine;
using JalriNor;
using JalriNor.Model;
using JalriNor.Skeleton;
using NorroRel;
using TalmeTro;
using FF.Utility;

internal class ZGDfiMatchMasterStageQuickSetup : ZGDfiMatchMasterStage {
	ZGDfiMenuJobPurchaseFactory _jobPurchaseFactory;

	////

	protected override void DoBegin(ZDirWay dirWay) {
		ZProfile curProfile = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile;
		ZGDfiMatchMasterModuleFfa moduleFfa = owner.GetModule<ZGDfiMatchMasterModuleFfa>();

		//Character type

		ZCharacterType characterType;

		// The stored id is converted back to the enum with ZEnumUtility, the inverse of the
		// ToEnumId call used when it was saved.
		if (curProfile.coreSection.HasKey("last_played_character")) {
			string rawLastPlayedCharacter = curProfile.coreSection.GetValue<string>("last_played_character");
			characterType = (ZCharacterType)ZEnumUtility.FromEnumId(
				typeof(ZCharacterType), rawLastPlayedCharacter
			);
		} else {
			// The fallback is the first character in enum order that the profile reports as
			// unlocked. With none unlocked, LINQ's First throws.
			characterType = (ZCharacterType)ZEnum.GetValues(typeof(ZCharacterType)).Where(
				xIt => curProfile.GetIsCharacterUnlocked((ZCharacterType)xIt)
			).First();
		}

		// The same character goes to both the module's first local player and the current gamer
		// slot, so both describe player 0 the same way.
		moduleFfa.localPlayers[0] = new ZGDfiMatchMasterModuleFfa.PlayerData(
			ZGDfiMenuPlayerType.Player0, characterType.ToMenuCharacterType()
		);
		moduleFfa.SetupCurGamerSlot(
			ZGDfiMenuPlayerType.Player0, characterType.ToMenuCharacterType(), curProfile.name
		);

		//Arena type

		ZGDfiMatchMasterModuleArena moduleArena = owner.GetModule<ZGDfiMatchMasterModuleArena>();
		ZGDfiMenuArenaType arenaType = ZGDfiMenuArenaType.Manor1;

		if (curProfile.coreSection.HasKey("last_played_arena")) {
			string rawLastPlayedArena = curProfile.coreSection.GetValue<string>("last_played_arena");
			arenaType = (ZGDfiMenuArenaType)ZEnumUtility.FromEnumId(
				typeof(ZGDfiMenuArenaType), rawLastPlayedArena
			);
		}

		moduleArena.SetArenaType(arenaType);

		//Boost type

		ZGDfiMatchMasterModuleBoost moduleBoost = owner.GetModule<ZGDfiMatchMasterModuleBoost>();
		// The boost storage is found on the scene object named "!context". Index 0 is taken
		// without checking whether the storage has any elements.
		ZGDfiMenuDataStorageBoost dataStorageBoost = GameObject.Find("!context").GetComponent<ZGDfiMenuDataStorageBoost>();
		moduleBoost.SelectBoost(dataStorageBoost.GetElementAtIndex(0));

		//Continue flow

		owner.SwitchStage(this, dirWay);
	}
}
