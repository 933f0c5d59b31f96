/*
 * Loads the player's record from the ProfileAch table of the PlayerIO database, creating it if
 * absent, and reports it through an Ans. The work runs as a coroutine on a shared scheduler. First
 * a guest connection job runs, then a load-or-create job runs on the client it returns, so the two
 * must run in that order.
 */
namespace TalmeTro
{
    using System.Collections;
    using System.Collections.Generic;

    using JalriNor;

    internal class ZJobMissionGetDbObject : ZJob<ZJobMissionGetDbObject.Ans>
    {
        readonly string _playerId;

        public ZJobMissionGetDbObject(string playerId)
        {
            this._playerId = playerId;
        }

        override protected void DoBegin()
        {
            // DoBegin only schedules the coroutine, so the answer arrives later through Fetch.
            JalriNor.Skeleton.ZScriptEgoist<JalriNor.Global.ZScheduleManager>.sharedInstance.StartCoroutine(this.CoDoBegin());
        }

        IEnumerator CoDoBegin()
        {
            PlayerIo.ZPlayerIoJobGuestConnect connectAsGuest = new PlayerIo.ZPlayerIoJobGuestConnect(ZConst.playerIoGuestConnectionSecret);
            yield return BeginAndWaitJob(connectAsGuest);

            Ans ans;
            if (connectAsGuest.ans.isSuccessful)
            {
                PlayerIOClient.Client client = connectAsGuest.ans.client;
                PlayerIo.ZPlayerIoJobDbLoadOrCreate jobLoadOrCreate = new PlayerIo.ZPlayerIoJobDbLoadOrCreate(client, "ProfileAch", this._playerId);
                yield return BeginAndWaitJob(jobLoadOrCreate);
                if (jobLoadOrCreate.isSuccessful)
                {
                    // A load that succeeds but yields no object is still reported as failure.
                    if (jobLoadOrCreate.ans.dbObject != null)
                    {
                        ans = new Ans(jobLoadOrCreate.ans.dbObject, true);
                    }
                    else
                    {
                        ans = new Ans(null, false);
                    }
                }
                else
                {
                    ans = new Ans(null, false);
                }
            }
            else
            {
                ans = new Ans(null, false);
            }
            // Every branch above assigns ans, so Fetch runs once at the end with either the object
            // and true, or null and false.
            Fetch(ans);
        }

        /// <summary>
        /// The success flag goes to ZAnsSimple through base(code), and the database object is null
        /// whenever that flag is false.
        /// </summary>
        public class Ans : ZAnsSimple
        {
            readonly PlayerIOClient.DatabaseObject _profileAchDbObject;

            public Ans(PlayerIOClient.DatabaseObject profileAchDbObject, bool code) : base(code)
            {
                this._profileAchDbObject = profileAchDbObject;
            }

            public PlayerIOClient.DatabaseObject profileAchDbObject
            {
                get
                {
                    return this._profileAchDbObject;
                }
            }
        }
    }
}
