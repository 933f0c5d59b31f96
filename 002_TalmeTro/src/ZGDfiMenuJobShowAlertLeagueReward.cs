/*
 * Shows the league reward alert with the player's position and the premium amount earned, and
 * fetches when its button is pressed. Only the single button, index 0, counts as success; any
 * other index, including the -1 of a forced fetch, is a failure.
 */
using System;
using System.Collections;
using TalmeTro;
using TalmeTro.Purchase;
using ZGFI.Utility;
using JalriNor;
using JalriNor.Global;
using JalriNor.Skeleton;

class ZGDfiMenuJobShowAlertLeagueReward
    : ZJobSimple<ZGDfiJobShowAlert.Ans> {

    private const int buttonIndexServerSelectOk = 0;

    private int  _position;
    private int  _premiumCount;

    public ZGDfiMenuJobShowAlertLeagueReward(int position, int premiumCount) {
        _position = position;
        _premiumCount = premiumCount;
    }

    protected override void DoBegin() {
        ZScriptEgoist<ZScheduleManager>.sharedInstance.StartCoroutine(CoDoBegin());
    }


    /// <summary>
    /// Forced fetches report button index -1, which matches no button.
    /// </summary>
    protected override ZGDfiJobShowAlert.Ans CreateForceFetchAns(bool ansCode) {
        return new ZGDfiJobShowAlert.Ans(ansCode, -1);
    }


    private IEnumerator CoDoBegin() {
        ZGDfiAlertView.CreateAndShowAlertViewLeagueReward(
            ZLocUtility.String("alert_view_title_league_reward"),
            ZLocUtility.StringFormat("alert_view_message_league_reward_position", _position),
            ZLocUtility.String("alert_view_message_league_reward_earned"),
            _premiumCount,
            OnAlertViewButtonClick);

        yield return null;
    }

    /// <summary>
    /// The alert reports the pressed index through this callback; nothing in this job grants the
    /// premium shown.
    /// </summary>
    private void OnAlertViewButtonClick(ZGDfiAlertView alertView, int btnIndex) {
        bool isSuccess = false;

        switch (btnIndex) {
            case buttonIndexServerSelectOk:                
                isSuccess = true;
                break;
        }

        Fetch(new ZGDfiJobShowAlert.Ans(isSuccess, btnIndex));
    }

}
