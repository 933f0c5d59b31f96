/*
 * Drives one daily mission entry: it fills a description label and a progress control from a
 * mission, then picks a display state that decides whether the progress container is shown. Start
 * caches the child objects by fixed paths and hides the container, so SetData must run after
 * Start. SetData derives the state and calls SwitchToState only when it differs from the stored
 * one; SwitchToState then records the new state.
 */
using System;
using UnityEngine;

internal class ZGDfiMenuDailyMissionControl : MonoBehaviour
{
    public enum State
    {
        Idle,
        Normal,
        Complete,
        Closed
    }

    private ZGDfiMission _mission;

    private ZGDfiLabel _lblDescription;
    private ZGDfiMenuMissionAccumProgressControl _missionAccumProgressControl;
    private Transform _trContainerMisionProgress;

    /// <summary>
    /// Defaults to Idle, the enum's first value, which matches the container hidden in Start. A
    /// first SetData with shouldShow false therefore changes nothing.
    /// </summary>
    private State _state;

    #region MonoBehaviour callback methods

    public void Start()
    {
        Transform trDescription = this.gameObject.transform.Find("container_content/lbl_description");
        this._lblDescription = trDescription.GetComponent<ZGDfiLabel>();
        this._trContainerMisionProgress = this.gameObject.transform.Find("container_content/container_progress");
        Transform trMissionAccumProgressControl = this.gameObject.transform.Find("container_content/container_progress/mission_progress");
        this._missionAccumProgressControl = trMissionAccumProgressControl.GetComponent<ZGDfiMenuMissionAccumProgressControl>();
        this._trContainerMisionProgress.gameObject.SetActive(false);
    }

    #endregion

    #region Public methods

    public void SetData(ZGDfiMission mission, bool shouldShow)
    {
        this._mission = mission;
        // Text and counters are refreshed on every call, even when shouldShow is false and the
        // state becomes Idle.
        this._lblDescription.SetLocalizedText(TalmeTro.ZLocUtility.String(this._mission.missionMode.descriptionKey));
        this._missionAccumProgressControl.SetValue(this._mission.missionMode.reqCounter, this._mission.missionMode.curCounter);
        State requiredState;
        // Hidden entries are Idle whatever their flags. Closed is tested before Complete, so a
        // mission that is both complete and closed shows as Closed.
        if (shouldShow == false)
        {
            requiredState = State.Idle;
        }
        else
        {
            // check closed mission type
            if (this._mission.isClosed)
            {
                requiredState = State.Closed;
            }
            else if (this._mission.isComplete)
            {
                requiredState = State.Complete;
            }
            else
            {
                requiredState = State.Normal;
            }
        }

        if (requiredState != this._state)
        {
            SwitchToState(requiredState);
        }
    }
    #endregion

    #region Private methods

    private void SwitchToState(State state)
    {
        switch (state)
        {
            case State.Idle:
                this._trContainerMisionProgress.gameObject.SetActive(false);
                break;
            case State.Normal:
                // Only Normal can show the progress container, and only for the Accum or Progress
                // mode types. A Normal mission of any other mode type keeps it hidden.
                this._trContainerMisionProgress.gameObject.SetActive(IsProgressBarSupportMode());
                break;
            case State.Complete:
                this._trContainerMisionProgress.gameObject.SetActive(false);
                break;
            case State.Closed:
                this._trContainerMisionProgress.gameObject.SetActive(false);
                break;
            default:
                break;
        }
        this._state = state;
    }

    private bool IsProgressBarSupportMode()
    {
        return this._mission.missionMode.missionModeType == ZGDfiMissionModeType.Accum || this._mission.missionMode.missionModeType == ZGDfiMissionModeType.Progress;
    }
    #endregion
}
