/*
 * Writes a ZPlayerInfo into the PlayerInfo table under a player id. CoUpdateInfo loads the row for
 * that id, creating it if needed, copies the info onto it with PlayerInfoToDbObject and then saves
 * it. The answer is Ok only when both the load and the save succeed; otherwise it carries the
 * failing step's code and error. DoForceFetch stops the coroutine and answers UnknownError.
 */
using UnityEngine;
using System.Collections;
using JalriNor.Data;
using JalriNor;
using JalriNor.Skeleton;

namespace TalmeTro.PlayerIo
{
    public class ZJobPlayerInfoUpdate : ZPlayerIoJobParallel<ZPlayerIoAns>
    {
        PlayerIOClient.Client _client;
        string _playerId;
        ZPlayerInfo _info;

        public ZJobPlayerInfoUpdate(PlayerIOClient.Client client, string playerId, ZPlayerInfo info)
        {
            _playerId = playerId;
            _info = info;
            _client = client;
        }


        protected override void DoBegin()
        {
            ZScriptEgoist<JalriNor.Global.ZScheduleManager>.sharedInstance.BeginFiber(CoUpdateInfo);
        }

        protected override void DoForceFetch(ZPlayerIoAnsCode ansCode,
            out ZPlayerIoAns outAns,
            ref ZIJob restoringJob)
        {
            ZScriptEgoist<JalriNor.Global.ZScheduleManager>.sharedInstance.TryEndFiber(CoUpdateInfo);
            outAns = new ZPlayerIoAns(ZPlayerIoAnsCode.UnknownError, null);
        }

        IEnumerator CoUpdateInfo(object param)
        {
            ZPlayerIoAns ans = null;
            ZPlayerIoJobDbLoadOrCreate loadOrCreatInfo = new ZPlayerIoJobDbLoadOrCreate(_client, "PlayerInfo", _playerId);
            loadOrCreatInfo.Begin();
            while (!loadOrCreatInfo.isFetched)
            {
                yield return null;
            }

            if (loadOrCreatInfo.isSuccessful)
            {
                PlayerIOClient.DatabaseObject dbObject = loadOrCreatInfo.ans.dbObject;
                // The copy has to come before the save, because the save job is built from this
                // same object.
                ZPlayerIoDbUtility.PlayerInfoToDbObject(_info, dbObject);
                ZPlayerIoJobDbSaveObject dbSave = new ZPlayerIoJobDbSaveObject(dbObject);
                dbSave.Begin();
                while (!dbSave.isFetched)
                {
                    yield return null;
                }

                if (!dbSave.isSuccessful)
                {
                    // A failed save is reported with its own code and error, even though the load
                    // already succeeded.
                    ans = new ZPlayerIoAns(dbSave.ans.code, dbSave.ans.error);
                }
                else
                {
                    ans = new ZPlayerIoAns(ZPlayerIoAnsCode.Ok, null);
                }
            }
            else
            {
                ans = new ZPlayerIoAns(loadOrCreatInfo.ans.code, loadOrCreatInfo.ans.error);
            }

            Fetch(ans);
        }

    }
}
