/*
 * Polls the backend for party invites addressed to the logged-in player while autocheck is
 * enabled, appends them to a public list and raises an event when a check returns any. Whether
 * autocheck is enabled is the top value of a pile of owner-tagged booleans. PushAutocheck and
 * PopAutocheck change that pile and then call CheckForEnabled, which starts the polling coroutine
 * only if none is running. Callers take received invites out with ReleaseInvite.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JalriNor;
using JalriNor.Skeleton;
using NorroRel;
using TalmeTro;
using TalmeTro.PartyInvite;
using TalmeTro.PlayerIo;
using PlayerIOClient;

public class ZGDfiHiServicePartyInvite: ZScriptGlob<ZGDfiHiServicePartyInvite> {
	/// <summary>
	/// Seconds to wait between checks, counted after each check finishes.
	/// </summary>
	private const float _checkInterval = 5F;

	public List<ZPartyInvite> _invites = new List<ZPartyInvite>();
	public Action _eventInvitesRecieved = () => { };
	private ZValuePile<bool> _autocheckPile = new ZValuePile<bool>();
	private bool _isChecking;

	public event Action eventInviteRecieved {
		add { _eventInvitesRecieved += value; }
		remove { _eventInvitesRecieved -= value; }
	}

	protected override void DoLoad() {
		// The manager pushes false under its own ownership, so autocheck stays off until some
		// other owner pushes true.
		_autocheckPile.Push(this, false);
	}

	public IEnumerable<ZPartyInvite> invites {
		get { return _invites; }
	}

	public int invitesCount {
		get { return _invites.Count; }
	}

	public bool isAutocheckEnabled {
		get { return _autocheckPile.topValue; }
	}

	public void PushAutocheck(bool isEnabled, object owner) {
		_autocheckPile.Push(owner, isEnabled);
		CheckForEnabled();
	}

	public void PopAutocheck(object owner) {
		_autocheckPile.Pop(owner);
		CheckForEnabled();
	}

	public ZPartyInvite ReleaseInvite(int index) {
		// An index outside the list makes List throw ArgumentOutOfRangeException before anything
		// is removed.
		ZPartyInvite invite = _invites[index];
		_invites.RemoveAt(index);
		return invite;
	}

	public IEnumerator CoCheckInvites() {
		// The flag is read again after every wait, so disabling and then re-enabling within one
		// interval keeps the same coroutine running.
		while (isAutocheckEnabled) {
			// Guests and players without an id skip the request but still wait the full interval.
			if (!ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.isGuest && ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.playerId != null) {
				ZPartyInviteJobCheck job = new ZPartyInviteJobCheck(ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.playerId);
				job.Begin();
				while (!job.isFetched) {
					yield return null;
				}
				// On failure the answer carries null invites; an empty result raises no event.
				if (job.isSuccessful && job.ans.invites != null && job.ans.invites.Count() > 0) {
					_invites.AddRange(job.ans.invites);
					_eventInvitesRecieved();
				}
			}
			yield return new WaitForSeconds(_checkInterval);
		}
		// Clearing the flag lets the next enable start a fresh coroutine.
		_isChecking = false;
	}

	/// <summary>
	/// Enabling starts a polling coroutine unless one is already running; disabling lets the
	/// running coroutine finish its current check and then end.
	/// </summary>
	private void CheckForEnabled() {
		if (isAutocheckEnabled) {
			if (!_isChecking) {
				_isChecking = true;
				StartCoroutine(CoCheckInvites());
			}
		}
	}
}

namespace TalmeTro.PartyInvite {
	public class ZPartyInvite {
		public string creatorName;
		public string joinerId;
		public string roomName;
		public string serverAddress;
		/// <summary>
		/// Set to local time when the object is constructed.
		/// </summary>
		public DateTime sendTime = DateTime.Now;

		public override string ToString() {
			return string.Format("ZPartyInvite:\n creatorName = {0}\n joinerId = {1}\n roomName = {2}\n server = {3}\n sendTime = {4}\n", creatorName, joinerId, roomName, serverAddress, sendTime);
		}
	}
}
