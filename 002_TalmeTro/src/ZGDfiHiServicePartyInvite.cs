/*
 * Polls for party invites sent to the logged-in player and queues them for callers. Polling is
 * controlled by a pile of owner-tagged flags, and its top value decides whether the loop runs.
 * Each pass runs ZPartyInviteJobCheck, appends any returned invites and raises
 * eventInviteRecieved. Callers take invites out with ReleaseInvite.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JalriNor.Skeleton;
using TalmeTro.PartyInvite;

public class ZGDfiHiServicePartyInvite :
    ZScriptGlob <ZGDfiHiServicePartyInvite>
{
    /// <summary>
    /// Seconds to wait after each pass, so checks are at least this far apart.
    /// </summary>
    const float _checkInterval = 5.0f;
    
    //Action invites events
    public System.Action _eventInvitesRecieved = delegate { };
    
    public event System.Action eventInviteRecieved {
        add {
            _eventInvitesRecieved += value;
        }
        remove {
            _eventInvitesRecieved -= value;
        }
    }
    
    //Invites data
    public List<ZPartyInvite> _invites = new List<ZPartyInvite> ();
    
    public IEnumerable<ZPartyInvite> invites {
        get {
            return _invites;
        }
    }
    
    public int invitesCount {
        get {
            return _invites.Count;
        }
    }
    
    NorroRel.ZValuePile<bool> _autocheckPile = new NorroRel.ZValuePile<bool>();
    
    protected
    override void DoLoad ()
    {
        // The service's own false entry means autocheck stays off until another owner pushes true.
        _autocheckPile.Push (this, false);
    }
    
    public bool isAutocheckEnabled {
        get {
            return _autocheckPile.topValue;
        }
    }
    
    public void PushAutocheck (bool isEnabled, object owner)
    {
        _autocheckPile.Push (owner, isEnabled);
        // Each push or pop re-checks whether a polling loop has to be started.
        CheckForEnabled ();
    }
    
    public void PopAutocheck (object owner)
    {
        _autocheckPile.Pop (owner);
        CheckForEnabled ();
    }
    
    /// <summary>
    /// Indices after the removed one shift down, and an out-of-range index throws.
    /// </summary>
    public ZPartyInvite ReleaseInvite (int index)
    {
        ZPartyInvite response = _invites [index];
        _invites.RemoveAt (index);
        return response;
    }
    
    public IEnumerator CoCheckInvites ()
    {
        // The flag is re-read only after each wait, so turning it off ends the loop at the next
        // turn.
        while (isAutocheckEnabled) {
            // Guests and players without an id are skipped, but the loop keeps waiting and
            // re-checking.
            if (!ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.isGuest && ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.playerId != null) {
                var job = new ZPartyInviteJobCheck (ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.playerId);
                job.Begin ();
                // Waits a frame at a time until the job fetches. A failed job simply adds nothing
                // this round.
                while (!job.isFetched) {
                    yield return null;
                }
                if (job.isSuccessful && job.ans.invites != null && job.ans.invites.Count () > 0) {
                    _invites.AddRange (job.ans.invites);
                    _eventInvitesRecieved ();
                }
            }
            
            yield return new WaitForSeconds (_checkInterval);
        }
        // Clearing the handle lets CheckForEnabled start a new loop later.
        _checkCoroutine = null;
    }
    
    Coroutine _checkCoroutine;
    
    private void CheckForEnabled ()
    {
        // Only one polling loop runs at a time. Disabling lets it finish its current check, so
        // invites already taken from the database are kept, and then it ends.
        if (isAutocheckEnabled && _checkCoroutine == null) {
            _checkCoroutine = StartCoroutine (CoCheckInvites());
        }
    }
}
