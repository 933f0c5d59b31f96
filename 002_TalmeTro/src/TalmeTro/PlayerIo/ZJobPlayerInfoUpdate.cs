/*
 * Writes a ZPlayerInfo into the PlayerInfo row for one player id. It loads the row, creating it if
 * absent, copies the fields in with ZPlayerIoDbUtility.PlayerInfoToDbObject, then saves it and
 * waits for the save. The answer is Ok only when both steps succeed; otherwise it carries the code
 * and error of the step that failed. The work runs as a scheduler fiber that DoForceFetch can end
 * early with UnknownError.
 */
using PlayerIOClient;
using System.Collections;
using UnityEngine;
using JalriNor;
using JalriNor.Global;
using JalriNor.Skeleton;

namespace TalmeTro.PlayerIo
{
    public class ZJobPlayerInfoUpdate : ZPlayerIoJobParallel<ZPlayerIoAns>
    {
        Client _client;
        string _playerId;
        ZPlayerInfo _info;

        public ZJobPlayerInfoUpdate(Client client, string playerId, ZPlayerInfo info)
        {
            _playerId = playerId;
            _info = info;
            _client = client;
        }

        protected override void DoBegin()
        {
            ZScriptEgoist<ZScheduleManager>.sharedInstance.BeginFiber(this.CoUpdateInfo, null);
        }
        protected override void DoForceFetch(ZPlayerIoAnsCode ansCode, out ZPlayerIoAns outAns, ref ZIJob restoringJob)
        {
            ZScriptEgoist<ZScheduleManager>.sharedInstance.TryEndFiber(this.CoUpdateInfo);

            outAns = new ZPlayerIoAns(ZPlayerIoAnsCode.UnknownError, null);
        }

        IEnumerator CoUpdateInfo(object param)
        {
            ZPlayerIoAns ans = null;
            ZPlayerIoJobDbLoadOrCreate loadOrCreatInfo = new ZPlayerIoJobDbLoadOrCreate(_client, "PlayerInfo", _playerId);
            loadOrCreatInfo.Begin();
            while (loadOrCreatInfo.isFetched == false)
            {
                yield return null;
            }

            if (loadOrCreatInfo.isSuccessful == true)
            {
                DatabaseObject dbObject = loadOrCreatInfo.ans.dbObject;
                // The fields are copied onto the object returned by the load step, so the save
                // depends on that object and the steps cannot run in the other order.
                ZPlayerIoDbUtility.PlayerInfoToDbObject(_info, dbObject);
                ZPlayerIoJobDbSaveObject dbSave = new ZPlayerIoJobDbSaveObject(dbObject);
                dbSave.Begin();
                while (dbSave.isFetched == false)
                {
                    yield return null;
                }

                // Waiting for the save lets the answer report a failed write.
                if (dbSave.isSuccessful == false)
                {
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
