/*
 * Loads or creates a database object, lets a caller-supplied callback modify it, then saves it and
 * reports the save job's answer. The work runs as a fiber started on begin, polling each child job
 * once per step until it has an answer. If loading fails, the load answer is reported and the
 * setup and save steps are skipped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using PlayerIOClient;
using JalriNor;
using JalriNor.Skeleton;
using TalmeTro.PlayerIo;

namespace TalmeTro.PlayerIo
{
    public class ZPlayerIoJobDbSetupObject : ZPlayerIoJobParallel<ZPlayerIoAns>
    {
        //Fields

        Client _client = null;
        string _tableKey = null;
        string _objectKey = null;
        Action<DatabaseObject> _funcSetup = null;

        //Override ZPlayerIoJob

        public ZPlayerIoJobDbSetupObject(Client client, string tableKey, string objectKey, Action<DatabaseObject> funcSetup)
        {
            _client = client;
            _tableKey = tableKey;
            _objectKey = objectKey;
            _funcSetup = funcSetup;
        }

        //Override ZPlayerIoJobParallel

        protected override void DoBegin()
        {
            // Starts the coroutine with a null parameter, which CoSetupObject ignores.
            ZScriptEgoist<JalriNor.Global.ZScheduleManager>.sharedInstance.BeginFiber(CoSetupObject, null);
        }

        protected override void DoForceFetch(ZPlayerIoAnsCode ansCode, out ZPlayerIoAns outAns, ref ZIJob restoringJob)
        {
            // Ending the fiber stops the coroutine from delivering a second answer later; the
            // forced answer carries no PlayerIO error.
            ZScriptEgoist<JalriNor.Global.ZScheduleManager>.sharedInstance.EndFiber(CoSetupObject);
            outAns = new ZPlayerIoAns(ansCode, null);
        }

        //Inner

        IEnumerator CoSetupObject(object param)
        {
            ZPlayerIoJobDbLoadOrCreate jobLoadObject = new ZPlayerIoJobDbLoadOrCreate(_client, _tableKey, _objectKey);
            jobLoadObject.Begin();

            while (jobLoadObject.isFetched == false)
            {
                yield return null;
            }

            if (jobLoadObject.isSuccessful == false)
            {
                // The load job's answer is reported as this job's answer.
                Fetch(jobLoadObject.ans);
                yield break;
            }

            var dbObject = jobLoadObject.ans.dbObject;
            // The callback changes the object in place before the save, and it must not be null.
            _funcSetup(dbObject);

            var jobSaveObject = new ZPlayerIoJobDbSaveObject(dbObject);
            jobSaveObject.Begin();

            while (jobSaveObject.isFetched == false)
            {
                yield return null;
            }

            // The final answer is whatever the save job returned, success or failure.
            Fetch(jobSaveObject.ans);
        }
    }
}
