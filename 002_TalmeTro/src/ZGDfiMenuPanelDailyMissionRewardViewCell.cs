/*
 * Displays one reward slot as a chest that opens to show a reward icon, an amount label and a
 * particle effect. DoAwake caches the child objects by path and maps four reward types to icon
 * sprite names. SetData stores the shared mission snapshot and this slot's reward type, writes the
 * amount, and picks Closed, Complete or Locked from the snapshot's flags. ShowReward later runs a
 * coroutine that moves the slot into one of the two showing states. Every look is set in
 * SwitchToState, which also makes the cell selectable only while Complete.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal class ZGDfiMenuPanelDailyMissionRewardViewCell : ZGDfiTableViewCell
{
    /// <summary>
    /// Each value is one fixed look applied by SwitchToState. Idle is the default value, so a new
    /// cell's _state is Idle before SwitchToState has set any visuals.
    /// </summary>
    public enum State
    {
        Idle,
        Locked,
        Complete,
        ShowingRewardChosen,
        ShowingRewardIgnored,
        Closed
    }

    #region Constants

    private const string _sptBoxCompleteName = "spt_icon_chest1";
    private const string _sptBoxLockedName = "spt_icon_chest2";
    private const string _sptBoxClosedName = "spt_icon_chest1";

    /// <summary>
    /// Seconds that the untapped slots wait before revealing, so the tapped slot shows first. Being
    /// a public field, it can be set per cell in the Inspector.
    /// </summary>
    public float showParticleDelay = 1.0f;

    #endregion

    #region Fields

    private Transform _trParticle;
    private ZGDfiMissionRewardType _rewardType;
    private ZGDfiDataMission _dataMission;

    private UISprite _sptBox;
    private UISprite _sptReward;
    private ZGDfiLabel _lblRewardChosen;
    private ZGDfiLabel _lblRewardIgnored;

    /// <summary>
    /// Filled in DoAwake. A reward type without an entry makes the sprite lookup in SetData throw
    /// KeyNotFoundException.
    /// </summary>
    private readonly Dictionary<ZGDfiMissionRewardType, string> _rewardToSprite = new Dictionary<ZGDfiMissionRewardType, string>();

    private State _state;

    #endregion


    #region READ-ONLY properties

    public ZGDfiDataMission dataMission
    {
        get { return this._dataMission; }
    }

    public ZGDfiMissionRewardType rewardType
    {
        get { return this._rewardType; }
    }

    #endregion

    #region ZGDfiTableViewCell

    protected override void DoAwake()
    {
        this._trParticle = this.gameObject.transform.Find("particle");
        Transform trSptBox = this.gameObject.transform.Find("container_reward/spt_box");
        this._sptBox = trSptBox.GetComponent<UISprite>();

        Transform trSptReward = this.gameObject.transform.Find("container_reward/spt_reward");
        this._sptReward = trSptReward.GetComponent<UISprite>();

        Transform trRewardChosen = this.gameObject.transform.Find("lbl_reward_chosen");
        this._lblRewardChosen = trRewardChosen.GetComponent<ZGDfiLabel>();

        Transform trRewardIgnored = this.gameObject.transform.Find("lbl_reward_ignored");
        this._lblRewardIgnored = trRewardIgnored.GetComponent<ZGDfiLabel>();
        this._rewardToSprite.Add(ZGDfiMissionRewardType.Coin, "spt_icon_coin1");
        this._rewardToSprite.Add(ZGDfiMissionRewardType.Premium, "spt_icon_premium1");
        this._rewardToSprite.Add(ZGDfiMissionRewardType.Valor, "spt_icon_valor3");
        this._rewardToSprite.Add(ZGDfiMissionRewardType.Energy, "spt_icon_energy1");
    }

    #endregion

    #region Public methods

    public void SetData(ZGDfiDataMission data, ZGDfiMissionRewardType rewardType)
    {
        this._dataMission = data;
        this._rewardType = rewardType;

        // Missing reward types show as +0. For example, rewards of Coin 50 with no Premium entry
        // give +50 in a Coin slot and +0 in a Premium slot.
        int rewardValue = 0;
        if (this._dataMission.rewards.ContainsKey(rewardType))
        {
            rewardValue = this._dataMission.rewards[this._rewardType];
        }
        // Both labels hold the same text. The states choose which one is visible by scaling it to
        // one or zero.
        this._lblRewardChosen.text = String.Format("+{0}", rewardValue);
        this._lblRewardIgnored.text = String.Format("+{0}", rewardValue);

        string _sptRewardSpriteName = this._rewardToSprite[this._rewardType];
        this._sptReward.spriteName = _sptRewardSpriteName;


        // Closed wins over Complete, and a mission that is neither leaves the chest Locked.
        State state;
        if (this._dataMission.isClosed)
        {
            state = State.Closed;
        }
        else if (this._dataMission.isComplete)
        {
            state = State.Complete;
        }
        else
        {
            state = State.Locked;
        }
        if (this._state != state)
        {
            this.SwitchToState(state);
        }
    }

    public void ShowReward(bool isSelectedIndex)
    {
        this.StartCoroutine(this.CoShowReward(isSelectedIndex));
    }

    #endregion

    #region Private methods

    private IEnumerator CoShowReward(bool isSelectedIndex)
    {
        // The first yield defers the change by one frame, so ShowReward returns before any visuals
        // change.
        yield return null;

        // wait some time
        if (!isSelectedIndex)
        {
            // Ignored slots wait showParticleDelay seconds, 1 by default, before switching; the
            // chosen slot switches after the single frame.
            yield return new WaitForSeconds(this.showParticleDelay);
        }

        State reqState = isSelectedIndex ? State.ShowingRewardChosen : State.ShowingRewardIgnored;
        if (this._state != reqState)
        {
            this.SwitchToState(reqState);
        }
    }

    private void SwitchToState(State state)
    {
        switch (state)
        {
            case State.Idle:
                this._sptBox.spriteName = _sptBoxLockedName;

                this._sptBox.gameObject.SetActive(false);
                this._sptReward.gameObject.SetActive(false);
                this._trParticle.gameObject.SetActive(false);

                // Labels are hidden by zero scale rather than by deactivation, so their objects
                // stay active in every state.
                this._lblRewardChosen.transform.localScale = Vector3.zero;
                this._lblRewardIgnored.transform.localScale = Vector3.zero;
                break;
            case State.Locked:
                this._sptBox.spriteName = _sptBoxLockedName;

                this._sptBox.gameObject.SetActive(true);
                this._sptReward.gameObject.SetActive(false);
                this._trParticle.gameObject.SetActive(false);

                this._lblRewardChosen.transform.localScale = Vector3.zero;
                this._lblRewardIgnored.transform.localScale = Vector3.zero;
                break;
            case State.Complete:
                this._sptBox.spriteName = _sptBoxCompleteName;

                this._sptBox.gameObject.SetActive(true);
                this._sptReward.gameObject.SetActive(false);
                this._trParticle.gameObject.SetActive(false);

                this._lblRewardChosen.transform.localScale = Vector3.zero;
                this._lblRewardIgnored.transform.localScale = Vector3.zero;
                break;
            // Both showing states hide the chest and show the reward icon and particle. They
            // differ only in which label is scaled to one.
            case State.ShowingRewardChosen:
                this._sptBox.spriteName = _sptBoxCompleteName;

                this._sptBox.gameObject.SetActive(false);
                this._sptReward.gameObject.SetActive(true);
                this._trParticle.gameObject.SetActive(true);

                this._lblRewardChosen.transform.localScale = Vector3.one;
                this._lblRewardIgnored.transform.localScale = Vector3.zero;
                break;
            case State.ShowingRewardIgnored:
                this._sptBox.spriteName = _sptBoxCompleteName;

                this._sptBox.gameObject.SetActive(false);
                this._sptReward.gameObject.SetActive(true);
                this._trParticle.gameObject.SetActive(true);

                this._lblRewardChosen.transform.localScale = Vector3.zero;
                this._lblRewardIgnored.transform.localScale = Vector3.one;
                break;
            case State.Closed:
                this._sptBox.spriteName = _sptBoxClosedName;

                this._sptBox.gameObject.SetActive(false);
                this._sptReward.gameObject.SetActive(false);
                this._trParticle.gameObject.SetActive(false);

                this._lblRewardChosen.transform.localScale = Vector3.zero;
                this._lblRewardIgnored.transform.localScale = Vector3.zero;
                break;
            default:
                break;
        }

        this._state = state;
        // Only a Complete slot accepts table selection. Every other state, including Idle, Locked,
        // Closed and both showing states, does not.
        this.isSelectable = this._state == State.Complete;
    }

    #endregion
}
