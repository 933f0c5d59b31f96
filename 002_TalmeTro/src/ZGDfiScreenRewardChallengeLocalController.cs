/*
 * Shows the reward screen after a local challenge. On every show, it pushes delay and duration
 * settings onto the coin and frag counters and unmutes them. On the first show with an end-game
 * context, it reads the frag count and coin delta from ChallengeDef. It then shows either the
 * new-record marker or the previous best, animates both counters, stores any new best, adds the
 * coins and saves the profile. Hiding mutes the counters, pops the profile coin control and starts
 * a profile synchronization on the shared schedule manager.
 */
using System.Collections;
using UnityEngine;
using NorroRel;
using TalmeTro;
using JalriNor.Model;
using JalriNor.Skeleton;
using JalriNor.Global;

class ZGDfiScreenRewardChallengeLocalController
	: ZGDfiMenuScreenBaseController, ZGDfiIButtonDelegate<ZGDfiScreenRewardChallengeLocalBtn.BtnType>
{
	private const int _coinsPerFrag = 6;
	
	public ZGDfiMenuProfileCoinControl profileCoinCountControl;
	public ZGDfiMenuEgmCoinControl egmCoinControl;
	public ZGDfiMenuEgmFragControl egmFragControl;
	public Transform fragRecord;

	public ZGDfiLabel lblFragBest;

	public float fragCountAddDelay;
	public float coinCountAddDelay = 2f;
	public float coinCountAddDuration = 2f;
	public float fragCountAddDuration = 2f;
	
	/// <summary>
	/// Ensures the rewards are charged and saved once per controller instance, even if the screen
	/// is shown again.
	/// </summary>
	private bool _isFirstShow = true;

	public override ZGDfiMenuScreenType screenType
	{
		get
		{
			return ZGDfiMenuScreenType.ChallengeLocalReward;
		}
	}

	protected override void DoStart()
	{
	}
	
	protected override void DoShow(object context)
	{
		profileCoinCountControl.Push(coinCountAddDelay, coinCountAddDuration);
		egmCoinControl.Push(coinCountAddDelay, coinCountAddDuration);
		egmCoinControl.isMute = false;
		egmFragControl.Push(fragCountAddDelay, fragCountAddDuration);
		egmFragControl.isMute = false;
		var endGame = ZGDfiEndGameMaster.Find();
		var egContext = endGame.egContext;
		// Without an end-game context, only the counter settings are applied and nothing is
		// charged.
		if (egContext != null)
		{
			if (_isFirstShow)
			{
				PerformChargeAchiements();
				_isFirstShow = false;
			}
		}
	}

	protected override void DoHide()
	{
		egmCoinControl.isMute = true;
		egmFragControl.isMute = true;
		StartCoroutine(CoDoHide());
	}

	private IEnumerator CoDoHide()
	{
		profileCoinCountControl.Pop();
		
		// The sync runs as a fiber of the shared schedule manager instead of as a coroutine of
		// this screen. So the StopAllCoroutines call below, which stops this component's
		// coroutines, is not aimed at it.
		JalriNor.Skeleton.ZScriptEgoist<JalriNor.Global.ZScheduleManager>.sharedInstance.BeginFiber(CoSynchronize, null);
		
		StopAllCoroutines();
		yield return null;
	}
	
	private IEnumerator CoSynchronize(object param)
	{
		yield return null;
		var quSynchronize = new ZGDfiMenuJobSynchronize(true);
		quSynchronize.Begin();
		// The sync job's result is not checked; the fiber just waits until it is fetched.
		while(!quSynchronize.isFetched)
		{
			yield return null;
		}
	}

	private void PerformChargeAchiements()
	{
		var endGame = ZGDfiEndGameMaster.Find();
		var egContext = endGame.egContext;
		var challengeDef = (ZGDfiEgContext.ChallengeDef) egContext.modeDef;
		var fragCount = challengeDef.fragsCount;
		var coinCount = challengeDef.deltaCoins;
		// Strictly greater, so matching the best is not a record: with a best of 12 and 12 frags,
		// the best label is shown.
		var isFragBestChanged = (fragCount > ZGDfiProfileManager.sharedInstance.curProfile.challengeLocalFragCount);
		fragRecord.gameObject.SetActive(isFragBestChanged);
		lblFragBest.SetLocalizedText(TalmeTro.ZLocUtility.StringFormat("menu_rewards_challenge_local_best", ZGDfiProfileManager.sharedInstance.curProfile.challengeLocalFragCount));
		lblFragBest.gameObject.SetActive(!isFragBestChanged);

		// AddValue takes totals, so each counter animates from its shown value up to these
		// results.
		egmFragControl.AddValue(fragCount);
		egmCoinControl.AddValue (coinCount);

		if (isFragBestChanged)
		{
			ZGDfiProfileManager.sharedInstance.curProfile.challengeLocalFragCount = fragCount;
		}
		// Coins are added whether or not a record was set, and one Save stores both changes.
		ZGDfiProfileManager.sharedInstance.curProfile.AddCoins(coinCount);
		ZGDfiProfileManager.sharedInstance.Save();
	}
	
	public void OnClick(ZGDfiScreenRewardChallengeLocalBtn.BtnType buttonType, object buttonTag)
	{
		switch (buttonType)
		{
		case ZGDfiScreenRewardChallengeLocalBtn.BtnType.Menu:
			menuController.NavigateWeak(ZDirWay.Forward, ZGDfiMenuScreenType.Root);
			ZGDfiInnerAdManager.sharedInstance.TryShowInterstitial(true);
			break;
		
		case ZGDfiScreenRewardChallengeLocalBtn.BtnType.Replay:
			menuController.NavigateWeak(ZDirWay.Forward, ZGDfiMenuScreenType.Root);
			ZGDfiMatchMaster matchMaster = ZGDfiMatchMaster.CreateReplay();
			matchMaster.Begin();
			matchMaster.SwitchToStagePreGameStart();
			ZGDfiInnerAdManager.sharedInstance.TryShowInterstitial(false);
			// This switch has no default case, so any other button type does nothing.
			break;
		}
	}

	public void OnPress(ZGDfiScreenRewardChallengeLocalBtn.BtnType buttonType, bool isPressed)
	{
	}
}
