/*
 * Fills one achievement table cell from a mission record and drives its reward, progress and
 * claim-button visibility through a small state machine. DoAwake looks up child widgets by fixed
 * paths and starts with everything hidden. SetData then stores the mission, fills the labels,
 * picks a state from the closed and complete flags, and refreshes the grade markers from the base
 * class list. Clicking the claim button first drops the cell to Idle, which hides its controls,
 * and then reports the mission id to the panel delegate.
 */
using System;
using JalriNor;
using JalriNor.Unity3d;
using UnityEngine;
using TalmeTro;

internal class ZGDfiMenuPanelAchViewCell : ZGDfiMenuPanelAchViewGenericCell, ZGDfiIButtonDelegate<ZGDfiMenuPanelAchViewBtn.BtnType>
{
    private const string _sptRewardCoinName = "spt_icon_coin1";
    private const string _sptRewardPremiumName = "spt_icon_premium1";
    private ZGDfiDataMission _dataMission;
    private ZGDfiLabel _lblDescription;
    private ZGDfiLabel _lblRewardCurrency;
    private ZGDfiButton _btnGetReward;
    private UISprite _sptBack;
    private UISprite _sptCurrency;
    private ZGDfiMenuMissionAccumProgressControl _missionAccumProgressControl;
    private Transform _trContainerReward;
    private Transform _trContainerAchAccumProgress;
    private State _state;


    /// <summary>
    /// Child paths must match the cell prefab; a missing child makes Find return null and the
    /// following GetComponent call throws.
    /// </summary>
    protected override void DoAwake()
    {
        _trContainerReward = gameObject.transform.Find("container_content/container_reward");
        _trContainerAchAccumProgress = gameObject.transform.Find("container_content/container_progress");
        var lblReward = gameObject.transform.Find("container_content/container_reward/reward_currency/lbl_reward");
        _lblRewardCurrency = lblReward.GetComponent<ZGDfiLabel>();
        var sptReward = gameObject.transform.Find("container_content/container_reward/reward_currency/spt_reward");
        _sptCurrency = sptReward.GetComponent<UISprite>();
        var lblDesc = gameObject.transform.Find("container_content/lbl_description");
        _lblDescription = lblDesc.GetComponent<ZGDfiLabel>();
        var btnGetReward = gameObject.transform.Find("container_content/container_btn/btn_get_reward");
        _btnGetReward = btnGetReward.GetComponent<ZGDfiButton>();
        var missionAccumProgressControl = gameObject.transform.Find("container_content/container_progress/ach_progress");
        _missionAccumProgressControl = missionAccumProgressControl.GetComponent<ZGDfiMenuMissionAccumProgressControl>();

        _trContainerReward.gameObject.SetActive(false);
        _trContainerAchAccumProgress.gameObject.SetActive(false);
        ChangeBtnState(false);
    }

    /// <summary>
    /// Returns an empty string until SetData has stored a mission.
    /// </summary>
    public string id {
        get {
            var missionId = _dataMission != null ? _dataMission.id : string.Empty;
            return missionId;
        }
    }

    public void SetData(ZGDfiDataMission dataMission)
    {
        _dataMission = dataMission;
        // SetData expects a non-null mission; unlike id, it dereferences the mission without
        // checking it.
        _lblDescription.SetLocalizedText(TalmeTro.ZLocUtility.String(_dataMission.descriptionKey));
        // The mission context is reinterpreted as an achievement type through int; context value 0
        // selects the coin sprite, and any other value selects the premium sprite.
        var achType = (ZGDfiAchType)(int)dataMission.context;
        _sptCurrency.spriteName = (int)achType == 0 ? _sptRewardCoinName : _sptRewardPremiumName;
        var missionReward = GetRewardCurrencyKey(achType);
        // A reward missing from the dictionary shows as 0 instead of failing.
        var currCurrencyReward = 0;

        if (dataMission.rewards.ContainsKey(missionReward)) {
            currCurrencyReward = dataMission.rewards[missionReward];
        }
        _lblRewardCurrency.text = string.Format("{0}", currCurrencyReward);
        _missionAccumProgressControl.SetValue(_dataMission.reqCounter, _dataMission.curCounter);

        // Closed wins over complete: a mission with both flags set becomes Closed, which hides the
        // reward and the button.
        var state = _dataMission.isClosed ? State.Closed : _dataMission.isComplete ? State.Complete : State.Normal;
        SwitchToState(state);
        ChangeGradeInfoStates();
    }

    private void SwitchToState(State state)
    {
        switch (state) {
            case State.Idle:
                _trContainerReward.gameObject.SetActive(false);
                _trContainerAchAccumProgress.gameObject.SetActive(false);
                ChangeBtnState(false);
                break;
            case State.Normal:
                _trContainerReward.gameObject.SetActive(true);
                // The progress bar shows only for Accum and Progress mission modes.
                _trContainerAchAccumProgress.gameObject.SetActive(IsProgressBarSupportMode());
                ChangeBtnState(false);
                break;
            case State.Complete:
                _trContainerReward.gameObject.SetActive(true);
                _trContainerAchAccumProgress.gameObject.SetActive(false);
                ChangeBtnState(true);
                break;
            case State.Closed:
                _trContainerReward.gameObject.SetActive(false);
                _trContainerAchAccumProgress.gameObject.SetActive(false);
                ChangeBtnState(false);
                break;
        }
        _state = state;
    }

    public enum State
    {
        Idle = 0,
        Normal = 1,
        Complete = 2,
        Closed = 3
    }

    
    private bool IsProgressBarSupportMode()
    {
        return _dataMission.missionModeType == ZGDfiMissionModeType.Accum || _dataMission.missionModeType == ZGDfiMissionModeType.Progress;
    }

    private void ChangeBtnState(bool isActive)
    {
        _btnGetReward.isLocked = !isActive;
        _btnGetReward.gameObject.SetActive(isActive);
    }

    private void ChangeGradeInfoStates()
    {
        const bool isClosedState = true;

        foreach (var gradeInfo in this.gradeInfoList) {
            // A grade marker lights up when its grade index is below the mission's current grade,
            // or for every marker once the mission is closed; for example, curGrade 2 activates
            // indices 0 and 1.
            var isActive = (gradeInfo.MissionGradeType.ToGradeIndex() < _dataMission.curGrade) || _dataMission.isClosed == isClosedState;
            gradeInfo.ChangeState(isActive);
        }
    }

    private static ZGDfiMissionRewardType GetRewardCurrencyKey(ZGDfiAchType achType)
    {
        // Coin is the default, so any achievement type other than Hard maps to the coin reward.
        var currencyKey = ZGDfiMissionRewardType.Coin;

        switch (achType) {
            case ZGDfiAchType.Soft:
                currencyKey = ZGDfiMissionRewardType.Coin;
                break;

            case ZGDfiAchType.Hard:
                currencyKey = ZGDfiMissionRewardType.Premium;
                break;
        }
        return currencyKey;
    }

    #region ZGDfiIButtonDelegate

    public void OnClick(ZGDfiMenuPanelAchViewBtn.BtnType buttonType, object buttonTag)
    {
        // Going Idle first hides and locks the claim button, for every button type, before the
        // delegate is told.
        SwitchToState(State.Idle);

        switch (buttonType) {
            case ZGDfiMenuPanelAchViewBtn.BtnType.GetReward:
                // The delegate is the base-class field assigned from outside; it receives only the
                // mission id.
                panelAchViewDelegate.HandleGetReward(_dataMission.id);
                break;
        }
    }

    public void OnPress(ZGDfiMenuPanelAchViewBtn.BtnType buttonType, bool isPressed)
    {
    }

    #endregion
}
