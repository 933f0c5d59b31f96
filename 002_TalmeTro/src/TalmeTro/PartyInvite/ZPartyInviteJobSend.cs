/*
 * Stores one party invite in the MatchInvite table. After ensuring a registered client, it loads
 * or creates the row keyed from the invite, copies the invite's fields into it and saves it. The
 * steps run in order on a schedule-manager fiber, each waiting for the previous job. The first
 * failure stops the chain, its message becomes the answer, and Fetch is called once at the end.
 */
using UnityEngine;
using System.Collections;
using JalriNor.Skeleton;

namespace TalmeTro.PartyInvite
{
    public class ZPartyInviteJobSend:
        JalriNor.ZJob <ZPartyInviteAns>
    {
        private ZPartyInvite _invite;

        public ZPartyInviteJobSend (ZPartyInvite invite)
        {
            _invite = invite;
        }

        protected override void DoBegin ()
        {
            ZScriptEgoist<JalriNor.Global.ZScheduleManager>.sharedInstance.BeginFiber (CoSendStrategy, null);
        }

        private IEnumerator CoSendStrategy (object param)
        {
            ZPartyInviteAns ans = null;

            var jobEnsureClient = new ZJobEnsureRegisteredClient ();

            yield return BeginAndWaitJob (jobEnsureClient);

            if (!jobEnsureClient.isSuccessful) {
                ans = new ZPartyInviteAns (false, "Invite send failed: cannot ensure client");
            } else {

                // Load-or-create means an invite that maps to an existing key updates that row
                // rather than adding another.
                var jobLoad = new PlayerIo.ZPlayerIoJobDbLoadOrCreate (jobEnsureClient.ans.registeredClient,
                                                                "MatchInvite",
                                                                PlayerIo.ZPlayerIoDbUtility.PartyInviteToKey (_invite));
                yield return BeginAndWaitJob (jobLoad);

                if (!jobLoad.ans.isSuccessful) {
                    // Unlike the client failure above, this passes the raw error text without a
                    // prefix.
                    ans = new ZPartyInviteAns (false, jobLoad.ans.error.Message);
                } else {
                    var obj = jobLoad.ans.dbObject;

                    PlayerIo.ZPlayerIoDbUtility.PartyInviteToDbObject (_invite, obj);

                    var jobSave = new PlayerIo.ZPlayerIoJobDbSaveObject (obj);

                    yield return BeginAndWaitJob (jobSave);

                    if (jobSave.ans.isSuccessful) {
                        ans = new ZPartyInviteAns (true, null);
                    } else {
                        ans = new ZPartyInviteAns (false, jobSave.ans.error.Message);
                    }
                }
            }

            // Guard so Fetch never receives a null answer.
            if (ans == null) {
                ans = new ZPartyInviteAns (false, "Unknown error");
            }

            Fetch (ans);
        }
    }
}
