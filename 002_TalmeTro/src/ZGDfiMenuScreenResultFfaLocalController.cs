/*
 * Shows the result screen of a local free-for-all match. Each time it is shown, it reads the
 * end-game context and casts its mode definition to FfaDef. Each player outcome is wrapped in a
 * DataResult, kept in outcome order, and the list goes to the result view. Menu returns to the
 * root screen. Replay returns to root and starts a replay match at its pre-game stage. Both
 * buttons then try to show an interstitial ad, Menu with true and Replay with false.
 */
using System.Collections.Generic;
using NorroRel;
using TalmeTro;
using JalriNor.Global;
using JalriNor.Skeleton;
using JalriNor.Model;

class ZGDfiMenuScreenResultFfaLocalController
	: ZGDfiMenuScreenBaseController, ZGDfiIButtonDelegate<ZGDfiMenuScreenResultFfaLocalBtn.BtnType>
{
	/// <summary>
	/// Read-only wrapper handing one player outcome to a result row.
	/// </summary>
	public class DataResult
	{
		private readonly ZGDfiEgContext.PlayerOutcome _playerOutcome;

		public DataResult(ZGDfiEgContext.PlayerOutcome playerOutcome)
		{
			_playerOutcome = playerOutcome;
		}

		public ZGDfiEgContext.PlayerOutcome playerOutcome
		{
			get
			{
				return _playerOutcome;
			}
		}
	}

	public ZGDfiMenuPanelResultFfaLocalView panelResultView;
	
	public override ZGDfiMenuScreenType screenType
	{
		get
		{
			return ZGDfiMenuScreenType.FfaLocalResult;
		}
	}

	protected override void DoStart()
	{
	}

	protected override void DoShow(object context)
	{
		SetResult();
	}

	protected override void DoHide()
	{
		StopAllCoroutines();
	}
	
	private void SetResult()
	{
		var dataResults = new List<DataResult>();
		var endGame = ZGDfiEndGameMaster.Find();
		var egContext = endGame.egContext;
		// The cast throws InvalidCastException if the finished mode is not a free-for-all.
		var modeDef = (ZGDfiEgContext.FfaDef) egContext.modeDef;
		for(var i = 0; i < modeDef.outcomes.Length; ++i)
		{
			var playerOutcome = modeDef.outcomes[i];
			var dataResult = new DataResult(playerOutcome);
			dataResults.Add(dataResult);
		}
		
		// The view replaces its list and reloads, so showing the screen again rebuilds every row.
		panelResultView.SetDataAndReload(dataResults);
	}

	public void OnClick(ZGDfiMenuScreenResultFfaLocalBtn.BtnType buttonType, object buttonTag)
	{
		switch (buttonType)
		{
		case ZGDfiMenuScreenResultFfaLocalBtn.BtnType.Menu:
			menuController.NavigateWeak(ZDirWay.Forward, ZGDfiMenuScreenType.Root);
			ZGDfiInnerAdManager.sharedInstance.TryShowInterstitial(true);
			break;
		
		case ZGDfiMenuScreenResultFfaLocalBtn.BtnType.Replay:
			menuController.NavigateWeak(ZDirWay.Forward, ZGDfiMenuScreenType.Root);
			// The replay match is created only after the root screen has been requested, then
			// begun and moved to its pre-game stage.
			ZGDfiMatchMaster matchMaster = ZGDfiMatchMaster.CreateReplay();
			matchMaster.Begin();
			matchMaster.SwitchToStagePreGameStart();
			ZGDfiInnerAdManager.sharedInstance.TryShowInterstitial(false);
			break;
		
		default:
			break;
		}
	}

	public void OnPress(ZGDfiMenuScreenResultFfaLocalBtn.BtnType buttonType, bool isPressed)
	{
	}
}
