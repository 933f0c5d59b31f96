/*
 * Puts the local player into an online free-for-all room. It reads the network and free-for-all
 * definitions from the owner's config, builds player info for the first local slot and shows a
 * joining activity view. If the room list already has a room with the configured name, it joins
 * that room as a slave. Otherwise it creates the room with the module's maximum slot count and
 * runs match initialisation as the master. On success, the arena, duration, client numbers and
 * players info are copied into the definitions; on failure the config is destroyed. Either way the
 * view is hidden and the stage switches forward or backward.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Linq;

using JalriNor;
using JalriNor.Skeleton;
using JalriNor.Model;

using TalmeTro;

using JalriNor.Photon;
using SyviLia.Photon;

//--------------------------------------------------------------------------
internal class ZGDfiMatchMasterStageGetIntoRoom : ZGDfiMatchMasterStage
{
    //----------------------------------------------------------------------
    // FIELDS
    //----------------------------------------------------------------------
    [SerializeField]
    private bool _isInCoroutine;

    //----------------------------------------------------------------------
    // OVERRIDEN PROCEDURES
    //----------------------------------------------------------------------
    protected override void DoBegin(ZDirWay dirWay)
    {
        // All the work happens in the coroutine; DoBegin only starts it.
        StartCoroutine(CoGetIntoRoom());
    }

    //----------------------------------------------------------------------
    protected override void DoEnd()
    {
    }

    //----------------------------------------------------------------------
    private IEnumerator CoGetIntoRoom()
    {
        _isInCoroutine = true;

        bool isSuccessful = false;
        var moduleFfa = owner.GetModule<ZGDfiMatchMasterModuleFfa>();
        var gpConfig = owner.GetOrCreateGpConfig();
        // Both casts expect the config to carry a NetworkDef and an FfaDef; any other type throws
        // InvalidCastException.
        var networkDef = (NorroRel.ZGpConfig.NetworkDef)gpConfig.mediumDef;
        var ffaDef = (NorroRel.ZGpConfig.FfaDef)gpConfig.modeDef;

        // Only the first local slot index is used, so at least one local slot is required.
        int localPlayerSlotIndex = ffaDef.localSlotIndexes[0];
        var localPlayerSlot = ffaDef.GetSlot(localPlayerSlotIndex);

        // The second argument is -1 here; on the create path, slotMasterNr is later set to the
        // local client number.
        var localPlayerInfo = new ZPhotonPlayerInfo(localPlayerSlot, -1);

        // These stay null unless a path succeeds, and their .Value is read only when isSuccessful
        // is true.
        NorroRel.ZArenaNum? arenaNum = null;
        float? matchDuration = null;
        int? localClientNr = null;
        int? roomMasterNr = null;
        int[] roomClientNrs = null;
        System.Collections.Generic.Dictionary<int, ZPhotonPlayerInfo> dictPlayersInfo = null;

        var activityView = ZGDfiActivityView.CreateAndShow(TalmeTro.ZLocUtility.String("activity_view_message_joining_room"), true);

        var roomInfoList = ZScriptEgoist<JalriNorPhotonManager>.sharedInstance.roomList;
        // A room counts as existing only if its name exactly matches one in the manager's current
        // room list.
        var isRoomExist = roomInfoList.Any(x => x.roomName == networkDef.roomName);

        // 1. Try to join
        // ======================================================================
        if (isRoomExist)
        {
            var jobGameJoin = new ZPhotonExJobGameJoinSlave(networkDef.roomName, localPlayerInfo);
            jobGameJoin.Begin();

            while (!jobGameJoin.isFetched)
            {
                yield return null;
            }

            // On a failed join, isSuccessful stays false and the config is destroyed below.
            if (jobGameJoin.ans.isSuccessful)
            {
                isSuccessful = true;

                arenaNum = jobGameJoin.ans.arenaNum;
                matchDuration = jobGameJoin.ans.matchDuration;
                localClientNr = jobGameJoin.ans.localClientNr;
                roomMasterNr = jobGameJoin.ans.roomMasterNr;
                dictPlayersInfo = jobGameJoin.ans.dictPlayersInfo;

                // A joined room is recorded as two clients, local first and master second; for
                // example, local 3 and master 1 give [3, 1].
                roomClientNrs = new int[2];
                roomClientNrs[0] = localClientNr.Value;
                roomClientNrs[1] = roomMasterNr.Value;
            }
        }
        // 2. Try to create new room and start the match as room master
        // ======================================================================
        else
        {
            // Create room
            // =========================
            var roomProperties = ZPhotonExUtility.CreateRoomProperties(ZPhotonExRoomState.PlayingGame, base.owner.modeType, base.owner.playerGrade);
            // The room is sized to the free-for-all module's maximum slot count and given
            // properties built from the owner's mode type and player grade.
            var jobRoomCreate = new ZPhotonJobRoomCreate(networkDef.roomName, moduleFfa.maxSlotCount, true, true, null, roomProperties);
            jobRoomCreate.Begin();

            while (!jobRoomCreate.isFetched)
            {
                yield return null;
            }

            if (jobRoomCreate.ans.isSuccessful)
            {
                roomClientNrs = jobRoomCreate.ans.roomClientNrs;
                localClientNr = jobRoomCreate.ans.localClientNr;
                // The creator owns its own slot, so its slot master number is its client number.
                localPlayerInfo.slotMasterNr = localClientNr.Value;

                // Match Init
                // =========================
                var jobMatchInit = new ZPhotonExJobMatchInit(roomClientNrs, localClientNr.Value, localClientNr.Value, localPlayerInfo, ffaDef.arenaNum);
                jobMatchInit.Begin();

                while (!jobMatchInit.isFetched)
                {
                    yield return null;
                }

                // Match initialisation was given the local number as both the local and the master
                // client number.
                if (jobMatchInit.ans.isSuccessful)
                {
                    isSuccessful = true;
                    arenaNum = jobMatchInit.ans.arenaNum;
                    matchDuration = jobMatchInit.ans.matchDuration;
                    dictPlayersInfo = jobMatchInit.ans.dictPlayersInfo;
                    // Whoever created the room is its master.
                    roomMasterNr = localClientNr.Value;
                }
            }
        }

        if (isSuccessful)
        {
            // .Value is safe here because both success paths assign every one of these variables.
            ffaDef.arenaNum = arenaNum.Value;
            ffaDef.matchDuration = matchDuration.Value;

            networkDef.localClientNr = localClientNr.Value;
            networkDef.roomMasterNr = roomMasterNr.Value;
            networkDef.dictPlayersInfo = dictPlayersInfo;
            networkDef.roomClientNrs = roomClientNrs;
        }
        else
        {
            // Dropping the config means the next GetOrCreateGpConfig starts from a new one.
            owner.DestroyGpConfig();
        }

        // The activity view is hidden on both success and failure.
        activityView.HideAndDestroy();

        _isInCoroutine = false;

        // Success moves the flow forward; any failure sends it back.
        var dirWay = isSuccessful ? ZDirWay.Forward : ZDirWay.Backward;
        owner.SwitchStage(this, dirWay);
    }
}
