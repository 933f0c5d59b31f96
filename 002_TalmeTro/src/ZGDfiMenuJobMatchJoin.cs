/*
 * Handles an incoming party invite: it shows an accept or cancel alert with a live countdown. On
 * accept it cancels any current match, returns the menu to the root screen, joins the party and
 * starts a party-joined online match. The menu controller's screen lock is pushed at the start and
 * popped just before the single Fetch, which every branch reaches. The answer repeats the join
 * job's slot index, client number and slot parameter data, or -1, -1 and null when nothing was
 * joined.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JalriNor.DotNet;
using JalriNor.Skeleton;
using JalriNor.Global;
using TalmeTro;
using TalmeTro.PartyInvite;
using SyviLia.Photon;

class ZGDfiMenuJobMatchJoin: JalriNor.ZJob<ZGDfiMenuJobMatchJoin.Ans> {
    #region 'Constants'
    /// <summary>
    /// These must match the order of the button array passed to the invite alert: cancel first, OK
    /// second.
    /// </summary>
    private const int btnIndexCancel=0;
    private const int btnIndexOk=1;
    #endregion


    #region 'Delegates'
    #endregion


    #region 'Types'
    public new class Ans: JalriNor.ZAnsSimple {
        // 'Variables'
        private int _localSlotIndex;
        private int _localClientNr;

        private Hashtable _slotsParamSetData;

        // 'Setup'
        public Ans(bool isSuccessful): this (isSuccessful, -1, -1, null) {
        }

        /// <summary>
        /// The one-argument constructor chains here with -1, -1 and null, which mark an answer with
        /// no joined slot.
        /// </summary>
        public Ans(bool isSuccessful, int localSlotIndex, int localClientNr, Hashtable slotsParamSetData): base(isSuccessful) {
            _localSlotIndex=localSlotIndex;
            _localClientNr=localClientNr;
            _slotsParamSetData=slotsParamSetData;
        }

        public int localSlotIndex { get { return _localSlotIndex; } }
        public int localClientNr { get { return _localClientNr; } }
        public Hashtable slotsParamSetData { get { return _slotsParamSetData; } }
    }
    #endregion


    #region 'Static'
    #endregion


    #region 'Variables'
    private readonly ZPartyInvite _partyInvite;
    private readonly ZGDfiIMenuController _menuController;
    #endregion


    #region 'Setup'
    public ZGDfiMenuJobMatchJoin(ZPartyInvite partyInvite, ZGDfiIMenuController menuController) {
        _partyInvite=partyInvite;
        _menuController=menuController;
    }
    #endregion


    #region 'ZJob Methods'
    protected override void DoBegin() {
        JalriNor.Skeleton.ZScriptEgoist<JalriNor.Global.ZScheduleManager>.sharedInstance.StartCoroutine(CoDoBegin());
    }
    #endregion


    #region 'Operations'
    private IEnumerator CoDoBegin() {
        _menuController.PushScreenLock(this, true);

        Ans localAns=null;

        // Seconds left of a 30-second invite window, measured from the invite's send time in UTC;
        // an invite sent 12 s ago leaves 18.
        float restSeconds=30f-(float)(ZScriptEgoist<ZTimeManager>.sharedInstance.nowUtc-_partyInvite.sendTime).TotalSeconds;
        // Values outside 5 to 30 log a warning and are then clamped: an invite sent 40 s ago gives
        // -10, which is raised to 5, so the user always gets at least five seconds.
        JalriNor.ZDebug.Warning(restSeconds>=5f && restSeconds<=30f, "Party invite rest time is wrong: {0}", restSeconds);
        restSeconds=System.Math.Max(restSeconds, 5f);
        restSeconds=System.Math.Min(restSeconds, 30f);

        ZGDfiJobShowAlert jobShowAlertMatchJoin=new ZGDfiJobShowAlert(ZLocUtility.String("alert_view_title_party_invite"),
                                                                      ZLocUtility.StringFormat("alert_view_message_party_invite", _partyInvite.creatorName, (int)restSeconds), -1,
                                                                      true,
                                                                      new ZGDfiLocalizedString[] { ZLocUtility.String("menu_btn_cancel"), ZLocUtility.String("menu_btn_ok") });
        jobShowAlertMatchJoin.Begin();

        // Rebuilds the same localized message as a format string with one open slot: the creator
        // name replaces {0} and {1} becomes {0}. For example, "{0} invites you, {1} s" becomes
        // "Name invites you, {0} s", leaving the timer job to fill in the seconds.
        string timerFormatString=ZLocUtility.String("alert_view_message_party_invite").text;
        timerFormatString=timerFormatString.Replace("{0}", _partyInvite.creatorName);
        timerFormatString=timerFormatString.Replace("{1}", "{0}");

        // The timer is given the alert job together with the starting whole seconds shown in the
        // initial message.
        ZGDfiJobTickAlertTimer jobTickAlertTimer=new ZGDfiJobTickAlertTimer(jobShowAlertMatchJoin, timerFormatString, (int)restSeconds);
        jobTickAlertTimer.Begin();

        // Waits until either the user answers or the countdown finishes, whichever comes first.
        while(!jobShowAlertMatchJoin.isFetched && !jobTickAlertTimer.isFetched) { yield return null; }
        // Whichever job is still running is force-fetched with false, so when the countdown ends
        // first the alert is closed and its answer decides the branch below.
        if(jobShowAlertMatchJoin.isBegun) {
            jobShowAlertMatchJoin.ForceFetch(false);
        }
        if(jobTickAlertTimer.isBegun) {
            jobTickAlertTimer.ForceFetch(false);
        }

        if(jobShowAlertMatchJoin.isSuccessful) {
            if(jobShowAlertMatchJoin.ans.btnIndex==btnIndexOk) {
                // The loading activity covers cancelling, navigation and joining, and is released
                // before any result alert.
                ZActivityUtility.RetainActivity(this, ZLocUtility.String("activity_view_message_loading"));

                // Cancel curr match.
                if(ZGDfiMatchMaster.isExists()) {
                    // An existing match is cancelled and awaited before the menu navigates and the
                    // join starts.
                    ZGDfiMenuJobCancelMatchMaster jobCancelMatchMaster=new ZGDfiMenuJobCancelMatchMaster();
                    jobCancelMatchMaster.Begin();
                    while(!jobCancelMatchMaster.isFetched) { yield return null; }
                }

                _menuController.NavigateStrong(JalriNor.Model.ZDirWay.Forward, ZGDfiMenuScreenType.Root, null);
                // One frame lets the root screen settle before the join job begins.
                yield return null; // Wait one frame for gui elements to update.

                
                ZPhotonExJobPartyJoin menuJobPartyJoin=new ZPhotonExJobPartyJoin(_partyInvite);
                menuJobPartyJoin.Begin();
                while(!menuJobPartyJoin.isFetched) { yield return null; }

                ZActivityUtility.ReleaseActivity(this);

                if(menuJobPartyJoin.isSuccessful) {
                    // Builds the party-joined match and passes the join results and the invite's
                    // room name to its party-joiner module. The first local player's type comes
                    // from the assigned slot index, and all of this is set before the match
                    // begins.
                    ZGDfiMatchMaster masterFfaOnlineJoined=ZGDfiMatchMaster.Create(ZGDfiMatchMaster.MatchType.FfaOnlinePartyJoined);
                    ZGDfiMatchMasterModulePartyJoiner modulePartyJoiner=masterFfaOnlineJoined.GetModule<ZGDfiMatchMasterModulePartyJoiner>();
                    modulePartyJoiner.Setup(menuJobPartyJoin.ans.localSlotIndex, menuJobPartyJoin.ans.localClientNr, _partyInvite.roomName, menuJobPartyJoin.ans.slotsParamSetData);
                    ZGDfiMatchMasterModuleFfa moduleFfa=masterFfaOnlineJoined.GetModule<ZGDfiMatchMasterModuleFfa>();
                    moduleFfa.localPlayers[0].playerType=ZGDfiMenuPlayerTypeExtensions.ToPlayerIndex(modulePartyJoiner.localSlotIndex);
                    masterFfaOnlineJoined.Begin();

                    localAns=new Ans(true, menuJobPartyJoin.ans.localSlotIndex, menuJobPartyJoin.ans.localClientNr, menuJobPartyJoin.ans.slotsParamSetData);
                } else {
                    // Can't connect show alert and return.
                    ZGDfiJobShowAlert jobShowAlert=new ZGDfiJobShowAlert(ZLocUtility.String("alert_view_title_error"),
                                                                         ZLocUtility.String("alert_view_message_party_cancelled"), -1,
                                                                         true, new ZGDfiLocalizedString[] { ZLocUtility.String("alert_view_btn_ok") });
                    // A failed join shows an alert and waits for it to be dismissed before
                    // answering with failure.
                    jobShowAlert.Begin();
                    while(!jobShowAlert.isFetched) { yield return null; }
                    
                    localAns=new Ans(false);
                }
            } else {
                // Canceled!
                localAns=new Ans(false);
            }
        } else {
            // Canceled!
            localAns=new Ans(false);
        }

        // Reached on every path, after any alert has closed.
        _menuController.PopScreenLock(this);
        Fetch(localAns);
    }
    #endregion
}
