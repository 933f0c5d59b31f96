/*
 * League screen, which shows the player's league icon, league info and league panel and runs the
 * end-of-league reward flow. When the screen is shown, a completed league starts the reward
 * coroutine; otherwise the data is refreshed and observation of the league activation process
 * begins. Dispatcher events for that process's begin and end keep the screen current for as long
 * as it exists. Hiding ends the observation and starts a sync.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JalriNor.Global;
using JalriNor.Model;
using JalriNor.Skeleton;
using TalmeTro;

internal class ZGDfiMenuScreenLeagueController : ZGDfiMenuScreenBaseController, ZGDfiIButtonDelegate<ZGDfiMenuScreenLeagueBtn.BtnType>
{
	public ZGDfiMenuPanelLeagueController panelLeagueController;
	public ZGDfiLabelProfileProcess lblLeagueProfileProcess;
	public ZGDfiMenuLeagueInfo leagueInfo;
	public ZGDfiMenuLeagueSignControl leagueSignControl;

#region Screen

	public override ZGDfiMenuScreenType screenType
	{
		get { return ZGDfiMenuScreenType.League; }
	}

	protected override void DoStart ()
	{
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventProfileProcessBegin += OnProfileProcessBegin;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventLeagueActivatedProcessEnd += OnLeagueActivatedProcessEnd;
	}

	protected override void DoOnDestroy ()
	{
		// The dispatcher may already be gone at teardown, so unsubscribing is attempted only while
		// an instance still exists.
		if (ZScriptEgoist<ZGDfiEventDispatcher>.hasInstance)
		{
			ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventProfileProcessBegin -= OnProfileProcessBegin;
			ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventLeagueActivatedProcessEnd -= OnLeagueActivatedProcessEnd;
		}
	}
	
	protected override void DoShow (object context)
	{
		if (ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.leagueStateNum == ZGDfiLeagueStateNum.Complete)
		{
			StartCoroutine(CoGiveRewardAndActivateNewLeague());
		}
		else
		{
			UpdateData(true);
		}
		// The panel is shown in both branches; the reward coroutine refreshes the data itself once
		// the reward is given.
		ChangePanelState(true);
	}

	protected override void DoHide ()
	{
		UpdateData(false);
		ChangePanelState(false);
		// The sync runs as a fiber on the schedule manager rather than as a coroutine of this
		// screen.
		ZScriptEgoist<ZScheduleManager>.sharedInstance.BeginFiber(CoSynchronize, null);
	}
#endregion Screen

	private IEnumerator CoSynchronize(object param)
	{
		// Waits one frame before starting the sync job.
		yield return null;
		ZGDfiMenuJobSynchronize quSynchronize = new ZGDfiMenuJobSynchronize(true);
		quSynchronize.Begin();
		while (!quSynchronize.isFetched)
		{
			yield return null;
		}
		yield break;
	}
	
	private void ChangePanelState(bool shouldShow)
	{
		menuController.ChangePanelState(ZGDfiMenuPanelType.League, shouldShow);
	}

	private void OnProfileProcessBegin(ZProfileProcess profileProcess)
	{
		// This id must match the one read in UpdateData.
		if (profileProcess.processId == "processs_league_activated")
		{
			UpdateData(true);
		}
	}

	private void OnLeagueActivatedProcessEnd()
	{
		// Ignored while the screen is hidden; DoShow starts the same flow later if the league
		// state is Complete.
		if (isShown)
		{
			StartCoroutine(CoGiveRewardAndActivateNewLeague());
		}
	}

	private void UpdateData(bool shouldObserve)
	{
		leagueSignControl.SetData(ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.leagueActiveNum);

		ZGDfiLeagueManager.DataLeagueRating dataLeague = ZScriptEgoist<ZGDfiLeagueManager>.sharedInstance.GetCurLeagueRating();
		leagueInfo.SetData(dataLeague);

		// Passing false refreshes the sign and info but not the panel, and it only ends
		// observation.
		if (shouldObserve)
		{
			panelLeagueController.ReloadData();
		}
		
		ZProfileProcess profileProcess = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.TryGetProcess("processs_league_activated");
		if (profileProcess != null)
		{
			// Any running observation is ended first, so a call with true restarts observation on
			// the current process.
			if (lblLeagueProfileProcess.isActive)
			{
				lblLeagueProfileProcess.EndObserve(profileProcess);
			}
			if (shouldObserve && !lblLeagueProfileProcess.isActive)
			{
				lblLeagueProfileProcess.StartObserve(profileProcess);
			}
		}
	}

	private IEnumerator CoGiveRewardAndActivateNewLeague()
	{
		// The state is set to Closed and saved before any network work, so a later DoShow won't
		// start this flow again even if it stops midway.
		ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.leagueStateNum = ZGDfiLeagueStateNum.Closed;
		ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();
		
		ZGDfiMenuJobGetLeaguePlayers jobGetLeaguePlayers = new ZGDfiMenuJobGetLeaguePlayers();
		jobGetLeaguePlayers.Begin();
		while (!jobGetLeaguePlayers.isFetched)
		{
			yield return null;
		}
		// If the fetch fails, the flow stops with the state already Closed and no reward given.
		if (jobGetLeaguePlayers.isSuccessful)
		{
			// The current player is found among the fetched league players by the login player id.
			DataLeaguePlayer curPlayer = 
				jobGetLeaguePlayers.ans.dataPlayers.Find((DataLeaguePlayer item) => {return item.playerId == ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.playerId;} );

			ZGDfiMenuJobShowAlertLeagueReward jobShowAlertLeagueReward = 
				new ZGDfiMenuJobShowAlertLeagueReward(curPlayer.position, curPlayer.rewardPremium);
			jobShowAlertLeagueReward.Begin();
			while (!jobShowAlertLeagueReward.isFetched)
			{
				yield return null;
			}
			if (jobShowAlertLeagueReward.isSuccessful)
			{
				// The reward is granted only after the alert job succeeds, one frame later, and
				// then the screen refreshes with observation on.
				yield return null;
				ZScriptEgoist<ZGDfiLeagueManager>.sharedInstance.GiveRewardAndActivateNewLeague(curPlayer.position, curPlayer.rewardPremium);
				UpdateData(true);
			}			
		}
	}

	public void OnClick(ZGDfiMenuScreenLeagueBtn.BtnType buttonType, object buttonTag)
	{
		switch (buttonType)
		{
			case ZGDfiMenuScreenLeagueBtn.BtnType.Back:
				menuController.NavigateWeak(ZDirWay.Backward, null);
				break;
		}
	}

	public void OnPress(ZGDfiMenuScreenLeagueBtn.BtnType buttonType, bool isPressed)
	{
	}
}
