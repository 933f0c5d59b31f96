/*
 * Builds a debug HUD menu that reads and edits the current player profile and raises game events
 * on demand. DoSetup registers each entry with menuBuilder as a path string, a boxed context value
 * and a handler, and the handler unboxes that context to learn its amount, character, trait or
 * duration. Most handlers reach the profile through ZGDfiProfileManager.sharedInstance, change it
 * and then call Save so the edit is written at once. Event entries call dispatcher delegates
 * directly or look up players through the gameplay controller's staff module.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FF.Utility;
using NorroRel;
using TalmeTro;
using TalmeTro.Facebook;
using JalriNor;
using JalriNor.Data;
using JalriNor.Global;
using JalriNor.Global.Dhud;
using JalriNor.Skeleton;

/// <summary>
/// Debug HUD module whose entries all act on the profile held by ZGDfiProfileManager rather than on
/// state of its own.
/// </summary>
internal class ZGDfiDhudModuleProfile : ZDhudModule
{
    #region Methods

    /// <summary>
    /// Registers every entry; the second argument of each call is the context object later passed
    /// back to the handler, so handlers cast it to exactly the type registered here.
    /// </summary>
    protected override void DoSetup()
    {
        // The plain Save entry writes the profile without changing it.
        menuBuilder.AddButton("Profile/Save", null, SaveProfile);

        menuBuilder.AddButton("Profile/Skip ftue", null, SkipFtue);

        // Track entries take a getter that is given the context; these getters ignore it and read
        // the live profile.
        menuBuilder.AddTrackInt("Profile/Coins/Coins balance", null, xContext => curProfile.coinCount);
        // One AddCoins handler serves every amount, because the amount travels as the boxed int
        // context, for example 1000 for the 1k entry.
        menuBuilder.AddButton("Profile/Coins/Add 100 coins", 100, AddCoins);
        menuBuilder.AddButton("Profile/Coins/Add 1k coins", 1000, AddCoins);
        menuBuilder.AddButton("Profile/Coins/Add 10k coins", 10000, AddCoins);
        menuBuilder.AddButton("Profile/Coins/Add 100k coins", 100000, AddCoins);
        menuBuilder.AddButton("Profile/Coins/Reset coins", null, ResetCoins);

        menuBuilder.AddTrackInt("Profile/Premium/Prem balance", null, xContext => curProfile.premiumCount);
        menuBuilder.AddButton("Profile/Premium/Add 1 premium", 1, AddPremium);
        menuBuilder.AddButton("Profile/Premium/Add 10 premium", 10, AddPremium);
        menuBuilder.AddButton("Profile/Premium/Add 100 premium", 100, AddPremium);
        menuBuilder.AddButton("Profile/Premium/Add 1000 premium", 1000, AddPremium);
        menuBuilder.AddButton("Profile/Premium/Reset premium", null, ResetPremium);

        // When no boosting_xp process exists, the tracked rest and duration show a zero TimeSpan
        // instead of touching a null process.
        menuBuilder.AddTrackTimeSpan("Profile/Boosting XP/Rest", null, xContext => (processXpBoosting == null)
            ? new TimeSpan(0)
            : processXpBoosting.timeRest);
        menuBuilder.AddTrackTimeSpan("Profile/Boosting XP/Duration", null, xContext => (processXpBoosting == null)
            ? new TimeSpan(0)
            : processXpBoosting.duration);
        menuBuilder.AddButton("Profile/Boosting XP/Cancel boosing XP", null, TryCancelBoostingXp);
        // Durations are in seconds: 10, 86400 for one day, 604800 for seven days and 2592000 for
        // thirty days.
        menuBuilder.AddButton("Profile/Boosting XP/10s boosing XP", 10, SetupBoostingXp);
        menuBuilder.AddButton("Profile/Boosting XP/1d boosing XP", 60 * 60 * 24, SetupBoostingXp);
        menuBuilder.AddButton("Profile/Boosting XP/7d boosing XP", 60 * 60 * 24 * 7, SetupBoostingXp);
        menuBuilder.AddButton("Profile/Boosting XP/30d boosing XP", 60 * 60 * 24 * 30, SetupBoostingXp);

        // Fill goes through FillEnergy and, unlike the add and reset entries below, does not call
        // Save here.
        menuBuilder.AddButton("Profile/Energy Fill", null, item => {
            ZGDfiProfileManager.sharedInstance.curProfile.FillEnergy();
        });

        menuBuilder.AddButton(@"Profile/Energy Add 1", null, item => {
            ZGDfiProfileManager.sharedInstance.curProfile.AddEnergy(1);
            ZGDfiProfileManager.sharedInstance.Save();
        });

        // Reset removes exactly the current energyCount, which brings the stored energy to zero
        // through the profile's own removal path.
        menuBuilder.AddButton(@"Profile/Energy Reset", null, item => {
            int energy = ZGDfiProfileManager.sharedInstance.curProfile.energyCount;
            ZGDfiProfileManager.sharedInstance.curProfile.RemoveEnergy(energy);
            ZGDfiProfileManager.sharedInstance.Save();
        });

        // Valor entries pass 10, 50 or 100 to AddValor, which does not save afterwards.
        menuBuilder.AddButton("Profile/Add 10 Valor", 10, AddValor);
        menuBuilder.AddButton("Profile/Add 50 Valor", 50, AddValor);
        menuBuilder.AddButton("Profile/Add 100 Valor", 100, AddValor);

        menuBuilder.AddButton("Profile/Rating/Add 1 rating", 1, AddRating);
        menuBuilder.AddButton("Profile/Rating/Add 10 rating", 10, AddRating);
        menuBuilder.AddButton("Profile/Rating/Add 100 rating", 100, AddRating);
        menuBuilder.AddButton("Profile/Rating/Add 1000 rating", 1000, AddRating);
        menuBuilder.AddButton("Profile/Rating/Reset rating", null, ResetRating);

        menuBuilder.AddButton("Profile/Reset Double Coin", null, context => {
            ZGDfiProfileManager.sharedInstance.curProfile.isDoubleCoin = false;
            ZGDfiProfileManager.sharedInstance.Save();
        });

        menuBuilder.AddButton("Profile/Reset Full Game Privilege", null, context => {
            ZGDfiProfileManager.sharedInstance.curProfile.isFullGamePrivilege = false;
            ZGDfiProfileManager.sharedInstance.Save();
        });

        // Editable win count, limited by the builder arguments to the range 0 to 10; the setter
        // writes straight to the profile without calling Save.
        menuBuilder.AddEditInt("Profile/Wins during day", null, xContext => curProfile.winCountDuringDay,
            (xContext, xVal) => curProfile.winCountDuringDay = xVal, 0, 10);

        // Builds a submenu for every value of ZCharacterType, so adding an enum value adds its
        // entries with no change here.
        foreach (ZCharacterType characterType in Enum.GetValues(typeof(ZCharacterType))) {
            string skillsBasePath = "Profile/Characters/" + characterType + "/Reset skills";
            menuBuilder.AddButton(skillsBasePath, characterType, ResetSkills);

            string traitsBasePath = "Profile/Characters/" + characterType + "/Traits";
            menuBuilder.AddTrackInt(traitsBasePath + "/Trait points", characterType, GetFreeTraitPointCount);
            menuBuilder.AddButton(traitsBasePath + "/Reset", characterType, ResetTraits);
            foreach (ZTraitType traitType in Enum.GetValues(typeof(ZTraitType))) {
                // Trait entries need two keys, so the character and trait travel together as one
                // KeyValuePair context.
                var context = new KeyValuePair<ZCharacterType, ZTraitType>(characterType, traitType);
                menuBuilder.AddTrackInt(traitsBasePath + "/Values/" + traitType, context, GetTraitCount);
                menuBuilder.AddButton(traitsBasePath + "/Up/" + traitType, context, TryEnableTraitUpgrade);
            }

            string levelBasePath = "Profile/Characters/" + characterType + "/Level";
            // Level is editable in the range 0 to 40, read through GetLevel and written through
            // ChangeLevel.
            menuBuilder.AddEditInt(levelBasePath, characterType, GetLevel, ChangeLevel, 0, 40);

            string xpBasePath = "Profile/Characters/" + characterType + "/Xp";
            menuBuilder.AddTrackInt(xpBasePath + "/XP", characterType, GetXp);
            // XP entries pair the character with the amount to add, for example (characterType,
            // 1000).
            menuBuilder.AddButton(xpBasePath + "/Add 100 xp",
                new KeyValuePair<ZCharacterType, int>(characterType, 100), AddXp);
            menuBuilder.AddButton(xpBasePath + "/Add 1k xp",
                new KeyValuePair<ZCharacterType, int>(characterType, 1000), AddXp);
            menuBuilder.AddButton(xpBasePath + "/Add 10k xp",
                new KeyValuePair<ZCharacterType, int>(characterType, 10000), AddXp);
            menuBuilder.AddButton(xpBasePath + "/Add 100k xp",
                new KeyValuePair<ZCharacterType, int>(characterType, 100000), AddXp);
        }

        menuBuilder.AddButton("Profile/Mission/Event Result share", null, FireEventMatchResultShare);
        menuBuilder.AddButton("Profile/Mission/Event FB connect", null, FireEventFbConnect);
        menuBuilder.AddButton("Profile/Mission/Event Get free coin", null, FireEventGetFreeCoinPackComplete);
        // Kill entries differ from the arena entries only in the isByDeathZone flag passed on to
        // DoFireEventOpponentsKill.
        menuBuilder.AddButton("Profile/Mission/Opp Kill 1", 1, FireEventOpponentsKill);
        menuBuilder.AddButton("Profile/Mission/Opp Kill 10", 10, FireEventOpponentsKill);
        menuBuilder.AddButton("Profile/Mission/Opp Kill 50", 50, FireEventOpponentsKill);
        menuBuilder.AddButton("Profile/Mission/Opp Kill Arena Dr 1", 1, FireEventOpponentsKillArenaDrop);
        menuBuilder.AddButton("Profile/Mission/Opp Kill Arena Dr 10", 10, FireEventOpponentsKillArenaDrop);
        menuBuilder.AddButton("Profile/Mission/Opp Kill Arena Dr 50", 50, FireEventOpponentsKillArenaDrop);
        menuBuilder.AddButton("Profile/Mission/Add Boosts Use All", null, AddBoostsUsedAll);
        menuBuilder.AddButton("Profile/Mission/Add Arenas Played 1", 1, AddArenaPlayed);
        menuBuilder.AddButton("Profile/Mission/Add Arenas Played 10", 10, AddArenaPlayed);
        menuBuilder.AddButton("Profile/Mission/Add Arenas Played 100", 100, AddArenaPlayed);
        menuBuilder.AddButton("Profile/Mission/Play 3 Friend 1", 1, FireEventMatchPlayMaxFriendCount);
        menuBuilder.AddButton("Profile/Mission/Play 3 Friend 10", 10, FireEventMatchPlayMaxFriendCount);
        menuBuilder.AddButton("Profile/Mission/Play 3 Friend 50", 50, FireEventMatchPlayMaxFriendCount);
        menuBuilder.AddButton("Profile/Mission/Use Shield 1", 1, FireEventShieldUse);
        menuBuilder.AddButton("Profile/Mission/Use Shield 10", 10, FireEventShieldUse);
        menuBuilder.AddButton("Profile/Mission/Use Shield 50", 100, FireEventShieldUse);

        menuBuilder.AddButton("Profile/Change Daily Mission", null, ChangeDailyMission);
        menuBuilder.AddButton("Profile/Complete Daily Mission", null, CompleteDailyMission);

        menuBuilder.AddButton("Profile/End League", null, EndLeague);

        // Ties the Profile path to IsProfileExist, which the builder can call whenever it needs
        // the condition.
        menuBuilder.AddUnlockCondition("Profile", () => IsProfileExist());

        menuBuilder.AddButton("Profile/Create Promotion", null, CreatePromotion);

        menuBuilder.AddButton("Profile/Force Promotion Show", null, ForceShowAlertPromotion);

        menuBuilder.AddButton("Profile/Clear Bundle Rejected", null, ClearBundlesRejected);
        menuBuilder.AddButton("Profile/Clear Bundle Accepted", null, ClearBundlesAccepted);
        // Overwrites the stored time of every rejected bundle with DateTime.MinValue.
        menuBuilder.AddButton("Profile/Set RejectTime Far", null, SetBundlesRejectedTimeMin);

        menuBuilder.AddButton("Profile/Match Finish Online/Add Counter 1", 1, AddMatchFinishOnline);
        menuBuilder.AddButton("Profile/Match Finish Online/Add Counter 5", 5, AddMatchFinishOnline);
        menuBuilder.AddButton("Profile/Match Finish Online/Add Counter 10", 10, AddMatchFinishOnline);
        menuBuilder.AddButton("Profile/Match Finish Online/Add Counter 100", 100, AddMatchFinishOnline);
        menuBuilder.AddButton("Profile/Match Finish Online/Reset Counter", null, ResetMatchFinishOnline);

        menuBuilder.AddButton("Profile/Match Loose Seq Online/Add Counter 1", 1, AddMatchLooseSeqOnline);
        menuBuilder.AddButton("Profile/Match Loose Seq Online/Add Counter 5", 5, AddMatchLooseSeqOnline);
        menuBuilder.AddButton("Profile/Match Loose Seq Online/Reset Counter", null, ResetMatchLooseSeqOnline);
    }

    #endregion

    #region Instance properties

    /// <summary>
    /// Reads the profile fresh on each access, so the handlers always act on whichever profile the
    /// manager currently holds.
    /// </summary>
    private ZProfile curProfile
    {
        get { return ZGDfiProfileManager.sharedInstance.curProfile; }
    }

    /// <summary>
    /// Yields null when there is no profile or no boosting_xp process, which is what the tracked
    /// TimeSpan getters test for.
    /// </summary>
    private ZProfileProcess processXpBoosting
    {
        get {
            ZProfileProcess r = (curProfile == null) ? null : curProfile.TryGetProcess(@"boosting_xp");
            return r;
        }
    }

    #endregion

    #region Methods

    /// <summary>
    /// The &amp;&amp; short-circuits, so sharedInstance is only read once hasInstance is true, and
    /// the result is false when there is no manager.
    /// </summary>
    private bool IsProfileExist()
    {
        bool result = ZGDfiProfileManager.hasInstance && ZGDfiProfileManager.sharedInstance.hasProfile == true;
        return result;
    }

    private void SaveProfile(object context)
    {
        ZGDfiProfileManager.sharedInstance.Save();
    }

    private void AddCoins(object context)
    {
        // The context is the boxed int registered in DoSetup, so this unbox needs exactly an int.
        var amount = (int)context;

        curProfile.AddCoins(amount);
        ZGDfiProfileManager.sharedInstance.Save();
    }

    private void ResetCoins(object context)
    {
        // Writes 0 straight into the coin_count key of the core section instead of going through
        // AddCoins.
        curProfile.coreSection.SetupValue(0, @"coin_count");

        ZGDfiProfileManager.sharedInstance.Save();
    }

    private void AddPremium(object context)
    {
        var amount = (int)context;

        curProfile.AddPremium(amount);
        ZGDfiProfileManager.sharedInstance.Save();
    }

    private void ResetPremium(object context)
    {
        // Same direct write as ResetCoins, on the premium_count key.
        curProfile.coreSection.SetupValue(0, @"premium_count");

        ZGDfiProfileManager.sharedInstance.Save();
    }

    private void AddRating(object context)
    {
        // Read-modify-write of the rating, for example 40 plus the 100 entry stores 140.
        var amount = (int)context;
        int localRating = curProfile.rating;
        curProfile.rating = localRating + amount;
        ZGDfiProfileManager.sharedInstance.Save();
    }

    private void ResetRating(object context)
    {
        curProfile.rating = 0;
        ZGDfiProfileManager.sharedInstance.Save();
    }

    private void ResetSkills(object context)
    {
        // The context is the boxed character type registered in DoSetup; it is unboxed as int and
        // then cast back to the enum.
        var characterType = (ZCharacterType)(int)context;

        // ToArray takes a snapshot of the leveled skill ids, so the loop walks a fixed list while
        // skill levels are being changed.
        string[] skillIdSeq = curProfile.GetLeveledSkillIds(characterType).ToArray();
        foreach (string skillId in skillIdSeq) {
            // Only skills whose level is not already 0 are changed, then the profile is saved once
            // after the loop.
            if (curProfile.GetSkillLevel(characterType, skillId) != 0) {
                curProfile.ChangeSkillLevel(characterType, skillId, 0);
            }
        }

        ZGDfiProfileManager.sharedInstance.Save();
    }

    private int GetFreeTraitPointCount(object context)
    {
        var characterType = (ZCharacterType)(int)context;

        int freeTraitPointCount = curProfile.GetTraitPoints(characterType);
        return freeTraitPointCount;
    }

    private void TryCancelBoostingXp(object context)
    {
        // Does nothing, and skips the save, when no boosting_xp process is running.
        ZProfileProcess process = curProfile.TryGetProcess(@"boosting_xp");
        if (process != null) {
            process.ForceEnd();

            ZGDfiProfileManager.sharedInstance.Save();
        }
    }

    private void SetupBoostingXp(object context)
    {
        var durationInSecs = (int)context;

        // Ends any running boost first so the new one replaces it; that call saves on its own if a
        // process existed, and the profile is saved again below.
        TryCancelBoostingXp(null);

        curProfile.EnableBoostingXp(durationInSecs);

        ZGDfiProfileManager.sharedInstance.Save();
    }

    private void ResetTraits(object context)
    {
        var characterType = (ZCharacterType)(int)context;

        // Hands the reset to the profile and does not call Save here.
        curProfile.ResetTraits(characterType);
    }

    private int GetTraitCount(object context)
    {
        var trait = (KeyValuePair<ZCharacterType, ZTraitType>)context;

        int traitValue = curProfile.GetTrait(trait.Key, trait.Value);
        return traitValue;
    }

    /// <summary>
    /// The outcome of UpgradeTrait is not checked, and no Save follows.
    /// </summary>
    private void TryEnableTraitUpgrade(object context)
    {
        var trait = (KeyValuePair<ZCharacterType, ZTraitType>)context;
        ZCharacterType characterType = trait.Key;
        ZTraitType traitType = trait.Value;

        curProfile.UpgradeTrait(characterType, traitType);
    }

    private void SkipFtue(object context)
    {
        // Acts only when a script named ftue_gp is found: it ends that script and then starts the
        // job that opens the CharacterUnlock menu screen.
        var scriptSkipFtue = ZGDfiHiScriptManager.sharedInstance.TryFindScript("ftue_gp");
        if (scriptSkipFtue != null) {
            scriptSkipFtue.End();

            var jobNextScene = ZGDfiSceneManager.sharedInstance.
                RequestMenuScreen(ZGDfiMenuScreenType.CharacterUnlock);
            // The job returned by RequestMenuScreen only runs once Begin is called.
            jobNextScene.Begin();
        }
    }

    private int GetLevel(object context)
    {
        var characterType = (ZCharacterType)(int)context;
        return curProfile.GetLevel(characterType);
    }

    /// <summary>
    /// Setter for the level edit entry; it writes and saves only when the value differs from the
    /// stored level, so setting the same value does nothing.
    /// </summary>
    private void ChangeLevel(object context, int value)
    {
        var characterType = (ZCharacterType)(int)context;
        if (curProfile.GetLevel(characterType) != value) {
            curProfile.ChangeLevel(characterType, value);
            ZGDfiProfileManager.sharedInstance.Save();
        }
    }

    private int GetXp(object context)
    {
        var characterType = (ZCharacterType)(int)context;
        return curProfile.GetXp(characterType);
    }

    private void AddXp(object context)
    {
        var data = (KeyValuePair<ZCharacterType, int>)context;
        // New total is the current XP plus the amount, for example 250 plus 1000 gives ChangeXp a
        // value of 1250.
        int xp = curProfile.GetXp(data.Key) + data.Value;

        curProfile.ChangeXp(data.Key, xp);
        ZGDfiProfileManager.sharedInstance.Save();
    }

    private void FireEventMatchResultShare(object context)
    {
        ZGDfiEventDispatcher.sharedInstance.eventMatchResultShareComplete();
    }

    private void FireEventFbConnect(object context)
    {
        // Invokes the manager's state-changed delegate with Connected, so its listeners react as
        // they would to a connection.
        ZGDfiFacebookManager.sharedInstance.eventFacebookStateChanged(
            ZFacebookState.Connected);
    }

    private void FireEventGetFreeCoinPackComplete(object context)
    {
        ZGDfiEventDispatcher.sharedInstance.eventGetFreePremiumPackComplete();
    }

    private void FireEventOpponentsKill(object context)
    {
        DoFireEventOpponentsKill(context, false);
    }

    private void FireEventOpponentsKillArenaDrop(object context)
    {
        DoFireEventOpponentsKill(context, true);
    }

    private void FireEventMatchPlayMaxFriendCount(object context)
    {
        var eventCount = (int)context;
        // Invokes the max-friend-count match event once per count, for example 10 calls for the 10
        // entry.
        for (int sendIndex = 0; sendIndex < eventCount; ++sendIndex) {
            ZGDfiEventDispatcher.sharedInstance.eventMatchPlayedMaxFriendCount();
        }
    }

    private void FireEventShieldUse(object context)
    {
        var eventCount = (int)context;

        ZGDfiEventDispatcher.sharedInstance.eventGetFreePremiumPackComplete();

        // Looks through the gameplay staff module for the local player; if more than one player is
        // local, the last one found is used.
        var moduleStaff = ZGDfiGpController.Find().GetModule<ZGDfiGpModuleStaff>();
        ZGDfiPlayer player = null;
        foreach (var kvp in moduleStaff.players) {
            if (moduleStaff.GetIsPlayerLocal(kvp.Value) == true) {
                player = kvp.Value;
            }
        }

        // Sends the shield-use event for the local player's actor once per count.
        for (int sendIndex = 0; sendIndex < eventCount; ++sendIndex) {
            ZGDfiEventDispatcher.sharedInstance.eventActorUseShield(player.actor);
        }
    }

    private void FireEventMatchEnd(object context)
    {
        var eventCount = (int)context;

        // Computes the end-game context once and reuses it for every event sent.
        var moduleFfa = ZGDfiGpController.Find().GetModule<ZGDfiGpModuleFfa>();
        ZGDfiEgContext egContext = moduleFfa.ComputeEgContext();

        for (int sendIndex = 0; sendIndex < eventCount; ++sendIndex) {
            ZGDfiEventDispatcher.sharedInstance.eventMatchEnd(egContext);
        }
    }

    private void AddBoostsUsedAll(object context)
    {
        // Walks the keys under the boost definition section of the boosts data and marks each
        // boost not yet used as used, so that every defined boost ends up marked.
        ZSection data = ZDataUtility.GetData(ZDataKey.dataBoosts);
        ZSection sectionBoosts = data.GetValue<ZSection>(ZDataKey.boostDefinition);
        foreach (string boostKey in sectionBoosts.allKeys) {
            if (ZGDfiProfileManager.sharedInstance.curProfile.IsBoostUsed(boostKey) == false) {
                ZGDfiProfileManager.sharedInstance.curProfile.AddBoostUsed(boostKey);
            }
        }
    }

    private void AddArenaPlayed(object context)
    {
        var playedCount = (int)context;

        // Each repeat increments the counter_arenas_played counter of every ZArenaNum value, so a
        // count of 10 with three arena values gives 30 increments.
        for (int iterIndex = 0; iterIndex < playedCount; ++iterIndex) {
            foreach (ZArenaNum arenaNum in Enum.GetValues(typeof(ZArenaNum))) {
                ZGDfiProfileManager.sharedInstance.curProfile.IncArenaCounter(@"counter_arenas_played", arenaNum.
                    ToEnumId());
            }
        }
    }

    /// <summary>
    /// Static, since it reaches everything through shared instances and its arguments.
    /// </summary>
    private static void DoFireEventOpponentsKill(object context, bool isByDeathZone)
    {
        var eventCount = (int)context;

        ZGDfiEventDispatcher.sharedInstance.eventGetFreePremiumPackComplete();

        var moduleStaff = ZGDfiGpController.Find().GetModule<ZGDfiGpModuleStaff>();
        ZGDfiPlayer player = null;
        // Every player who is not local is collected as a victim; the local player is the killer.
        List<ZGDfiPlayer> visitorSeq = new List<ZGDfiPlayer>();
        foreach (var kvp in moduleStaff.players) {
            if (moduleStaff.GetIsPlayerLocal(kvp.Value) == true) {
                player = kvp.Value;
            } else {
                visitorSeq.Add(kvp.Value);
            }
        }

        // Sends one death event per victim per count, for example 10 with three victims gives 30
        // events, each crediting the local player's actor.
        for (int sendIndex = 0; sendIndex < eventCount; ++sendIndex) {
            foreach (ZGDfiPlayer curPlayer in visitorSeq) {
                ZGDfiEventDispatcher.sharedInstance.eventActorDie(curPlayer.actor, player.actor, isByDeathZone);
            }
        }
    }

    private void ChangeDailyMission(object context)
    {
        // Force-ending the activation process lets the daily mission be replaced; nothing happens
        // when the process is absent.
        ZProfileProcess process =
            ZGDfiProfileManager.sharedInstance.curProfile.TryGetProcess("processs_daily_mission_activated");
        if (process != null) {
            process.ForceEnd();
        }
    }

    private void CompleteDailyMission(object context)
    {
        ZGDfiMission missionActive = ZGDfiDailyMissionManager.sharedInstance.missionActive;
        if (missionActive.isComplete == false) {
            // Takes exactly the counter still missing, for example reqCounter 10 and curCounter 3
            // gives TakeCounter(7).
            int countRequire = missionActive.missionMode.reqCounter - missionActive.missionMode.curCounter;
            missionActive.missionMode.TakeCounter(countRequire);
        }
    }

    private void CompleteAch(object context)
    {
        // Same completion as the daily mission, but the mission comes from the context instead of
        // the manager.
        var itemMission = (ZGDfiMission)context;
        if (itemMission.isComplete == false) {
            int countRequire = itemMission.missionMode.reqCounter - itemMission.missionMode.curCounter;
            itemMission.missionMode.TakeCounter(countRequire);
        }
    }

    private void EndLeague(object context)
    {
        // Same pattern as ChangeDailyMission, applied to the league activation process.
        ZProfileProcess process =
            ZGDfiProfileManager.sharedInstance.curProfile.TryGetProcess("processs_league_activated");
        if (process != null) {
            process.ForceEnd();
        }
    }

    private void CreatePromotion(object context)
    {
        ZGDfiPromotionManager.sharedInstance.TryActivatePromotionDHud();
        ZGDfiProfileManager.sharedInstance.Save();
    }

    private void ForceShowAlertPromotion(object context)
    {
        // Only sets the shared flag and does not save the profile.
        ZGDfiAppVariablesManager.sharedInstance.shouldTryShowPromotionPrompt = true;
    }

    private static void AddValor(object context)
    {
        var amount = (int)context;
        var profile = ZGDfiProfileManager.sharedInstance.curProfile;
        profile.AddValor(amount);
    }

    public void ClearBundlesRejected(object context)
    {
        // GetOrSetupBundleStatisticSection is expected to hand back the bundle statistics section,
        // so HasKey can be called on it right away.
        ZSection bundleStatsDataSection = ZGDfiProfileManager.sharedInstance.curProfile.GetOrSetupBundleStatisticSection();
        // Removes the rejected list only if it is present, but saves in every case.
        if (bundleStatsDataSection.HasKey(@"bundle_rejected") == true) {
            bundleStatsDataSection.RemoveValue(@"bundle_rejected");
        }

        ZGDfiProfileManager.sharedInstance.Save();
    }

    public void SetBundlesRejectedTimeMin(object context)
    {
        ZSection bundleStatsDataSection = ZGDfiProfileManager.sharedInstance.curProfile.GetOrSetupBundleStatisticSection();
        if (bundleStatsDataSection.HasKey(@"bundle_rejected") == true) {
            ZSection bundleRejectedData = bundleStatsDataSection.GetValue<ZSection>(@"bundle_rejected");

            // The keys are copied into a list first, because the loop writes to the same section
            // it would otherwise be enumerating.
            List<string> bundleLowerCaseSeq = new List<string>(bundleRejectedData.allKeys);
            foreach (string bundleLowerCase in bundleLowerCaseSeq) {
                // The stored value is the string form of DateTime.MinValue, so every rejected
                // bundle gets the earliest possible reject time.
                bundleRejectedData.SetupValue(DateTime.MinValue.ToString(), bundleLowerCase);
            }
        }

        ZGDfiProfileManager.sharedInstance.Save();
    }

    public void ClearBundlesAccepted(object context)
    {
        ZSection bundleStatsDataSection = ZGDfiProfileManager.sharedInstance.curProfile.GetOrSetupBundleStatisticSection();
        // Same remove-then-save pattern as ClearBundlesRejected, on the bundle_chain_accepted key.
        if (bundleStatsDataSection.HasKey(@"bundle_chain_accepted") == true) {
            bundleStatsDataSection.RemoveValue(@"bundle_chain_accepted");
        }

        ZGDfiProfileManager.sharedInstance.Save();
    }

    private void AddMatchFinishOnline(object context)
    {
        var addCounter = (int)context;

        // Adds the entry's count to the finished-online counter, for example 3 plus 5 stores 8.
        int localCounter = curProfile.counterMatchFinishedOnline;
        curProfile.counterMatchFinishedOnline = localCounter + addCounter;

        ZGDfiProfileManager.sharedInstance.Save();
    }

    private void ResetMatchFinishOnline(object context)
    {
        curProfile.counterMatchFinishedOnline = 0;

        ZGDfiProfileManager.sharedInstance.Save();
    }

    private void AddMatchLooseSeqOnline(object context)
    {
        var addCounter = (int)context;

        // Same read-modify-write as AddMatchFinishOnline, on the losing-sequence counter.
        int localCounter = curProfile.counterMatchLooseSeqOnline;
        curProfile.counterMatchLooseSeqOnline = localCounter + addCounter;

        ZGDfiProfileManager.sharedInstance.Save();
    }

    private void ResetMatchLooseSeqOnline(object context)
    {
        // Resets the losing-sequence counter to zero and saves, matching ResetMatchFinishOnline.
        curProfile.counterMatchLooseSeqOnline = 0;

        ZGDfiProfileManager.sharedInstance.Save();
    }

    #endregion
}
