/*
 * Background jobs that read and write party invites in the "MatchInvite" table of the PlayerIO
 * database, together with their result types. Both jobs run as fibers on the schedule manager and
 * await nested jobs in sequence: first a registered client is ensured, then database jobs use it.
 * The check job loads the rows for one receiver, deletes them and only then turns them into
 * invites. The send job loads or creates the row keyed from the invite, fills it and saves it.
 * Every path of both strategies builds one answer and passes it to a single Fetch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JalriNor;
using JalriNor.Skeleton;
using TalmeTro.PlayerIo;
using PlayerIOClient;

namespace TalmeTro.PartyInvite {
	public class ZPartyInviteAns: ZAns {
		private bool _isSuccessful;
		private string _errorMessage;

		public ZPartyInviteAns(bool isSuccessful, string errorMessage) {
			_isSuccessful = isSuccessful;
			_errorMessage = errorMessage;
		}

		public override bool isSuccessful {
			get { return _isSuccessful; }
		}

		public string errorMessage {
			get { return _errorMessage; }
		}
	}

	public class ZPartyInviteJobCheck: ZJob<ZPartyInviteJobCheck.Ans> {
		private string _receiverId;

		public ZPartyInviteJobCheck(string receiverId) {
			_receiverId = receiverId;
		}

		protected override void DoBegin() {
			// The null is the fiber parameter; the strategy ignores it.
			ZScriptEgoist<JalriNor.Global.ZScheduleManager>.sharedInstance.BeginFiber(CoCheckStrategy, null);
		}

		private IEnumerator CoCheckStrategy(object param) {
			Ans ans = null;
			ZJobEnsureRegisteredClient jobEnsureClient = new ZJobEnsureRegisteredClient();
			yield return BeginAndWaitJob(jobEnsureClient);
			if (!jobEnsureClient.isSuccessful) {
				ans = new Ans(false, "Invites load failed: cannot ensure client", null);
			} else {
				// The receiver id is lowercased, matching playerId in the login manager, which is
				// built from an email lowercased at login. A single load returns at most 1000
				// rows; rows beyond that stay in the table for a later poll.
				ZPlayerIoJobDbLoadRange jobLoad = new ZPlayerIoJobDbLoadRange(jobEnsureClient.ans.registeredClient, "MatchInvite", "joinerId", new object[] { _receiverId.ToLower() }, null, null, 1000);
				yield return BeginAndWaitJob(jobLoad);
				if (!jobLoad.ans.isSuccessful) {
					ans = new Ans(false, "Invites load failed: " + jobLoad.ans.error.Message, null);
				} else if (jobLoad.ans.dbObjects.Length > 0) {
					// Rows are deleted before being converted, so each invite is handed out once;
					// if the delete fails no invites are returned and the rows remain for the next
					// check.
					string[] itemkeys = jobLoad.ans.dbObjects.Select(xObj => xObj.Key).ToArray();
					ZPlayerIoJobDbDeleteKeys jobDelete = new ZPlayerIoJobDbDeleteKeys(jobEnsureClient.ans.registeredClient, "MatchInvite", itemkeys);
					yield return BeginAndWaitJob(jobDelete);
					if (jobDelete.ans.isSuccessful) {
						List<ZPartyInvite> invites = new List<ZPartyInvite>();
						foreach (DatabaseObject oIt in jobLoad.ans.dbObjects) {
							ZPartyInvite itInvite = ZPlayerIoDbUtility.PartyInviteFromDbObject(oIt);
							invites.Add(itInvite);
						}
						ans = new Ans(true, null, invites);
					} else {
						ans = new Ans(false, "Invites delete failed: " + jobDelete.ans.error.Message, null);
					}
				} else {
					// An empty array rather than null, so a successful check with nothing waiting
					// still reports success.
					ans = new Ans(true, null, new ZPartyInvite[0]);
				}
			}
			// Fallback so Fetch is never called with a null answer.
			if (ans == null) {
				ans = new Ans(false, "Unknown error", null);
			}
			Fetch(ans);
		}

		/// <summary>
		/// Adds the received invites to the base result; they are null on failure.
		/// </summary>
		public class Ans: ZPartyInviteAns {
			private IEnumerable<ZPartyInvite> _invites;

			public Ans(bool isSuccess, string errorMessage, IEnumerable<ZPartyInvite> invites) : base(isSuccess, errorMessage) {
				_invites = invites;
			}

			public IEnumerable<ZPartyInvite> invites {
				get { return _invites; }
			}
		}
	}

	public class ZPartyInviteJobSend: ZJob<ZPartyInviteAns> {
		private ZPartyInvite _invite;

		public ZPartyInviteJobSend(ZPartyInvite invite) {
			_invite = invite;
		}

		protected override void DoBegin() {
			ZScriptEgoist<JalriNor.Global.ZScheduleManager>.sharedInstance.BeginFiber(CoSendStrategy, null);
		}

		private IEnumerator CoSendStrategy(object param) {
			ZPartyInviteAns ans = null;
			ZJobEnsureRegisteredClient jobEnsureClient = new ZJobEnsureRegisteredClient();
			yield return BeginAndWaitJob(jobEnsureClient);
			if (!jobEnsureClient.isSuccessful) {
				ans = new ZPartyInviteAns(false, "Invite send failed: cannot ensure client");
			} else {
				// The row key comes from the invite, so a repeated send that yields the same key
				// loads and overwrites that row instead of adding another.
				ZPlayerIoJobDbLoadOrCreate jobLoad = new ZPlayerIoJobDbLoadOrCreate(jobEnsureClient.ans.registeredClient, "MatchInvite", ZPlayerIoDbUtility.PartyInviteToKey(_invite));
				yield return BeginAndWaitJob(jobLoad);
				if (!jobLoad.ans.isSuccessful) {
					// The database error message is passed without a prefix, unlike in the check
					// job.
					ans = new ZPartyInviteAns(false, jobLoad.ans.error.Message);
				} else {
					DatabaseObject dbObject = jobLoad.ans.dbObject;
					ZPlayerIoDbUtility.PartyInviteToDbObject(_invite, dbObject);
					ZPlayerIoJobDbSaveObject jobSave = new ZPlayerIoJobDbSaveObject(dbObject);
					yield return BeginAndWaitJob(jobSave);
					if (jobSave.ans.isSuccessful) {
						ans = new ZPartyInviteAns(true, null);
					} else {
						ans = new ZPartyInviteAns(false, jobSave.ans.error.Message);
					}
				}
			}
			if (ans == null) {
				ans = new ZPartyInviteAns(false, "Unknown error");
			}
			Fetch(ans);
		}
	}
}
