/*
 * Runs the network match-creation handshake as a coroutine stage and then moves the flow on.
 * Non-network configs pass straight through forward. For a network config it shows a busy
 * indicator, starts a match-init job built from the first local slot and the room's client
 * numbers, and polls it once per frame. Success copies the agreed players, arena and duration into
 * the shared game config and continues forward. Failure discards the config, shows an alert, waits
 * for it to close and then goes backward. The `_isInCoroutine` flag is true only while this
 * coroutine runs.
 */
using System.Collections;
using UnityEngine;
using JalriNor.Model;
using NorroRel;
using TalmeTro;
using ZGDfi;
using SyviLia.Photon;

internal class ZGDfiMatchMasterStageMatchSetup : ZGDfiMatchMasterStage {
	[SerializeField] bool _isInCoroutine;

	////

	protected override void DoBegin(ZDirWay dirWay) {
		// Only a forward entry starts the handshake; entering backwards hands control straight
		// back to the previous stage.
		if (dirWay == ZDirWay.Forward) {
			StartCoroutine(CoMatchSetup());
		} else {
			owner.SwitchStage(this, ZDirWay.Backward);
		}
	}

	protected override void DoEnd() {
	}

	////

	IEnumerator CoMatchSetup() {
		_isInCoroutine = true;

		//Begin

		ZDirWay dirWay = ZDirWay.Forward;
		ZGpConfig gpConfig = owner.GetOrCreateGpConfig();
		ZGpConfig.FfaDef ffaDef = (ZGpConfig.FfaDef)gpConfig.modeDef;

		// Other medium types need no negotiation, so dirWay stays Forward and the stage ends at
		// once.
		if (gpConfig.mediumType == ZMediumType.Network) {
			ZActivityUtility.RetainActivity(this, ZLocUtility.String("activity_view_message_match_creation"));
			ZGpConfig.NetworkDef networkDef = (ZGpConfig.NetworkDef)gpConfig.mediumDef;
			int localSlotIndex = ffaDef.localSlotIndexes[0];
			ZGpConfig.Slot localPlayerSlot = ffaDef.GetSlot(localSlotIndex);
			ZPhotonPlayerInfo localPlayerInfo = new ZPhotonPlayerInfo(
				localPlayerSlot, networkDef.localClientNr
			);
			ZPhotonExJobMatchInit jobMatchInit = new ZPhotonExJobMatchInit(
				networkDef.roomClientNrs, networkDef.localClientNr, networkDef.roomMasterNr,
				localPlayerInfo, ffaDef.arenaNum
			);
			jobMatchInit.Begin();

			// The job finishes asynchronously, so this waits one frame at a time until a result
			// has been fetched.
			while (!jobMatchInit.isFetched) {
				yield return null;
			}

			if (jobMatchInit.isSuccessful) {
				networkDef.dictPlayersInfo = jobMatchInit.ans.dictPlayersInfo;
				// The answer may replace the locally picked arena, so every peer plays the same
				// arena and duration.
				ffaDef.arenaNum = jobMatchInit.ans.arenaNum.Value;
				ffaDef.matchDuration = jobMatchInit.ans.matchDuration.Value;
			} else {
				// The config is dropped so that going back starts from a fresh one. The indicator
				// is stashed while the alert is up and restored once the alert is dismissed.
				owner.DestroyGpConfig();
				ZActivityUtility.StashActivity();
				ZGDfiJobShowAlert jobShowAlert = new ZGDfiJobShowAlert(
					ZLocUtility.String("alert_view_title_sorry"),
					ZLocUtility.String("alert_view_message_match_create_failed"),
					-1,
					true,
					ZLocUtility.String("menu_btn_ok")
				);
				jobShowAlert.Begin();

				while (!jobShowAlert.isFetched) {
					yield return null;
				}

				ZActivityUtility.UnstashActivity();
			}

			dirWay = jobMatchInit.isSuccessful ? ZDirWay.Forward : ZDirWay.Backward;
			// This pairs with RetainActivity above and runs on both the success and the failure
			// path.
			ZActivityUtility.ReleaseActivity(this);
		}

		//End

		_isInCoroutine = false;
		owner.SwitchStage(this, dirWay);
	}
}
