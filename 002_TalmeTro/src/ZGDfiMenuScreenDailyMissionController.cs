/*
 * Controller for the daily mission screen. Showing and hiding both call UpdateData, which pushes
 * the active mission from ZGDfiDailyMissionManager into the mission control, info label and reward
 * panel, and starts or stops observing the daily mission activation profile process. Dispatcher
 * events for that process beginning and for activation ending refresh the screen while the
 * controller lives. Hiding also starts a synchronize job on a fiber, and claimed rewards come back
 * through HandleGetReward.
 */
using TalmeTro;
using JalriNor.Global;
using JalriNor.Model;
using JalriNor.Unity3d;
using JalriNor.Skeleton;
using System.Collections.Generic;
using System.Collections;

internal class ZGDfiMenuScreenDailyMissionController :
	ZGDfiMenuScreenBaseController,
	ZGDfiIPanelDailyMissionRewardViewDelegate,
	ZGDfiIButtonDelegate<ZGDfiMenuScreenDailyMissionBtn.BtnType>
{

	private const string menuMissionInfoProposion="menu_mission_info_proposal";
	private const string menuMissionInfoChestPick="menu_mission_info_chest_pick";

	public ZGDfiMenuDailyMissionControl dailyMissionControl;
	public ZGDfiLabelProfileProcess lblDailyMissionProfileProcess;
	public ZGDfiLabel lblMissionInfo;
	public ZGDfiMenuPanelDailyMissionRewardView panelDailyMissionRewardView;

	public override ZGDfiMenuScreenType screenType
	{
		get
		{
			return ZGDfiMenuScreenType.DailyMission;
		}
	}

	protected override void DoStart()
	{
		ZGDfiEventDispatcher.sharedInstance.eventProfileProcessBegin += OnProfileProcessBegin;
		ZGDfiEventDispatcher.sharedInstance.eventDailyMissionActivatedProcessEnd += OnDailyMissionActivatedProcessEnd;
	}

	protected override void DoOnDestroy()
	{
		// The hasInstance check keeps teardown from touching a dispatcher that no longer exists.
		if (ZGDfiEventDispatcher.hasInstance){
			ZGDfiEventDispatcher.sharedInstance.eventProfileProcessBegin -= OnProfileProcessBegin;
			ZGDfiEventDispatcher.sharedInstance.eventDailyMissionActivatedProcessEnd -= OnDailyMissionActivatedProcessEnd;
		}
	}

	protected override void DoShow(object context)
	{
		UpdateData(true);
	}

	protected override void DoHide()
	{
		UpdateData(false);

		ZScheduleManager.sharedInstance.BeginFiber(CoSynchronize, null);
	}
	
	private IEnumerator CoSynchronize(object param)
	{
		// Waits one frame before creating the job, then polls isFetched once per frame until the
		// job completes.
		yield return null;
		
		ZGDfiMenuJobSynchronize quSynchronize = new ZGDfiMenuJobSynchronize(true);
		quSynchronize.Begin();
		
		while(!quSynchronize.isFetched)
		{
			yield return null;
		}
	}

	private void UpdateData(bool shouldShow)
	{
		// With no active mission the widgets keep their old state, and only the process observer
		// is updated.
		if (ZGDfiDailyMissionManager.sharedInstance.missionActive != null) {
			dailyMissionControl.SetData(ZGDfiDailyMissionManager.sharedInstance.missionActive, shouldShow);
			UpdateLblMissionInfo();
			panelDailyMissionRewardView.Reload(ZGDfiDailyMissionManager.sharedInstance.missionActive);
		}

		ZProfileProcess profileProcess = ZGDfiProfileManager.sharedInstance.curProfile.TryGetProcess("processs_daily_mission_activated");
		if (profileProcess != null) {
			// Any running observation ends first. On hide it stays stopped, and on show it may
			// start again on the current process.
			if (lblDailyMissionProfileProcess.isActive) {
				lblDailyMissionProfileProcess.EndObserve (profileProcess);
			}
			if (shouldShow && !lblDailyMissionProfileProcess.isActive) {
				lblDailyMissionProfileProcess.StartObserve (profileProcess);
			}
		}
	}

	private void OnProfileProcessBegin(ZProfileProcess profileProcess)
	{
		// Other profile processes are ignored.
		if (profileProcess.processId == "processs_daily_mission_activated") {
			UpdateData (true);
		}
	}

	private void OnDailyMissionActivatedProcessEnd()
	{
		UpdateData (true);
	}

	private void UpdateLblMissionInfo()
	{
		if (ZGDfiDailyMissionManager.sharedInstance.missionActive != null) {
			string strId;
			// Closed is tested before complete, so a closed mission gets the empty id even when
			// complete. An open, complete mission uses menuMissionInfoChestPick.
			if (ZGDfiDailyMissionManager.sharedInstance.missionActive.isClosed) {
				strId = string.Empty;
			}else if (ZGDfiDailyMissionManager.sharedInstance.missionActive.isComplete) {
				strId = menuMissionInfoChestPick;
			}else {
				strId =menuMissionInfoProposion;
			}
			lblMissionInfo.SetLocalizedText(ZLocUtility.String(strId));
		}
	}

	public void OnClick(ZGDfiMenuScreenDailyMissionBtn.BtnType buttonType, object buttonTag)
	{
		switch (buttonType) {
		case ZGDfiMenuScreenDailyMissionBtn.BtnType.Back:
			// Back is the only button handled, and it navigates backward.
			menuController.NavigateWeak(ZDirWay.Backward);
			break;
		}
	}

	public void OnPress(ZGDfiMenuScreenDailyMissionBtn.BtnType buttonType, bool isPressed)
	{
	}

	public void HandleGetReward(string missionId, Dictionary<ZGDfiMissionRewardType, int> rewards)
	{
		// After the reward is granted, only the control and the label are refreshed.
		ZGDfiDailyMissionManager.sharedInstance.GiveReward (missionId, rewards);
		dailyMissionControl.SetData (ZGDfiDailyMissionManager.sharedInstance.missionActive, true);
		UpdateLblMissionInfo();
	}
}
