/*
 * Shows a mission's rewards as a row of table cells and hands out the one the player taps. Start
 * caches the table child, the table view and the delegate taken from goMissionRewardViewDelegate.
 * Reload copies the mission into one data snapshot shared by every cell and deals each cell a
 * reward type from a randomly ordered list. A tap never selects a cell. When the mission is
 * complete and not yet closed, a tap calls GiveReward, which reveals every cell and reports only
 * the tapped cell's reward to the delegate.
 */
using System.Collections.Generic;
using UnityEngine;
using JalriNor.Unity3d;

internal class ZGDfiMenuPanelDailyMissionRewardView : MonoBehaviour, ZGDfiITableViewDataSource, ZGDfiITableViewDelegate
{
    public GameObject goMissionRewardViewDelegate;
    private ZGDfiIPanelDailyMissionRewardViewDelegate _missionRewardViewDelegate;
    private ZGDfiTableView _tableView;

    private Transform _trTable;
    private ZGDfiMission _mission;

    #region MonoBehaviour callback methods

    public void Start()
    {
        this._trTable = this.gameObject.transform.Find("table");
        this._tableView = this.GetComponent<ZGDfiTableView>();
        this._missionRewardViewDelegate = this.goMissionRewardViewDelegate.TryGetScriptOfType<ZGDfiIPanelDailyMissionRewardViewDelegate>();
    }

    #endregion

    #region Public methods

    public void Reload(ZGDfiMission mission)
    {
        this._mission = mission;

        // Cell i takes element i of this list, so the table must not have more children than the
        // list holds, or the indexing fails.
        List<ZGDfiMissionRewardType> randomRewardList = ZGDfiMenuUtility.GetEnumListOrderedRandom<ZGDfiMissionRewardType>();

        // Built once per reload and given to every cell. The cells read rewards and the complete
        // and closed flags from this copy, not from the live mission.
        ZGDfiDataMission dataMission = new ZGDfiDataMission(
            this._mission.id,
            this._mission.context,
            this._mission.missionMode.missionModeType,
            this._mission.missionMode.maxGrade,
            this._mission.missionMode.curGrade,
            this._mission.missionMode.descriptionKey,
            this._mission.missionMode.reqCounter,
            this._mission.missionMode.curCounter,
            this._mission.missionMode.rewards,
            this._mission.isComplete,
            this._mission.isClosed);
        int cellMax = this.numberOfCellsInTableView;
        for (int i = 0; i < cellMax; i++)
        {
            ZGDfiTableViewCell cell = this._tableView.GetCellAtIndex(i);
            ZGDfiMenuPanelDailyMissionRewardViewCell missionRewardViewCell = cell as ZGDfiMenuPanelDailyMissionRewardViewCell;

            ZGDfiMissionRewardType rewardType = randomRewardList[i];
            missionRewardViewCell.SetData(dataMission, rewardType);
        }
    }

    #endregion


    #region Private methods

    private void GiveReward(int selectedIndex)
    {
        int cellMax = this.numberOfCellsInTableView;
        for (int i = 0; i < cellMax; i++)
        {
            ZGDfiTableViewCell cell = this._tableView.GetCellAtIndex(i);
            ZGDfiMenuPanelDailyMissionRewardViewCell missionRewardViewCell = cell as ZGDfiMenuPanelDailyMissionRewardViewCell;

            // The tapped cell reveals at once, and the others wait for the cell's delay, as
            // CoShowReward decides.
            bool shouldEmitRewardToken = i == selectedIndex;
            missionRewardViewCell.ShowReward(shouldEmitRewardToken);

            if (shouldEmitRewardToken)
            {
                Dictionary<ZGDfiMissionRewardType, int> rewards = new Dictionary<ZGDfiMissionRewardType, int>();
                ZGDfiMissionRewardType missionRewardType = missionRewardViewCell.rewardType;
                // TryGetValue leaves rewardValue at 0 when the mission has no entry for this type.
                // The delegate still gets one pair, for example Energy mapped to 0.
                int rewardValue;
                this._mission.missionMode.rewards.TryGetValue(missionRewardType, out rewardValue);
                rewards.Add(missionRewardType, rewardValue);
                this._missionRewardViewDelegate.HandleGetReward(this._mission.id, rewards);
            }
        }
    }

    #endregion

    #region ZGDfiITableViewDataSource

    public ZGDfiTableViewCell GetTableViewCell(ZGDfiTableView tableView, int index)
    {
        Transform trCell = this._trTable.transform.GetChild(index);
        ZGDfiMenuPanelDailyMissionRewardViewCell cell = trCell.gameObject.TryGetScriptOfType<ZGDfiMenuPanelDailyMissionRewardViewCell>();
        return cell;
    }

    public int numberOfCellsInTableView
    {
        get { return this._trTable.childCount; }
    }

    #endregion

    #region ZGDfiITableViewDelegate

    public void OnTrySelectCell(ZGDfiTableView tableView, int index, out bool shouldBeSelected)
    {
        // Cells are never kept selected here; the tap only triggers the reward.
        shouldBeSelected = false;

        if (this._mission.isComplete && !this._mission.isClosed)
        {
            this.GiveReward(index);
        }
    }

    public void OnDidTableChangeSelection(ZGDfiTableView tableView)
    {

    }

    #endregion
}
