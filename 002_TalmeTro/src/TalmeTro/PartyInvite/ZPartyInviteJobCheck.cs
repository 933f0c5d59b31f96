/*
 * Collects and consumes pending party invites for one receiver. On a schedule-manager fiber it
 * first ensures a registered client. It then loads up to 1000 MatchInvite rows whose joinerId
 * matches the lowercased receiver id, and deletes those rows. Only after the delete succeeds does
 * it turn the loaded rows into ZPartyInvite objects. Each step waits for the previous job, the
 * first failure becomes the answer, and Fetch delivers exactly one Ans at the end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JalriNor.Skeleton;

namespace TalmeTro.PartyInvite
{
    public class ZPartyInviteJobCheck:
        JalriNor.ZJob <ZPartyInviteJobCheck.Ans>
    {
        private string _receiverId;

        public ZPartyInviteJobCheck (string receiverId)
        {
            _receiverId = receiverId;
        }

        protected override void DoBegin ()
        {
            // DoBegin only starts the fiber; the answer arrives later through Fetch.
            ZScriptEgoist<JalriNor.Global.ZScheduleManager>.sharedInstance.BeginFiber (CoCheckStrategy, null);
        }

        private IEnumerator CoCheckStrategy (object param)
        {
            Ans ans = null;

            var jobEnsureClient = new ZJobEnsureRegisteredClient ();

            yield return BeginAndWaitJob (jobEnsureClient);

            if (!jobEnsureClient.isSuccessful) {
                ans = new Ans (false, "Invites load failed: cannot ensure client", null);
            } else {

                // The receiver id is lowercased before it is used as the joinerId lookup value.
                var jobLoad = new PlayerIo.ZPlayerIoJobDbLoadRange (
                                  jobEnsureClient.ans.registeredClient,
                                  "MatchInvite",
                                  "joinerId",
                                  new object[]{_receiverId.ToLower ()},
                                  null,
                                  null,
                                  1000);

                yield return BeginAndWaitJob (jobLoad);

                if (!jobLoad.ans.isSuccessful) {
                    ans = new Ans (false, "Invites load failed: " + jobLoad.ans.error.Message, null);
                } else if (jobLoad.ans.dbObjects.Length > 0) {
                    // Rows are deleted before being returned, so an invite is handed out only
                    // once. If the delete fails, no invites are returned and the rows remain for a
                    // later check.
                    var itemkeys = jobLoad.ans.dbObjects.Select (xObj => xObj.Key).ToArray ();

                    var jobDelete = new PlayerIo.ZPlayerIoJobDbDeleteKeys (jobEnsureClient.ans.registeredClient, "MatchInvite", itemkeys);

                    yield return BeginAndWaitJob (jobDelete);

                    if (jobDelete.ans.isSuccessful) {

                        var invites = new List <ZPartyInvite> ();

                        // Conversion uses the rows already loaded, not a fresh query.
                        foreach (var oIt in jobLoad.ans.dbObjects) {

                            var itInvite = PlayerIo.ZPlayerIoDbUtility.PartyInviteFromDbObject (oIt);

                            invites.Add (itInvite);
                        }

                        ans = new Ans (true, null, invites);
                    } else {
                        ans = new Ans (false, "Invites delete failed: " + jobDelete.ans.error.Message, null);
                    }
                } else {
                    // No rows counts as success with an empty array. Failures carry null instead.
                    ans = new Ans (true, null, new ZPartyInvite[0]);
                }
            }

            // Guard so Fetch never receives a null answer.
            if (ans == null) {
                ans = new Ans (false, "Unknown error", null);
            }

            Fetch (ans);
        }

        /// <summary>
        /// Adds the loaded invites to the answer: null on failure, possibly empty on success.
        /// </summary>
        public class Ans:
            ZPartyInviteAns
        {
            private IEnumerable <ZPartyInvite> _invites;

            public Ans (bool isSuccess, string errorMessage, IEnumerable <ZPartyInvite> invites) :
                base (isSuccess, errorMessage)
            {
                _invites = invites;
            }

            public IEnumerable <ZPartyInvite> invites
            {
                get {
                    return _invites;
                }
            }
        }
    }
}
