/*
 * Records the given device id as the current device of the logged-in player. CoDoBegin gets a
 * registered client through ZJobEnsureRegisteredClient, reads the player id from the login
 * manager, loads or creates that player's DeviceLoggined row, sets its deviceId field and saves
 * it. ZJobLoginCheckDevice later reads that same field.
 */
using System.Collections;
using System.Collections.Generic;
using JalriNor;
using JalriNor.Data;
using JalriNor.Skeleton;
using TalmeTro.PlayerIo;

namespace TalmeTro
{
    public class ZJobLoginSaveDeviceId : ZJob<ZPlayerIoAns>
    {
        readonly string _deviceId;

        public ZJobLoginSaveDeviceId(string deviceId)
        {
            _deviceId = deviceId;
        }

        protected override void DoBegin()
        {
            ZScriptEgoist<JalriNor.Global.ZScheduleManager>.sharedInstance.StartCoroutine(CoDoBegin());
        }

        private IEnumerator CoDoBegin()
        {
            ZPlayerIoAns ans = null;
            ZJobEnsureRegisteredClient jobEnsureClient = new ZJobEnsureRegisteredClient();
            yield return BeginAndWaitJob(jobEnsureClient);
            if (!jobEnsureClient.isSuccessful)
            {
                // The ensure job's own code and error are not passed on, so a failure at this step
                // reports UnknownError with a null error.
                ans = new ZPlayerIoAns(ZPlayerIoAnsCode.UnknownError, null);
            }
            else
            {
                PlayerIOClient.Client client = jobEnsureClient.ans.registeredClient;
                // The login manager's playerId must already be set before the job begins, because
                // it is the key of the row.
                string playerId = ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.playerId;
                ZPlayerIoJobDbLoadOrCreate jobLoadOrCreate = new ZPlayerIoJobDbLoadOrCreate(client, "DeviceLoggined", playerId);
                yield return BeginAndWaitJob(jobLoadOrCreate);
                if (!jobLoadOrCreate.isSuccessful)
                {
                    ans = new ZPlayerIoAns(jobLoadOrCreate.ans.code, jobLoadOrCreate.ans.error);
                }
                else
                {
                    PlayerIOClient.DatabaseObject obj = jobLoadOrCreate.ans.dbObject;
                    // This overwrites any device id stored earlier.
                    obj.Set("deviceId", _deviceId);
                    ZPlayerIoJobDbSaveObject jobSave = new ZPlayerIoJobDbSaveObject(obj);
                    yield return BeginAndWaitJob(jobSave);
                    if (jobSave.isSuccessful)
                    {
                        ans = new ZPlayerIoAns(ZPlayerIoAnsCode.Ok, null);
                    }
                    else
                    {
                        ans = new ZPlayerIoAns(jobSave.ans.code, jobSave.ans.error);
                    }
                }
            }

            Fetch(ans);
        }
    }
}
