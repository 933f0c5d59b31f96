/*
 * Loads PlayerInfo records for one or more player ids and returns them as ZPlayerInfo values keyed
 * by database key. Both constructors go through Init, and the single-id form wraps its id in a
 * one-element array. DoBegin runs CoGetInfo on the schedule manager, which waits for a key load,
 * converts each returned object and passes the Ans to Fetch. DoForceFetch stops the coroutine and
 * answers UnknownError.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JalriNor.Data;
using JalriNor;
using JalriNor.Skeleton;

namespace TalmeTro.PlayerIo
{
    public class ZJobPlayerInfoRequest : ZPlayerIoJobParallel<ZJobPlayerInfoRequest.Ans>
    {
        public class Ans : ZPlayerIoAns
        {
            /// <summary>
            /// Keyed by each loaded object's database key; null on failure or after a force-fetch.
            /// </summary>
            public Dictionary<string, ZPlayerInfo> info;

            public Ans(Dictionary<string, ZPlayerInfo> playerInfo, ZPlayerIoAnsCode code, PlayerIOClient.PlayerIOError error) :
                base(code, error)
            {
                info = playerInfo;
            }
        }

        PlayerIOClient.Client _client;
        string[] _playersId;
        
        public ZJobPlayerInfoRequest(PlayerIOClient.Client client, string playerId)
        {
            Init(client, playerId);
        }

        public ZJobPlayerInfoRequest(PlayerIOClient.Client client, string[] playersId)
        {
            Init(client, playersId);
        }

        protected override void DoBegin()
        {
            ZScriptEgoist<JalriNor.Global.ZScheduleManager>.sharedInstance.BeginFiber(CoGetInfo);
        }

        protected override void DoForceFetch(ZPlayerIoAnsCode ansCode,
                                                 out ZJobPlayerInfoRequest.Ans outAns,
                                                 ref ZIJob restoringJob)
        {
            ZScriptEgoist<JalriNor.Global.ZScheduleManager>.sharedInstance.TryEndFiber(CoGetInfo);
            outAns = new ZJobPlayerInfoRequest.Ans(null, ZPlayerIoAnsCode.UnknownError, null);
        }

        void Init(PlayerIOClient.Client client, string playerid)
        {
            string[] ids = { playerid };
            Init(client, ids);
        }

        void Init(PlayerIOClient.Client client, string[] playersId)
        {
            _client = client;
            _playersId = playersId;
        }


        IEnumerator CoGetInfo(object param)
        {
            ZJobPlayerInfoRequest.Ans ans = null;

            ZPlayerIoJobDbLoadKeys loadObject = new ZPlayerIoJobDbLoadKeys(_client, "PlayerInfo", _playersId);

            // The load's result is read only after this yield returns.
            yield return BeginAndWaitJob(loadObject);

            if (loadObject.isSuccessful)
            {
                IDictionary<string, PlayerIOClient.DatabaseObject> dbObjects = loadObject.ans.dbObjects;
                Dictionary<string, ZPlayerInfo> info = new Dictionary<string, ZPlayerInfo>();

                // Entries come from the returned dictionary, not from _playersId, so the answer
                // holds exactly the keys that the load returned.
                foreach(KeyValuePair<string, PlayerIOClient.DatabaseObject> dbObjectIt in dbObjects)
                {
                    info.Add(dbObjectIt.Key, ZPlayerIoDbUtility.PlayerInfoFromDbObject(dbObjectIt.Value));
                }

                // The answer is Ok even when no objects came back, in which case the dictionary is
                // empty.
                ans = new ZJobPlayerInfoRequest.Ans(info, ZPlayerIoAnsCode.Ok, null);
            }
            else
            {
                ans = new ZJobPlayerInfoRequest.Ans(null, loadObject.ans.code, loadObject.ans.error);
            }

            Fetch(ans);

        }

    }
}
