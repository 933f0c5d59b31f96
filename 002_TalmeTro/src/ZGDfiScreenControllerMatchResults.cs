/*
 * Match results screen: when shown, it builds one DataResult for each player outcome of the
 * finished free-for-all match, classifies each player relative to the local user and hands the
 * rows to the results view. For a non-guest user the friend list is fetched first so that friends
 * can be recognized, and a failed fetch leaves that list empty. Once the rows are set, the number
 * of friends in the match can raise an event. Hiding stops the build coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JalriNor.Skeleton;
using JalriNor.Global;
using TalmeTro;
using JalriNor.Model;

internal class ZGDfiScreenControllerMatchResults : ZGDfiMenuScreenBaseController, ZGDfiIButtonDelegate<ZGDfiScreenBtnMatchResult.BtnType>
{
	public ZGDfiMenuPanelResultView panelResultView;

	/// <summary>
	/// How a row relates to the viewing user, which sets the row's label and whether an invite
	/// button shows.
	/// </summary>
	public enum PlayerType
	{
		CurPlayer,
		Guest,
		PlayerNotFriend,
		Friend,
		CurPlayerSelfOpponent,
	}
	
	/// <summary>
	/// Immutable row for the results table, holding the viewer's guest flag, one player's outcome
	/// and that player's type.
	/// </summary>
	public class DataResult
	{
		private readonly bool _isGuest;
		private readonly ZGDfiEgContext.PlayerOutcome _playerOutcome;
		private readonly ZGDfiScreenControllerMatchResults.PlayerType _playerType;

		public DataResult(
			bool isGuest,
			ZGDfiEgContext.PlayerOutcome playerOutcome,
			ZGDfiScreenControllerMatchResults.PlayerType playerType)
		{
			this._isGuest = isGuest;
			this._playerOutcome = playerOutcome;
			this._playerType = playerType;
		}

		public bool isGuest                                                     { get { return _isGuest; } }
		public ZGDfiEgContext.PlayerOutcome playerOutcome                       { get { return _playerOutcome; } }
		public ZGDfiScreenControllerMatchResults.PlayerType playerType          { get { return _playerType; } }
    }

#region Screen

	public override ZGDfiMenuScreenType screenType
	{
		get { return ZGDfiMenuScreenType.MatchResults; }
	}

	protected override void DoStart()
	{
	}
	
	protected override void DoShow(object context)
	{
		StartCoroutine(CoSetResult());
	}
	
	protected override void DoHide()
	{
        // Stops a build that is still waiting on the friend fetch, so it doesn't fill the view
        // after hiding.
        StopAllCoroutines();
	}
#endregion Screen
	
	private IEnumerator CoSetResult()
	{
        List<DataResult> dataResults = new List<DataResult>();

		List<ZGDfiMenuJobGetFriends.DataFriend> friends = new List<ZGDfiMenuJobGetFriends.DataFriend>();
		if (!ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.isGuest)
		{
			ZGDfiMenuJobGetFriends jobGetFriends = new ZGDfiMenuJobGetFriends();
			jobGetFriends.Begin();
			while (!jobGetFriends.isFetched)
			{
				yield return null;
			}
			if (jobGetFriends.isSuccessful)
			{
				friends = jobGetFriends.ans.dataFriends;
			}
		}
		
        ZGDfiEgContext egContext = ZGDfiEndGameMaster.Find().egContext;
		// The mode definition is cast to the free-for-all type, and any other type throws
		// InvalidCastException.
		var modeDef = ((ZGDfiEgContext.FfaDef) egContext.modeDef);
		var outcomes = modeDef.outcomes;
        for (int oIt = 0; oIt < outcomes.Length; ++oIt)
        {
            ZGDfiEgContext.PlayerOutcome outcome = outcomes[oIt];
            DataResult dataResult = null;

			ZGDfiScreenControllerMatchResults.PlayerType playerType;
			
			// The row at the self outcome index is the local player, and every other row is
			// classified by its player id.
			if (oIt == modeDef.selfOutcomeIndex)
			{
				playerType = PlayerType.CurPlayer;
			}
			else
			{
				playerType = GetNotCurrentPlayerType(modeDef.selfOutcome.playerId, outcome, friends);
			}
			
        	// The guest flag belongs to the viewing user and is the same for every row.
        	dataResult = new DataResult(ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.isGuest, outcome, playerType);
        	
        	dataResults.Add(dataResult);
        }
		
		panelResultView.SetDataAndReload(dataResults);

		CheckMatchPlayedMaxFriendCount(dataResults);
    }

	private void CheckMatchPlayedMaxFriendCount(List<DataResult> dataResults)
	{
		int countOfFriend = 0;
		foreach (DataResult dataResult in dataResults)
		{
			if (dataResult.playerType == PlayerType.Friend)
			{
				countOfFriend++;
			}
		}

		// Fires only when the friend count is exactly one less than the slot count; for example,
		// with 4 slots, 3 friend rows fire it and 2 do not.
		if (countOfFriend == ZConst.maxSlotsCount - 1)
		{
			ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventMatchPlayedMaxFriendCount();
		}
	}
	
	private static PlayerType GetNotCurrentPlayerType(string curPlayerId, ZGDfiEgContext.PlayerOutcome oIt, List<ZGDfiMenuJobGetFriends.DataFriend> friends)
	{
		// Every branch below assigns a value, so this initial value is never returned.
		PlayerType result = PlayerType.CurPlayer;
		
		// This check comes first, so another outcome that carries the local player's id is marked
		// as self opponent rather than as friend or stranger.
		if (curPlayerId == oIt.playerId)
		{
			result = PlayerType.CurPlayerSelfOpponent;
		}
		else if (IsGuest(oIt))
		{
			result = PlayerType.Guest;
		}
		else if (IsFriend(oIt, friends))
		{
			result = PlayerType.Friend;
		}
		else
		{
			result = PlayerType.PlayerNotFriend;
		}
		
		return result;
	}

	private static bool IsCurPlayerOpponent(ZGDfiEgContext.PlayerOutcome oIt)
	{
		const bool condition = true;
		return string.IsNullOrEmpty(oIt.playerId) == condition;
	}

	/// <summary>
	/// A null or empty player id marks a guest.
	/// </summary>
	private static bool IsGuest(ZGDfiEgContext.PlayerOutcome oIt)
	{
		const bool condition = true;
		return	string.IsNullOrEmpty(oIt.playerId) == condition;
	}

	private static bool IsFriend(ZGDfiEgContext.PlayerOutcome playerOutcome, List<ZGDfiMenuJobGetFriends.DataFriend> friends)
	{
		// FindIndex returns -1 when no friend id matches the outcome's player id.
		return friends.FindIndex((ZGDfiMenuJobGetFriends.DataFriend item) => {return item.friendId.Equals(playerOutcome.playerId);}) != -1;
	}
	
	public void OnClick(ZGDfiScreenBtnMatchResult.BtnType buttonType, object buttonTag)
	{
		switch (buttonType)
		{
			case ZGDfiScreenBtnMatchResult.BtnType.Continue:
				// Continue navigates forward with true as its context, and Friend has no action
				// here.
				menuController.NavigateWeak(ZDirWay.Forward, true);
                break;
			case ZGDfiScreenBtnMatchResult.BtnType.Friend:
				break;
		}
	}

	public void OnPress(ZGDfiScreenBtnMatchResult.BtnType buttonType, bool isPressed)
	{
	}
}
