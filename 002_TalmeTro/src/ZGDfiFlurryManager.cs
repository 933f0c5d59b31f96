/*
 * Turns game, economy, purchase and session events into analytics events sent through a sender
 * object, and keeps a small JSON file of session counters. DoPostLoad creates the sender,
 * subscribes the handlers and sets the file path. The app launch event then loads or rebuilds the
 * stored section and starts two coroutines: one decides whether a new session began, and one
 * writes a heartbeat time every minute. During network or pseudo-network free-for-all matches,
 * in-match handlers add counts to a nested auto-creating dictionary that is reset at match start
 * and read at match end. Most numeric values are bucketed by the sender's FormatRange against a
 * boundary array before logging.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Assert = UnityEngine.Assertions.Assert;

using JalriNor.Data;
using JalriNor.Global;
using JalriNor.Skeleton;

using ZInt = System.Int32;
using Float = System.Single;
using Bool = System.Boolean;

internal class ZGDfiFlurryManager : ZScriptGlob<ZGDfiFlurryManager>
{
	// Constants
	private const ZInt DATA_VERSION = 5;
	/// <summary>
	/// Seconds between writes of the session update time by CoSaveSessionTime.
	/// CoCreateOrRestoreSession treats a stored update time older than two minutes as the end of
	/// the previous session, so this interval must stay below that window for a recent heartbeat to
	/// prevent a new session from being counted.
	/// </summary>
	private const Float _sessionUpdateTimeSaveInterval = 60;

	/// <summary>
	/// In-memory copy of the analytics file: version, last day and month tick strings, session
	/// start and update times, and the per-day, per-month and per-session counters. It is null
	/// until InitData runs on app launch, so handlers that touch it depend on that order.
	/// </summary>
	private ZSection _storeData;

	/// <summary>
	/// Built in DoPostLoad from the mutable data directory; InitData reads from it and
	/// SaveFlurryFileData writes to it.
	/// </summary>
	private string _storeDataPath;

	/// <summary>
	/// Created in DoPostLoad before any handler is subscribed, so every handler can call LogEvent
	/// and FormatRange on it without a null check.
	/// </summary>
	private ZAbstractFlurrySender _sender;

    /// <summary>
    /// Tree node whose indexer creates a missing child on read, so a lookup such as a[4][2][9]
    /// builds the whole path and returns a node with value 0 and name null. Reads therefore change
    /// the tree: reading a slot that never got data adds it, and allValues then counts it. The
    /// value and name fields hold the payload at any level.
    /// </summary>
    private class DictionaryEx
	{
		private Dictionary<ZInt, DictionaryEx> _dictionaryEx = new Dictionary<ZInt, DictionaryEx>();

		public DictionaryEx this [ZInt index]
		{ 
			get
			{
				if(!_dictionaryEx.ContainsKey(index)) 
				{
					_dictionaryEx[index] = new DictionaryEx();
				}
				return _dictionaryEx[index];
			}
		}

		/// <summary>
		/// Children of this node, including ones created only by reads. OnMatchEnd uses its Count
		/// as the number of player slots and iterates it for attack tallies.
		/// </summary>
		public ICollection allValues
		{
			get
			{
				return _dictionaryEx.Values;
			}
		}

		public Float value;
		public string name;
	}

	/// <summary>
	/// Per-match statistics. Top-level keys are DataFields bonus, playersCount, disconnectCount,
	/// arena and slInf. Under slInf each key is a slot index, and each slot node uses slInfDash,
	/// slInfBlock, slInfGotDamage, slInfDealtDamage and slInfUsedAttack; the last holds one child
	/// per attack, keyed by the attack string's hash code.
	/// </summary>
	DictionaryEx _matchStatistic = new DictionaryEx();

	/// <summary>
	/// Current gameplay config, or null when no gameplay controller exists; the in-match handlers
	/// check for null before testing medium and mode.
	/// </summary>
	NorroRel.ZGpConfig gpConfig
	{
		get
		{
			NorroRel.ZGpConfig res = null;
			
			if (ZScriptController<ZGDfiGpController>.isExist)
			{
				res = ZScriptController<ZGDfiGpController>.Find().gpConfig;
			}

			return res;
		}
	}

	/// <summary>
	/// Creates the sender, wires the handlers, then sets the file path. Nothing is loaded here; the
	/// file is read only when the app_launch event reaches OnAppLaunch, which must come after this
	/// method for _storeDataPath to be set.
	/// </summary>
	protected override void DoPostLoad()
	{
		_sender = TalmeTro.ZFlurrySender.Create();

		ZScriptEgoist<ZEventDispatcher>.sharedInstance.Subscribe( "app_launch", OnAppLaunch );

		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventProfileChanged += OnProfileChanged;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventProfileCoinsChange += OnProfileCoinsChange;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventProfileXpAdd += OnProfileXpAdd;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventProfileDecryptFailed += OnProfileDecryptFailed;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventMatchStart += OnMatchStart;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventMatchEnd += OnMatchEnd;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventBonusPicked += OnBonusPicked;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventPlayerLeftTheMatch += OnPlayerLeftTheMatch;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventPlayerJoinTheMatch += OnPlayerJoinTheMatch;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorGotDamage += OnActorGotDamage;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorUseAttack += OnActorUseAttack;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorDash += OnActorDash;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorUseShield += ActorUseShield;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventApplicationForeground += OnApplicationForeground;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventApplicationBackground += OnApplicationBackground;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventCoinsSpendForCharacter += OnCoinsSpendForCharacter;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventCoinsSpendForBoost += OnCoinsSpendForBoost;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventCoinsSpendForSkill += OnCoinsSpendForSkill;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventCoinsSpendForTraitSpeedUp += OnCoinsSpendForTraitSpeedUp;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventPremiumSpendForCharacter += OnPremiumSpendForCharacter;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventPremiumSpendForDoubleXp += OnPremiumSpendForDoubleXp;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventPremiumSpendForCoinPack += OnPremiumSpendForCoinPack;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventPremiumSpendForTraitReset += OnPremiumSpendForTraitReset;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventPremiumSpendForEnergyFill += OnPremiumSpendForEnergyFill;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventMenuScreenStart += OnMenuEntered;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventPurchaseSelected += OnPurchaseSelected;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventPurchaseFirstComplete += OnPurchaseFirstComplete;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventPurchaseComplete += OnPurchaseComplete;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventPurchaseFailed += OnPurchaseFailed;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventFtueStepPassed += OnFtueStepPassed;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventFtueCharacterUnlocked += OnFtueCharacterUnlocked;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventProfilePlayerNameChanged += OnProfilePlayerNameChanged;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventAppiraterRate += OnAppiraterRate;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventAchGradeComplete += OnAchGradeComplete;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventDayFirstWin += OnDayFirstWin;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventBundleShow += OnBundleShow;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventBundleAccepted += OnBundleAccepted;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventBundleDeclined += OnBundleDeclined;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventLeagueClose += OnLeagueClose;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventDailyMissionActivated += OnDailyMissionActivated;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventDailyMissionGradeComplete += OnDailyMissionGradeComplete;

		_storeDataPath = ZDataAux.mutableDataPath + @"/Variables/flurry.json";
	}

	private void OnProfileChanged(TalmeTro.ZProfile profile)
	{
		if(profile == null)
		{
			return;
		}

		// Coin balance boundaries passed to FormatRange, so profile.coinCount is logged as a
		// bucket string rather than the exact number.
		ZInt[] arrScale = new int[]{0, 1001, 2001, 4001, 8001, 15001, 30001, 60001, 120001, 250001, 500001, 1000001, 10000001};
		String strValue = _sender.FormatRange(arrScale, profile.coinCount);

		_sender.LogEvent("Profile_Login", "Coin_Balance", strValue);
	}

	private void OnProfileCoinsChange(ZInt deltaValue)
	{
		// Only inflows of at least 1000 coins are logged: a delta of 999 returns here, and 1000 is
		// sent. Negative deltas also return.
		if(deltaValue < 1000)
		{
			return;
		}

		_sender.LogEvent("Profile_Significant_CoinInflow", "Delta_Coins", deltaValue);
	}

	private void OnProfileXpAdd(NorroRel.ZCharacterType characterType, ZInt deltaValue)
	{
		// Same 1000 threshold applied to each XP gain, logged together with the character type.
		if(deltaValue < 1000)
		{
			return;
		}

		_sender.LogEvent("Profile_Significant_XpInflow", "Character", characterType, "Delta_XP", deltaValue);
	}

	private void OnProfileDecryptFailed()
	{
		// Joins the OS description and the app unique id with ", " into one parameter value.
		string strOs = string.Format("{0}, {1}", SystemInfo.operatingSystem, ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.appUniqueId);

		_sender.LogEvent("Profile_Decrypt_Failed", "OS_And_Device_ID", strOs);
	}

	/// <summary>
	/// Integer keys for _matchStatistic. The first five are used at the top level and the slInf
	/// members inside each slot node, so a key's meaning depends on the level it is read at.
	/// </summary>
	private enum DataFields	
	{
		bonus,
		playersCount,
		disconnectCount,
		arena,
		slInf,
		slInfDash,
		slInfBlock,
		slInfGotDamage,
		slInfDealtDamage,
		slInfUsedAttack,
	}

	/// <summary>
	/// InitData must run before StartSessionManage because both coroutines read _storeData. The
	/// final save writes the loaded or rebuilt section back to the path.
	/// </summary>
	private void OnAppLaunch(JalriNor.Global.ZEventParam param)
	{
		InitData(DATA_VERSION);
		StartSessionManage();

		SaveFlurryFileData();
	}

	/// <summary>
	/// Logs Training_Begin for training matches. For network or pseudo-network FFA, it discards the
	/// previous match's tree and seeds a new one with the arena number, slot count and each slot's
	/// character name, then logs the local players' character, boost and arena choices.
	/// </summary>
	private void OnMatchStart(NorroRel.ZGpConfig inGpConfig)
	{
		if(inGpConfig.modeType == NorroRel.ZGpModeType.Training)
		{
			_sender.LogEvent("Training_Begin");
		}

		if(inGpConfig.IsNetworkOrPseudoNetwork() && inGpConfig.modeType == NorroRel.ZGpModeType.Ffa)
		{	
			if(inGpConfig.modeType == NorroRel.ZGpModeType.Ffa)
			{
				// Resetting here keeps tallies from one match out of the next; the in-match
				// handlers write only while gpConfig reports network FFA.
				_matchStatistic = new DictionaryEx();

				NorroRel.ZGpConfig.FfaDef ffaDef = (NorroRel.ZGpConfig.FfaDef)inGpConfig.modeDef;
				
				_matchStatistic[(int)DataFields.arena].name = ffaDef.arenaNum.ToString();
				// Total slot count at start; OnMatchEnd subtracts the disconnect tally from it.
				_matchStatistic[(int)DataFields.playersCount].value = (Float)ffaDef.slots.Count;

				foreach (KeyValuePair<ZInt, NorroRel.ZGpConfig.Slot> playerSlot in ffaDef.slots)
				{
					// Creates one slInf child per slot key, which later sets how many entries
					// OnMatchEnd walks.
					_matchStatistic[(int)DataFields.slInf][playerSlot.Key].name = playerSlot.Value.characterType.ToString();
				}

				foreach(NorroRel.ZGpConfig.Slot slot in ffaDef.localSlots)
				{
					string characterFlurry = slot.characterType.ToString();

					_sender.LogEvent("Player_Selected_Character", "Character", characterFlurry);
					// A null boost is reported as the string None.
					string strBoost = slot.boost == null ? "None" : slot.boost.ToString();
					_sender.LogEvent("Player_Selected_Boost", "Boost", strBoost);
					_sender.LogEvent("Player_Played_Arena", "Arena", ffaDef.arenaNum.ToString());
				}
			}
		}
	}

	/// <summary>
	/// Runs only for network or pseudo-network FFA. The room master alone logs match-wide and
	/// per-slot figures. Each client then logs its own attacks, dashes, blocks and level and bumps
	/// the per-session match counter. Pseudo-network matches also log the local medal and the best
	/// AI character. It reads the tree filled since OnMatchStart, so it must follow that call for
	/// the same match.
	/// </summary>
	private void OnMatchEnd(ZGDfiEgContext egContext)
	{
		if(egContext.gpConfig.IsNetworkOrPseudoNetwork() && egContext.gpConfig.modeType == NorroRel.ZGpModeType.Ffa)
		{
			ZGDfiEgContext.FfaDef ffaDef = (ZGDfiEgContext.FfaDef)egContext.modeDef;

			string characterType = null;

			ZInt selfSlotIndex = ffaDef.selfOutcome.slotIndex;

			ZGDfiGpController gpController = ZGDfiGpController.TryFind();

			// Set only when a gameplay controller and its network module both exist and that
			// module reports room master; otherwise the match-wide block is skipped.
			bool isMetwConstractor = false;

			if (gpController != null)
			{
				ZGDfiGpModuleNetwork moduleNetwork = gpController.TryGetModule<ZGDfiGpModuleNetwork>();

				if (moduleNetwork != null && moduleNetwork.isRoomMaster)
				{
					isMetwConstractor = true;
				}
			}

			if (isMetwConstractor)
			{
				ZInt playersCount = ffaDef.outcomes.Length;

				// Slots at start minus players who left: 4 slots with 1 leave gives 3, which is
				// sent as Players_Ended.
				Float disconectedPlayersCount = _matchStatistic[(int)DataFields.playersCount].value - _matchStatistic[(int)DataFields.disconnectCount].value;

				// Medium type and outcome count go into the event name, for example
				// Match_<medium>_Ended_ByNumberOfPlayers_4.
				string strMatchEndedEvent = string.Format("Match_{0}_Ended_ByNumberOfPlayers_{1}", egContext.gpConfig.mediumType, playersCount);

				_sender.LogEvent(strMatchEndedEvent, "Players_Ended", disconectedPlayersCount);

				ZInt[] arrScale = new int[]{0, 1, 2, 3, 4, 6, 11, 21};

				// Holds the disconnect tally, which is bucketed for the NumberOfDisconnects event.
				ZInt matchesPerSession = (ZInt)_matchStatistic[(int)DataFields.disconnectCount].value;

				string strDisconnectsCount = _sender.FormatRange(arrScale, matchesPerSession);

				string strMatchEndedDisconnects = string.Format("Match_{0}_NumberOfDisconnects", egContext.gpConfig.mediumType);

				_sender.LogEvent(strMatchEndedDisconnects, "Disconnects", strDisconnectsCount);

				// Bonuses Picked In Match
				ZInt[] arrMatchScale = new int[]{0, 1, 2, 3, 4, 5, 6, 11, 16, 26};
				
				// Bonus pickups counted by OnBonusPicked during this match.
				ZInt matchBonusesPicked = (ZInt)_matchStatistic[(int)DataFields.bonus].value;
				
				string strMatchBonusesPicked = _sender.FormatRange(arrMatchScale, matchBonusesPicked);

				// Arena number stored as text at match start; it is null if OnMatchStart did not
				// seed this tree.
				object arena = _matchStatistic[(int)DataFields.arena].name;

				string strMatchEndedBonusesPicked = string.Format("Match_{0}_Bonuses_Picked_{1}_{2}", egContext.gpConfig.mediumType, arena, playersCount);

				_sender.LogEvent(strMatchEndedBonusesPicked, "Bonuses_Picked", strMatchBonusesPicked);
				
				// Take Place
				ZInt playerInfCount = _matchStatistic[(int)DataFields.slInf].allValues.Count;

				// Slot keys are read as 0 to count-1 and paired with outcomes at the same index.
				// Slots must therefore be numbered from zero without gaps, and outcomes must have
				// at least as many entries as the slInf node has children, including any slot node
				// created only by a read.
				for(ZInt playerNr = 0; playerNr < playerInfCount; ++playerNr)
				{
					DictionaryEx playerInf = _matchStatistic[(int)DataFields.slInf][playerNr];

					ZGDfiEgContext.PlayerOutcome playerOutcome = ffaDef.outcomes[playerNr];

					// Character name comes from the outcome, not from the name stored at match
					// start.
					characterType = playerOutcome.characterType.ToString();

					// Took Medal
					string strEvent = string.Format("Match_{0}_Character_Took_Medal_{1}_{2}", egContext.gpConfig.mediumType, playersCount, characterType);

					// One medal event per slot, named by player count and character.
					_sender.LogEvent(strEvent, "Medal", playerOutcome.medal.ToString());

					// Kills_Count
					ZInt[] arrScaleMatch = new int[]{0, 1, 2, 3, 4, 5, 6, 8, 11, 16};

					// Kills and deaths share one boundary array.
					string strKillsCount = _sender.FormatRange(arrScaleMatch, playerOutcome.kills);

					strEvent = string.Format("Match_{0}_Character_Killed_{1}", egContext.gpConfig.mediumType, characterType);

					_sender.LogEvent(strEvent, "Kills_Count", strKillsCount);

					// Deaths_Count
					string strDeathsCount = _sender.FormatRange(arrScaleMatch, playerOutcome.deaths);

					strEvent = string.Format("Match_{0}_Character_Died_{1}", egContext.gpConfig.mediumType, characterType);

					_sender.LogEvent(strEvent, "Deaths_Count", strDeathsCount);

					// Coins Earned
					ZInt[] arrScaleCoins = new int[]{0, 51, 91, 131, 171, 211, 251, 351, 501, 1001};

					// Coins and XP are logged under one event name per medium, so every slot's
					// earnings land in the same event.
					string strDeltaCoins = _sender.FormatRange(arrScaleCoins, playerOutcome.deltaCoins);

					strEvent = string.Format("Match_{0}_Coins_Earned", egContext.gpConfig.mediumType);

					_sender.LogEvent(strEvent, "Coins", strDeltaCoins);

					// Xp Earned
					ZInt[] arrScaleXp = new int[]{0, 41, 81, 121, 161, 201, 301, 501, 1001};

					string strDeltaXp = _sender.FormatRange(arrScaleXp, playerOutcome.deltaXp);

					strEvent = string.Format("Match_{0}_XP_Earned", egContext.gpConfig.mediumType);

					_sender.LogEvent(strEvent, "XP", strDeltaXp);

					// Damage
					ZInt[] arrMathScale = new int[]{0, 11, 31, 61, 121, 251, 501, 1001, 2001, 4001, 8001, 16001};

					// For the local slot the damage taken is logged; for every other slot, the
					// damage that slot dealt is logged instead.
					if(playerNr == selfSlotIndex)
					{
						// Got Damage
						ZInt totalDamage = (ZInt)playerInf[(int)DataFields.slInfGotDamage].value;

						string strTotalDamage = _sender.FormatRange(arrMathScale, totalDamage);

						strEvent = string.Format("Match_{0}_Character_Got_TotalDamage_{1}", egContext.gpConfig.mediumType, characterType);

						_sender.LogEvent(strEvent, "Got_Damage", strTotalDamage);
					}

					if(playerNr != selfSlotIndex)
					{
						// Dealt Damage
						ZInt dealtDamage = (ZInt)playerInf[(int)DataFields.slInfDealtDamage].value;
						
						string strPerEnemyDamage = _sender.FormatRange(arrMathScale, dealtDamage);
						
						strEvent = string.Format("Match_{0}_Character_Dealt_PerEnemyDamage_{1}", egContext.gpConfig.mediumType, characterType);
						
						_sender.LogEvent(strEvent, "Dealt_Damage", strPerEnemyDamage);
					}
				}
			}

			{
				characterType = _matchStatistic[(int)DataFields.slInf][selfSlotIndex].name;
				
				DictionaryEx playerInf = _matchStatistic[(int)DataFields.slInf][selfSlotIndex];

				// Attacks
				ICollection keysSlInfUsedAttack = playerInf[(int)DataFields.slInfUsedAttack].allValues;

				// Each child is one attack kind: name is the attack string stored on first use,
				// and value is its use count.
				foreach (DictionaryEx slInfUsedAttack in keysSlInfUsedAttack)
				{
					ZInt numberOfUsedAttacks = (ZInt)slInfUsedAttack.value;
					string strAttack = slInfUsedAttack.name;

					string strEventAttack = string.Format("Match_{0}_Character_Used_Attacks_{1}", egContext.gpConfig.mediumType, characterType);

					// Sends one event per use, so 3 uses of an attack produce 3 identical events
					// with that attack as Attack_Type.
					for (ZInt n = 0; n < numberOfUsedAttacks; n++)
						_sender.LogEvent(strEventAttack, "Attack_Type", strAttack);
				}

				// Dashes
				ZInt[] arrScaleAction = new int[]{0, 1, 2, 4, 8, 15, 31, 61, 121};
				
				// Dashes and blocks share one boundary array; a slot with no dash events reads 0
				// from an auto-created node.
				ZInt slInfDash = (ZInt)playerInf[(int)DataFields.slInfDash].value;
				
				string strDashCount = _sender.FormatRange(arrScaleAction, slInfDash);
				
				string strEvent = string.Format("Match_{0}_Character_Used_Dash_{1}", egContext.gpConfig.mediumType, characterType);

				_sender.LogEvent(strEvent, "Dashes_Count", strDashCount);

				// Blocks
				ZInt slInfBlock = (ZInt)playerInf[(int)DataFields.slInfBlock].value;

				string strBlockCount = _sender.FormatRange(arrScaleAction, slInfBlock);
				
				strEvent = string.Format("Match_{0}_Character_Used_Block_{1}", egContext.gpConfig.mediumType, characterType);

				_sender.LogEvent(strEvent, "Blocks_Count", strBlockCount);

				// Player level
				ZInt[] arrLevelScale = new int[]{0, 1, 6, 11, 16, 21, 26, 31, 36, 41, 46, 51};
				// Level is taken from the current profile for the character of the local outcome.
				NorroRel.ZCharacterType slCharacterType = ffaDef.selfOutcome.characterType;
				ZInt level = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.GetLevel(slCharacterType);
				string strLevel = _sender.FormatRange(arrLevelScale, level);

				_sender.LogEvent("Player_End_Game_Level", "Player_Level", strLevel);

				// Counts network FFA matches since the last session rollover.
				// CoCreateOrRestoreSession reports and zeroes this count, and the save here keeps
				// it across restarts.
				ZInt matchesPerSession = _storeData.GetValue<ZInt>(TalmeTro.ZDataKey.flurryMatchPerSession) + 1;

				_storeData.SetupValue(matchesPerSession, TalmeTro.ZDataKey.flurryMatchPerSession);

				SaveFlurryFileData();
			}

			// Pseudo-network FFA only.
			if(egContext.gpConfig.mediumType == NorroRel.ZMediumType.PseudoNetwork && egContext.gpConfig.modeType == NorroRel.ZGpModeType.Ffa)
			{
				ZInt playersCount = ffaDef.outcomes.Length;
				ZGDfiEgContext.Medal selfMedal = ffaDef.selfOutcome.medal;

				// Player count is appended to the event name, e.g.
				// Match_PseudoNetwork_Player_Took_Medal_4.
				_sender.LogEvent(string.Format("{0}_{1}", "Match_PseudoNetwork_Player_Took_Medal", playersCount), "Medal", selfMedal);

				// Best AI character
				List<ZGDfiEgContext.PlayerOutcome> outcomesAi = new List<ZGDfiEgContext.PlayerOutcome>();

				// Collects every outcome except the one at selfOutcomeIndex as an AI outcome.
				for (int i = 0; i < ffaDef.outcomes.Length; ++i)
				{
					if (i != ffaDef.selfOutcomeIndex)
						outcomesAi.Add(ffaDef.outcomes[i]);
				}

				// orderby sorts ascending by medal value and is stable, so among equal medals the
				// earliest slot wins. First needs at least one AI outcome and throws
				// InvalidOperationException when there is none.
				IOrderedEnumerable<ZGDfiEgContext.PlayerOutcome> outcomesAiOrdered = from item in outcomesAi
					orderby item.medal
						select item;

				ZGDfiEgContext.PlayerOutcome topOutcomeAi = outcomesAiOrdered.First();

				_sender.LogEvent(string.Format("{0}_{1}", "Match_PseudoNetwork_Top_AiCharacter", playersCount), "Character", topOutcomeAi.characterType);
			}
		}
	}

	private void OnBonusPicked(string bonus, ZGDfiActor picker)
	{
		// Bonuses count only while a gameplay controller exists and its config is network FFA. The
		// picker is not recorded, so this is a match-wide total.
		if(gpConfig != null && gpConfig.IsNetworkOrPseudoNetwork() && gpConfig.modeType == NorroRel.ZGpModeType.Ffa)
		{
			_matchStatistic[(int)DataFields.bonus].value++;
		}
	}

	private void OnPlayerLeftTheMatch(ZInt slotNr, NorroRel.ZGpConfig inGpConfig)
	{
		if(inGpConfig.IsNetworkOrPseudoNetwork() && inGpConfig.modeType == NorroRel.ZGpModeType.Ffa)
		{
			// Each leave during network FFA adds one to the disconnect tally used at match end.
			_matchStatistic[(int)DataFields.disconnectCount].value++;
		}
	}

	private void OnPlayerJoinTheMatch(ZInt slotNr, NorroRel.ZGpConfig inGpConfig)
	{
		if(inGpConfig.IsNetworkOrPseudoNetwork() && inGpConfig.modeType == NorroRel.ZGpModeType.Ffa)
		{
		}
	}

	private void OnActorGotDamage(ZGDfiActor victim, ZGDfiActor hitter, float damage)
	{
		if(gpConfig != null && gpConfig.IsNetworkOrPseudoNetwork() && gpConfig.modeType == NorroRel.ZGpModeType.Ffa)
		{
			// Damage is added twice, keyed by slot index: to the victim's taken total and to the
			// hitter's dealt total. A hit of 12.5 raises both by 12.5, and the values stay float
			// until cast to int at match end.
			_matchStatistic[(int)DataFields.slInf][victim.slotIndex][(int)DataFields.slInfGotDamage].value += damage;
			_matchStatistic[(int)DataFields.slInf][hitter.slotIndex][(int)DataFields.slInfDealtDamage].value += damage;
		}
	}

	private void OnActorUseAttack(ZGDfiActor actor, string attack)
	{
		if(gpConfig != null && gpConfig.IsNetworkOrPseudoNetwork() && gpConfig.modeType == NorroRel.ZGpModeType.Ffa)
		{
			// Attacks are keyed by the string's hash code. The name is kept from the first use so
			// match end can report it, and each use adds one.
			int keyAttack = attack.GetHashCode();

			if(_matchStatistic[(int)DataFields.slInf][actor.slotIndex][(int)DataFields.slInfUsedAttack][keyAttack].name == null)
			{
				_matchStatistic[(int)DataFields.slInf][actor.slotIndex][(int)DataFields.slInfUsedAttack][keyAttack].name = attack;
			}
			_matchStatistic[(int)DataFields.slInf][actor.slotIndex][(int)DataFields.slInfUsedAttack][keyAttack].value++;
		}
	}

	private void OnActorDash(ZGDfiActor actor)
	{
		if(gpConfig != null && gpConfig.IsNetworkOrPseudoNetwork() && gpConfig.modeType == NorroRel.ZGpModeType.Ffa)
		{
			// Per-slot dash counter, read back at match end for the local slot.
			_matchStatistic[(int)DataFields.slInf][actor.slotIndex][(int)DataFields.slInfDash].value++;
		}
	}

	private void ActorUseShield(ZGDfiActor actor)
	{
		if(gpConfig != null && gpConfig.IsNetworkOrPseudoNetwork() && gpConfig.modeType == NorroRel.ZGpModeType.Ffa)
		{
			// Per-slot block counter, fed by shield use.
			_matchStatistic[(int)DataFields.slInf][actor.slotIndex][(int)DataFields.slInfBlock].value++;
		}
	}
	
	private void OnApplicationForeground()
	{
		// Stopping first keeps the coroutines from running twice. Restarting reruns the expiry
		// check, so returning after more than two minutes without a heartbeat opens a new session.
		StopSessionManage();

		StartSessionManage();
	}
	
	private void OnApplicationBackground()
	{
		// Halts the heartbeat, so the stored update time stays at its last write while the app is
		// in the background; that time later decides expiry and session length.
		StopSessionManage();
	}

	private void OnCoinsSpendForCharacter(string characterName, ZInt price)
	{
		// Each spend handler sends one event named by currency and item kind; most pass a name,
		// while energy fill passes the energy delta and skill purchase passes the level.
		_sender.LogEvent("Economy_Spend_Coins_Character", "Character", characterName);
	}

	private void OnPremiumSpendForCharacter(string characterName, ZInt price)
	{
		_sender.LogEvent("Economy_Spend_Premium_Character", "Character", characterName);
	}

	private void OnPremiumSpendForDoubleXp(string doubleXpName, ZInt price)
	{
		_sender.LogEvent("Economy_Spend_Premium_DoubleXP", "Boosting_Type", doubleXpName);
	}

	private void OnPremiumSpendForCoinPack(string coinPackName, ZInt price)
	{
		_sender.LogEvent("Economy_Spend_Premium_Coins", "Coin_Pack", coinPackName);
	}

	private void OnPremiumSpendForTraitReset(string characterName, ZInt price)
	{
		_sender.LogEvent("Economy_Spend_Premium_ResetTraits", "Character", characterName);
	}

	private void OnPremiumSpendForEnergyFill(ZInt energyDelta, ZInt price)
	{
		_sender.LogEvent("Economy_Spend_Premium_RestoreEnergy", "Delta_Energy", energyDelta);
	}

	private void OnCoinsSpendForBoost(string boostName, ZInt price)
	{
		_sender.LogEvent("Economy_Spend_Coins_Boost", "Boost", boostName);
	}
	
	private void OnCoinsSpendForSkill(string characterName, string skillName, ZInt skillLevel, ZInt price)
	{
		// Character and skill names are concatenated into the event name, giving one event per
		// character and skill pair.
		_sender.LogEvent("Economy_Spend_Coins_Skill_" + characterName + @"_" + skillName, "Skill_Level", skillLevel);
	}

	private void OnCoinsSpendForTraitSpeedUp(string characterName, string traitName,ZInt price)
	{
		// Character name goes into the event name, and the trait name is the parameter.
		_sender.LogEvent("Economy_Spend_Coins_TraitForce_" + characterName, "Trait_Type", traitName);
	}

	private void OnMenuEntered(ZGDfiMenuScreenType screenType)
	{
        // Only the Bank screen is reported; other screen types are ignored.
        if(screenType == ZGDfiMenuScreenType.Bank) {
			String screenName = screenType.ToScreenName();

			_sender.LogEvent(string.Format("UI_Player_Entered_{0}", screenName));
		}
	}

	private void OnPurchaseSelected(String productName, String sourceId) 
	{
		// Each purchase handler sends a base event and, when a promotion is active, a second Promo
		// event carrying the promotion number as Promo_Name.
		_sender.LogEvent("Purchase_iAP_Selected", 
		                 "Purchase_ID", productName,
		                 "Source", sourceId,
		                 "Is_Jailbroken", ZScriptEgoist<ZGDfiDeviceManager>.sharedInstance.IsJailbrokenDevice());

		// A promotion counts as active only if it exists and its promotionNum is not 0.
		if (ZScriptEgoist<ZGDfiPromotionManager>.sharedInstance.promotion != null && 
			ZScriptEgoist<ZGDfiPromotionManager>.sharedInstance.promotion.promotionNum != 0)
		{
			String promationName = ZScriptEgoist<ZGDfiPromotionManager>.sharedInstance.promotion.promotionNum.ToString();

			_sender.LogEvent("Purchase_iAP_Promo_Selected", 
			                 "Purchase_ID", productName,
			                 "Promo_Name", promationName,
			                 "Source", sourceId);
		}
	}

	private void OnPurchaseFirstComplete(String productName, String sourceId)
	{
		_sender.LogEvent("Purchase_iAP_FirstCompleted", 
		                 "Purchase_ID", productName,
		                 "Source", sourceId,
		                 "Is_Jailbroken", ZScriptEgoist<ZGDfiDeviceManager>.sharedInstance.IsJailbrokenDevice());

		if (ZScriptEgoist<ZGDfiPromotionManager>.sharedInstance.promotion != null && 
			ZScriptEgoist<ZGDfiPromotionManager>.sharedInstance.promotion.promotionNum != 0)
		{
			String promationName = ZScriptEgoist<ZGDfiPromotionManager>.sharedInstance.promotion.promotionNum.ToString();
			
			_sender.LogEvent("Purchase_iAP_Promo_FirstCompleted", 
			                 "Purchase_ID", productName,
			                 "Promo_Name", promationName,
			                 "Source", sourceId);
		}
	}

	private void OnPurchaseComplete(String productName, String sourceId) 
	{
		_sender.LogEvent("Purchase_iAP_Completed", 
		                 "Purchase_ID", productName,
		                 "Source", sourceId,
		                 "Is_Jailbroken", ZScriptEgoist<ZGDfiDeviceManager>.sharedInstance.IsJailbrokenDevice());

		if (ZScriptEgoist<ZGDfiPromotionManager>.sharedInstance.promotion != null && 
			ZScriptEgoist<ZGDfiPromotionManager>.sharedInstance.promotion.promotionNum != 0)
		{
			String promationName = ZScriptEgoist<ZGDfiPromotionManager>.sharedInstance.promotion.promotionNum.ToString();

			_sender.LogEvent("Purchase_iAP_Promo_Completed", 
			                 "Purchase_ID", productName,
			                 "Promo_Name", promationName,
			                 "Source", sourceId);
		}
	}

	private void OnPurchaseFailed(String productName, String sourceId, String failReason) 
	{
		// Failure events add the fail reason to both the base and the promo event.
		_sender.LogEvent("Purchase_iAP_Failed", 
		                 "Purchase_ID", productName,
		                 "Source", sourceId,
		                 "Fail_Reason", failReason,
		                 "Is_Jailbroken", ZScriptEgoist<ZGDfiDeviceManager>.sharedInstance.IsJailbrokenDevice());

		if (ZScriptEgoist<ZGDfiPromotionManager>.sharedInstance.promotion != null && 
			ZScriptEgoist<ZGDfiPromotionManager>.sharedInstance.promotion.promotionNum != 0)
		{
			String promationName = ZScriptEgoist<ZGDfiPromotionManager>.sharedInstance.promotion.promotionNum.ToString();

			_sender.LogEvent("Purchase_iAP_Promo_Failed", 
			                 "Purchase_ID", productName,
			                 "Promo_Name", promationName,
			                 "Source", sourceId,
			                 "Fail_Reason", failReason);
		}
	}
	
	private void OnFtueStepPassed(string stepName)
	{
		_sender.LogEvent("Ftue_Step_Passed", 
		                 "Step_Name", stepName);
	}

	private void OnFtueCharacterUnlocked(NorroRel.ZCharacterType characterType)
	{
		_sender.LogEvent("Ftue_Character_Unlock", 
		                 "Character", characterType);
	}

	private void OnProfilePlayerNameChanged(string playerName, string deviceId)
	{
		_sender.LogEvent("Profile_Player_Name_Changed",
		                 "Player_Name", playerName,
		                 "Device_ID", deviceId);
	}

	private void OnAppiraterRate(string result)
	{
		_sender.LogEvent("Rateus", "Result", result);
	}

	private void OnAchGradeComplete(string achId, Int32 curGrade)
	{
		// The grade number is appended to the event name, and the achievement id is the parameter.
		_sender.LogEvent(string.Format("{0}_{1}", "Player_Ach_Grade_Complete", curGrade), "Ach", achId);
	}

	private void OnDayFirstWin()
	{
		_sender.LogEvent("Player_Made_FirstWinOfDay");
	}

	private void OnBundleShow(string bundleName)
	{
		_sender.LogEvent("Economy_Bundle_Shown", "Bundle_Name", bundleName);
	}
	
	private void OnBundleAccepted(string bundleName)
	{
		_sender.LogEvent("Economy_Bundle_Accepted", "Bundle_Name", bundleName);
	}

	private void OnBundleDeclined(string bundleName)
	{
		_sender.LogEvent("Economy_Bundle_Declined", "Bundle_Name", bundleName);
	}

	private void OnLeagueClose(String leagueName, ZInt position)
	{
		// League name becomes part of the event name, and position is the parameter.
		_sender.LogEvent(string.Format("{0}_{1}", "Player_TookPosition_InLeague", leagueName), "Position", position);
	}

	private void OnDailyMissionActivated(String missionId)
	{
		_sender.LogEvent("Player_DailyMission_Given", "Mission_ID", missionId);
	}

	private void OnDailyMissionGradeComplete(String missionId, Int32 curGrade)
	{
		_sender.LogEvent("Player_DailyMission_Completed", "Mission_ID", missionId);
	}

	/// <summary>
	/// Coroutines are started by name because Unity's StopCoroutine(string) stops only coroutines
	/// started with the string overload; StopSessionManage relies on that.
	/// </summary>
	private void StartSessionManage() 
	{
		StartCoroutine("CoCreateOrRestoreSession");
		StartCoroutine("CoSaveSessionTime");
	}

	private void StopSessionManage() 
	{
		StopCoroutine("CoCreateOrRestoreSession");
		StopCoroutine("CoSaveSessionTime");
	}

	/// <summary>
	/// Waits one frame, then checks up to five times, two seconds apart, for the time manager to
	/// sync (about 10 seconds at most). It reads the time manager's time whether or not sync
	/// succeeded. If the stored update time is more than two minutes old, it closes the previous
	/// session: it logs its length and match count, rolls the counters, and resets start and update
	/// times to now.
	/// </summary>
	private IEnumerator CoCreateOrRestoreSession()
	{
        yield return null;

		Bool isSessionExpired = false;

		Int32 iIt = 0;
		
		while(iIt < 5) 
		{
			if (!ZScriptEgoist<ZTimeManager>.sharedInstance.isSynced)
			{
				yield return new WaitForSeconds(2f);
			} 
			else 
			{
				break;
			}
			iIt++;
		}
		
		DateTime nowUtc = ZScriptEgoist<ZTimeManager>.sharedInstance.nowUtc;

		DateTime sessionUpdateTime = DateTime.MinValue;
		
		// With no stored update time, DateTime.MinValue makes the session count as expired.
		if (_storeData.HasValue<string>(TalmeTro.ZDataKey.flurrySessionUpdateTime))
		{
			string sessionUpdateTimeStr = _storeData.GetValue<string>(TalmeTro.ZDataKey.flurrySessionUpdateTime);

			sessionUpdateTime = DateTime.Parse(sessionUpdateTimeStr);
		}

		// Example: last heartbeat at T and now T+3 minutes gives T+2 < T+3, so the session is
		// expired. Now at T+1 minute keeps the session running, and nothing is logged.
		if (sessionUpdateTime.AddMinutes(2) < nowUtc)
		{
			isSessionExpired = true;
		}

		if (isSessionExpired)
		{
			// Start time must be a parseable string here; InitData writes it on every rebuild.
			// DateTime.Parse uses the current culture, matching the ToString used to store it.
			string sessionStartTimeStr = _storeData.GetValue<string>(TalmeTro.ZDataKey.flurrySessionStartTime);

			DateTime sessionStartTime = DateTime.Parse(sessionStartTimeStr);

			// Length runs from start to the last heartbeat, not to now, so it is accurate to about
			// one heartbeat interval. Start T and last heartbeat T+45 minutes gives 45; a negative
			// span is clamped to 0.
			Int32 sessionLengthMinutes = (Int32)Math.Max(0, (sessionUpdateTime - sessionStartTime).TotalMinutes);

			// Raises the dispatcher's session start event for other listeners before the Session
			// event is sent.
			ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventFlurrySessionStart();

			_sender.LogEvent("Session", "OS_Version", SystemInfo.operatingSystem, "Is_Jailbroken", ZScriptEgoist<ZGDfiDeviceManager>.sharedInstance.IsJailbrokenDevice());
			
			Int32[] arrScale= new int[]{1, 2, 3, 4, 6, 11, 16, 21, 31, 41, 51, 61, 121, 181, 241, 301, 601, 1441};
			
			String strSessionLengthMinutes = _sender.FormatRange(arrScale, sessionLengthMinutes);
			
			_sender.LogEvent("Session_Length", "Session_Length_Min", strSessionLengthMinutes);
			
			ZInt[] arrMatchesScale = new int[]{0, 1, 2, 3, 4, 6, 8, 11, 16, 21, 31, 41, 51, 101};
			
			ZInt matchesPerSession = _storeData.GetValue<ZInt>(TalmeTro.ZDataKey.flurryMatchPerSession);
			
			String strMatchesPerSession = _sender.FormatRange(arrMatchesScale, matchesPerSession);
			
			_sender.LogEvent("Session_Matches", "Matches_Per_Session", strMatchesPerSession);
			
			// The match counter is reported above, then reset for the new session.
			_storeData.SetupValue(0, TalmeTro.ZDataKey.flurryMatchPerSession);
			
			ZInt gamesCount = _storeData.GetValue<ZInt>(TalmeTro.ZDataKey.flurryGameSessionsPerDay);

			// Both period counters grow by one per new session, and TrySendPeriodEvent reports and
			// zeroes them.
			_storeData.SetupValue(++gamesCount, TalmeTro.ZDataKey.flurryGameSessionsPerDay);
			
			gamesCount = _storeData.GetValue<ZInt>(TalmeTro.ZDataKey.flurryGameSessionsPerMonth);
			
			_storeData.SetupValue(++gamesCount, TalmeTro.ZDataKey.flurryGameSessionsPerMonth);

			// Day period of 1 and month period of 30 days, each with its own last-time key and
			// counter.
			TrySendPeriodEvent(1, TalmeTro.ZDataKey.flurryLastDay, "First_Launch_PerDay",TalmeTro.ZDataKey.flurryGameSessionsPerDay,  "Sessions_PerDay");

			TrySendPeriodEvent(30, TalmeTro.ZDataKey.flurryLastMonth, "First_Launch_PerManth",TalmeTro.ZDataKey.flurryGameSessionsPerMonth, "Sessions_PerMonth");

			// Start and update are both set to now, so the next expiry check measures from this
			// moment.
			SetupValue(nowUtc, TalmeTro.ZDataKey.flurrySessionStartTime);

			SetupValue(nowUtc, TalmeTro.ZDataKey.flurrySessionUpdateTime);

			SaveFlurryFileData();
		}
	}

	/// <summary>
	/// Compares UtcNow with the ticks stored under flurryEndDayKey. Once whole elapsed days reach
	/// daysPeriod, it logs the first-launch event and the bucketed session counter, zeroes the
	/// counter and restamps the key. Example: 23 hours after the stamp gives Days 0, so a daily
	/// call does nothing; 25 hours gives 1, and it fires.
	/// </summary>
	private void TrySendPeriodEvent(Int32 daysPeriod, string flurryEndDayKey, string flurryEventFirstLaunch, string flurryGameSessionsCount, string flurryEventGamesSessionsCount)
	{
		TimeSpan timeSpent = GetCurrentTime() - GetTime(flurryEndDayKey);
		if (timeSpent.Days >= daysPeriod) 
		{
			_sender.LogEvent(flurryEventFirstLaunch, "OS_Version", SystemInfo.operatingSystem);
			
			Int32[] arrScaleGames = new int[]{0, 1, 2, 3, 5, 11, 21, 31, 41, 51, 61, 71, 81, 91, 101, 151, 201, 301, 501, 1001, 2001, 5001};
			
			int gamesCount = _storeData.GetValue<Int32>(flurryGameSessionsCount);
			
			string gamesCountStr = _sender.FormatRange(arrScaleGames, gamesCount);
			
			_sender.LogEvent(flurryEventGamesSessionsCount, "Sessions_Count", gamesCountStr);
			
			_storeData.SetupValue(0, flurryGameSessionsCount);
			
			SetTime(flurryEndDayKey);
		}
	}
	
	/// <summary>
	/// Stores the current UTC time as a tick-count string, the format GetTime parses back.
	/// </summary>
	void SetTime(string key)
	{
		string gameSessionEndDay = GetCurrentTime().Ticks.ToString();
		_storeData.SetupValue(gameSessionEndDay, key);
	}
	
	/// <summary>
	/// Expects a tick-count string written by SetTime or InitData, converted with Convert.ToInt64.
	/// </summary>
	DateTime GetTime(string key)
	{
		Int64 gameSessionEndDay = Convert.ToInt64(_storeData.GetValue<string>(key));
		return new DateTime(gameSessionEndDay);
	}
	
	/// <summary>
	/// Period checks use the device UTC clock, while session times come from the time manager.
	/// </summary>
	DateTime GetCurrentTime()
	{
		return DateTime.UtcNow;
	}

	/// <summary>
	/// Rebuilds the section when the file cannot be loaded, has no version, or has a version other
	/// than the one passed (DATA_VERSION, 5). A rebuild stamps day and month ticks, sets session
	/// start and update to now, zeroes the counters, saves, and logs Session plus the first-launch
	/// events. Because the update time is set to now, the expiry check that follows sees a fresh
	/// session unless the time manager's clock moves by more than two minutes in between.
	/// </summary>
	void InitData(int version)
	{
		Bool isReinit = false;

		_storeData = ZSection.TryLoadFromFile(_storeDataPath);

		if (_storeData == null)
		{
			isReinit = true;
		} 
		else if (!_storeData.HasKey(TalmeTro.ZDataKey.flurryVersion)) 
		{
			isReinit = true;
		} 
		else
		{
			Int32 flurryVersion = _storeData.GetValue<Int32>(TalmeTro.ZDataKey.flurryVersion);
			
			if (flurryVersion != version)
			{
				isReinit = true;
			}
		}
		
		if (isReinit)
		{
			_storeData = new ZSection();

			string time = GetCurrentTime().Ticks.ToString();
			
			_storeData.SetupValue(time, TalmeTro.ZDataKey.flurryLastDay);		
			_storeData.SetupValue(time, TalmeTro.ZDataKey.flurryLastMonth);
			
			_storeData.SetupValue(version, TalmeTro.ZDataKey.flurryVersion);

			if (!_storeData.HasKey(TalmeTro.ZDataKey.flurrySessionStartTime))
			{
				// Session times are stored with DateTime.ToString, unlike the tick strings above,
				// and are read back with DateTime.Parse.
				string timeNow = ZScriptEgoist<ZTimeManager>.sharedInstance.nowUtc.ToString();

				_storeData.SetupValue(timeNow, TalmeTro.ZDataKey.flurrySessionStartTime);
			}

			if (!_storeData.HasKey(TalmeTro.ZDataKey.flurrySessionUpdateTime))
			{
				string timeNow = ZScriptEgoist<ZTimeManager>.sharedInstance.nowUtc.ToString();

				_storeData.SetupValue(timeNow, TalmeTro.ZDataKey.flurrySessionUpdateTime);
			}
			
			_storeData.SetupValue(0, TalmeTro.ZDataKey.flurryGameSessionsPerDay);
			_storeData.SetupValue(0, TalmeTro.ZDataKey.flurryGameSessionsPerMonth);
			_storeData.SetupValue(0, TalmeTro.ZDataKey.flurryMatchPerSession);
			
			SaveFlurryFileData();

			_sender.LogEvent("Session", "OS_Version", SystemInfo.operatingSystem, "Is_Jailbroken", ZScriptEgoist<ZGDfiDeviceManager>.sharedInstance.IsJailbrokenDevice());
			_sender.LogEvent("First_Launch", "OS_Version", SystemInfo.operatingSystem, "Is_Jailbroken", ZScriptEgoist<ZGDfiDeviceManager>.sharedInstance.IsJailbrokenDevice());
			_sender.LogEvent("First_Launch_PerDay", "OS_Version", SystemInfo.operatingSystem);
			_sender.LogEvent("First_Launch_PerManth", "OS_Version", SystemInfo.operatingSystem);
		}
	}

	/// <summary>
	/// Heartbeat: waits one frame, then every 60 seconds writes the time manager's current time as
	/// the session update time and saves the file. It runs until StopSessionManage stops it.
	/// </summary>
	private IEnumerator CoSaveSessionTime()
	{
		yield return null;
		
		while(true) 
		{
			yield return new WaitForSeconds(_sessionUpdateTimeSaveInterval);

			DateTime timeNow = ZScriptEgoist<ZTimeManager>.sharedInstance.nowUtc;

			SetupValue(timeNow, TalmeTro.ZDataKey.flurrySessionUpdateTime);

			SaveFlurryFileData();
		}
	}

	/// <summary>
	/// Stores a DateTime as its current-culture string, the form CoCreateOrRestoreSession parses.
	/// </summary>
	private void SetupValue(DateTime timeNow, string dataKey)
	{
		var timeNowStr = timeNow.ToString();
		
		_storeData.SetupValue(timeNowStr, dataKey);
	}
	
	/// <summary>
	/// Writes the whole section to the path; it is called after each change that must survive a
	/// restart.
	/// </summary>
	private void SaveFlurryFileData() 
	{
		_storeData.Save(_storeDataPath);
	}
}
