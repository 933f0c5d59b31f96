/*
 * Loads the PlayerInfo objects for one or several player ids in a single key load. It answers a
 * dictionary from each loaded key to its ZPlayerInfo. Both constructors funnel into Init, and the
 * single-id one wraps the id in a one-element array. DoBegin runs CoGetInfo as a scheduler fiber;
 * DoForceFetch ends that fiber and answers UnknownError regardless of the code passed in.
 */
using PlayerIOClient;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JalriNor;
using JalriNor.Global;
using JalriNor.Skeleton;

namespace TalmeTro.PlayerIo
{
    public class ZJobPlayerInfoRequest : ZPlayerIoJobParallel<ZJobPlayerInfoRequest.Ans>
    {
        Client _client;
        string[] _playersId;

        public ZJobPlayerInfoRequest(Client client, string playerId)
        {
            Init(client, playerId);
        }

        public ZJobPlayerInfoRequest(Client client, string[] playersId)
        {
            Init(client, playersId);
        }

        protected override void DoBegin()
        {
            ZScriptEgoist<ZScheduleManager>.sharedInstance.BeginFiber(this.CoGetInfo, null);
        }
        protected override void DoForceFetch(ZPlayerIoAnsCode ansCode, out Ans outAns, ref ZIJob restoringJob)
        {
            ZScriptEgoist<ZScheduleManager>.sharedInstance.TryEndFiber(this.CoGetInfo);

            outAns = new Ans(null, ZPlayerIoAnsCode.UnknownError, null);
        }

        void Init(Client client, string playerid)
        {
            string[] playerArray = { playerid };
            Init(client, playerArray);
        }

        void Init(Client client, string[] playersId)
        {
            _client = client;
            _playersId = playersId;
        }

        IEnumerator CoGetInfo(object param)
        {
            Ans ans = null;
            ZPlayerIoJobDbLoadKeys loadObject = new ZPlayerIoJobDbLoadKeys(_client, "PlayerInfo", _playersId);
            // Starts the load and yields on BeginAndWaitJob before reading its result.
            yield return BeginAndWaitJob(loadObject);

            if (loadObject.isSuccessful == true)
            {
                IDictionary<string, DatabaseObject> dbObjects = loadObject.ans.dbObjects;
                // Holds only the keys the load returned. Because the source is a dictionary its
                // keys are unique, so Add never meets a duplicate here.
                // ZJobLeaderBoardRequestTopPlayers indexes this by the requested id.
                Dictionary<string, ZPlayerInfo> info = new Dictionary<string, ZPlayerInfo>();
                foreach (KeyValuePair<string, DatabaseObject> dbObjectIt in dbObjects)
                {
                    info.Add(dbObjectIt.Key, ZPlayerIoDbUtility.PlayerInfoFromDbObject(dbObjectIt.Value));
                }
                ans = new Ans(info, ZPlayerIoAnsCode.Ok, null);
            }
            else
            {
                // On failure info is null, so callers must check isSuccessful before reading it.
                ans = new Ans(null, loadObject.ans.code, loadObject.ans.error);
            }
            Fetch(ans);
        }

        public class Ans : ZPlayerIoAns
        {
            public Dictionary<string, ZPlayerInfo> info;

            public Ans(Dictionary<string, ZPlayerInfo> playerInfo, ZPlayerIoAnsCode code, PlayerIOError error) : base(code, error)
            {
                info = playerInfo;
            }
        }
    }
}
