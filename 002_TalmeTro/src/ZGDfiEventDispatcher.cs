/*
 * Gathers game-wide notifications into one object as public delegate fields. The fields are
 * grouped by area: application state, profile, menu, match, actors and combat, connection,
 * purchases, social features and progress. Code that raises a notification invokes the field with
 * its arguments, and code that listens adds a handler with += and removes it with -=. Senders and
 * listeners therefore share only this object and the argument order of each Action type. Every
 * field starts as an empty delegate, so invoking one that has no listeners runs that no-op instead
 * of throwing NullReferenceException. The class holds no other state and needs no call order.
 */
using System;
using JalriNor.Skeleton;
using UnityEngine;

/// <summary>
/// The members are plain fields, not C# events, so any code holding the instance can invoke them or
/// overwrite them with =. Assigning with = discards every handler added earlier, and assigning null
/// makes the next invocation throw, so listeners should only use += and -=.
/// </summary>
internal class ZGDfiEventDispatcher : ZScriptGlob<ZGDfiEventDispatcher>
{
    /// <summary>
    /// Does nothing; all setup is done by the field initializers, which run before this body.
    /// </summary>
    public ZGDfiEventDispatcher()
    {
    }

    // Application

    public Action eventApplicationForeground = () => {};

    /// <summary>
    /// When a field is invoked, its handlers run in the order they were added, on the invoking
    /// thread. If one handler throws, the later ones are skipped and the exception reaches the
    /// invoker.
    /// </summary>
    public Action eventApplicationBackground = () => {};

    public Action eventFlurrySessionStart = () => {};

    // Profile

    public Action<TalmeTro.ZProfileProcess> eventProfileProcessBegin = 
        delegate (TalmeTro.ZProfileProcess profileProcess) {};

    public Action<TalmeTro.ZProfileProcess> eventProfileProcessEnd =
        delegate (TalmeTro.ZProfileProcess profileProcess) {};

    public Action<TalmeTro.ZProfileProcess> eventProfileProcessCancel =
        delegate (TalmeTro.ZProfileProcess profileProcess) {};

    /// <summary>
    /// The parameter names inside these default delegates are only labels. A handler receives just
    /// the types in their order, here a ZProfileProcess and then a TimeSpan.
    /// </summary>
    public Action<TalmeTro.ZProfileProcess, TimeSpan> eventProfileProcessTimeRestUpdate =
        delegate (TalmeTro.ZProfileProcess profileProcess, TimeSpan timeSpan) {};

    /// <summary>
    /// Each of these four carries a single int. The Action type does not say whether that int is a
    /// new total or a change, so a handler has to match what the raising code passes.
    /// </summary>
    public Action<int> eventProfileCoinsChange = delegate (int coins) {};

    public Action<int> eventProfilePremiumChange = delegate (int premium) {};

    public Action<int> eventProfileEnergyChange = delegate (int energy) {};

    public Action<int> eventProfileValorChange = delegate (int valor) {};

    public Action<NorroRel.ZCharacterType, int> eventProfileXpAdd = 
        delegate (NorroRel.ZCharacterType characterType, int xp) {};

    public Action eventProfileDecryptFailed = () => {};

    /// <summary>
    /// The skill is identified by a string rather than an enum, so a handler comparing it must use
    /// the raiser's exact text, including case.
    /// </summary>
    public Action<NorroRel.ZCharacterType, string, int> eventProfileChangeCharacterSkillLevel =
        delegate (NorroRel.ZCharacterType characterType, string skillType, int newSkillLevel) {};

    public Action<NorroRel.ZCharacterType, int> eventProfileCharacterLevelUp =
        delegate (NorroRel.ZCharacterType characterType, int level) {};

    // Menu

    public Action<ZGDfiMenuScreenType> eventMenuScreenStart =
        delegate (ZGDfiMenuScreenType menuScreenType) {};

    // Match

    public Action<NorroRel.ZGpConfig> eventMatchStart =
        delegate (NorroRel.ZGpConfig gpConfig) {};

    public Action<ZGDfiEgContext> eventMatchEnd =
        delegate (ZGDfiEgContext egContext) {};

    // Player

    public Action<string, ZGDfiActor> eventBonusPicked =
        delegate (string bonusType, ZGDfiActor pickerActor) {};

    public Action<string> eventBonusComing =
        delegate (string bonusType) {};

    /// <summary>
    /// Join and leave pass a player id as an int plus the match ZGpConfig, while eventPlayerConnect
    /// and eventPlayerDisconnect pass a ZGDfiPlayer object instead.
    /// </summary>
    public Action<int, NorroRel.ZGpConfig> eventPlayerLeftTheMatch =
        delegate (int playerId, NorroRel.ZGpConfig gpConfig) {};

    public Action<int, NorroRel.ZGpConfig> eventPlayerJoinTheMatch =
        delegate (int playerId, NorroRel.ZGpConfig gpConfig) {};

    // Impacts

    public Action<ZGDfiActor, ZGDfiActor, float> eventActorGotDamage = 
        delegate (ZGDfiActor takerPawn, ZGDfiActor givenerPawn, float damage) {};

    /// <summary>
    /// Take, begin and end hit share one signature: the affected actor, then the ZGDfiImpactHit.
    /// One handler method can therefore be subscribed to all three.
    /// </summary>
    public Action<ZGDfiActor, ZGDfiImpactHit> eventActorTakeHit =
        delegate (ZGDfiActor takerActor, ZGDfiImpactHit impactHit) {};

    public Action<ZGDfiActor, ZGDfiImpactHit> eventActorBeginHit =
        delegate (ZGDfiActor takerActor, ZGDfiImpactHit impactHit) {};

    public Action<ZGDfiActor, ZGDfiImpactHit> eventActorEndHit =
        delegate (ZGDfiActor takerActor, ZGDfiImpactHit impactHit) {};

    public Action<ZGDfiActor, string> eventActorUseAttack =
        delegate (ZGDfiActor takerActor, string attackCode) {};

    /// <summary>
    /// The bool comes third, after the dying actor and the killer. The killer is a reference type,
    /// so a raiser can pass null and handlers should not assume one exists.
    /// </summary>
    public Action<ZGDfiActor, ZGDfiActor, bool> eventActorDie =
        delegate (ZGDfiActor dieActor, ZGDfiActor killerActor, bool withEffects) {};

    public Action<ZGDfiActor> eventActorEnrage =
        delegate (ZGDfiActor enragedActor) {};


    // Connection

    public Action<ZGDfiPlayer> eventPlayerConnect =
        delegate (ZGDfiPlayer player) {};

    public Action<ZGDfiPlayer> eventPlayerDisconnect =
        delegate (ZGDfiPlayer player) {};

    /// <summary>
    /// Carries no arguments, so a listener has to read the current local players from wherever they
    /// are kept.
    /// </summary>
    public Action eventLocalPlayersChanged = () => {};

    // Strategy

    public Action<ZGDfiActor, ZGDfiActorStrategyMaster.ModeType> eventActorModeMasterActivated =
        delegate (ZGDfiActor actor, ZGDfiActorStrategyMaster.ModeType mode) {};

    public Action<ZGDfiActor, ZGDfiActorStrategyMaster.ModeType> eventActorModeMasterDeactivated =
        delegate (ZGDfiActor actor, ZGDfiActorStrategyMaster.ModeType mode) {};

    public Action<ZGDfiActor, ZGDfiActorModeMasterLand.StateType> eventActorModeMasterLandStateSwitch =
        delegate (ZGDfiActor actor, ZGDfiActorModeMasterLand.StateType state) {};

    public Action<ZGDfiActor, ZGDfiRespawnPoint> eventActorMoveOutworld =
        delegate (ZGDfiActor actor, ZGDfiRespawnPoint respawnPoint) {};

    public Action<ZGDfiActor, ZGDfiRespawnPoint> eventActorMoveToRespawn =
        delegate (ZGDfiActor actor, ZGDfiRespawnPoint respawnPoint) {};

    // Object

    public Action eventDummyKilled = () => {};

    // Context

    public Action<float> eventSecondsLeft =
        delegate (float secondsLeft) {};

    /// <summary>
    /// These pass seconds as a float, unlike the TimeSpan used by
    /// eventProfileProcessTimeRestUpdate, so code shared between them needs a conversion.
    /// </summary>
    public Action<float> eventSecondsAdded =
        delegate (float secondsAdded) {};

    public Action<float> eventMatchStartDelaySecondsLeft =
        delegate (float secondsLeft) {};

    // Effector

    public Action<ZGDfiActor, int> eventActorReachCheckpoint =
        delegate (ZGDfiActor actor, int i) {};

    // Skill

    public Action<ZGDfiActor> eventActorDash =
        delegate (ZGDfiActor actor) {};

    /// <summary>
    /// Each skill event passes only the acting actor. Which attack or skill happened is known only
    /// from which field fired.
    /// </summary>
    public Action<ZGDfiActor> eventActorDashAttack =
        delegate (ZGDfiActor actor) {};

    public Action<ZGDfiActor> eventActorJumpDown =
        delegate (ZGDfiActor actor) {};

    public Action<ZGDfiActor> eventActorAttackSimple =
        delegate (ZGDfiActor actor) {};

    public Action<ZGDfiActor> eventActorAttackSmash =
        delegate (ZGDfiActor actor) {};

    public Action<ZGDfiActor> eventActorAttackCombo =
        delegate (ZGDfiActor actor) {};

    public Action<ZGDfiActor> eventActorAttackUltimate =
        delegate (ZGDfiActor actor) {};

    public Action<ZGDfiActor> eventActorUseShield =
        delegate (ZGDfiActor actor) {};

    // FTUE

    public Action<string> eventFtueStepPassed =
        delegate (string stepCode) {};

    // Premium/Coins

    public Action<string, int> eventCoinsSpendForCharacter =
        delegate (string characterCode, int count) {};

    public Action<string, int> eventCoinsSpendForBoost =
        delegate (string boostCode, int count) {};

    /// <summary>
    /// The order is character code, skill code, level, then coin count. Level and count are
    /// adjacent ints, so swapping them still compiles and would silently mix them up.
    /// </summary>
    public Action<string, string, int, int> eventCoinsSpendForSkill =
        delegate (string characterCode, string skillCode, int level, int count) {};

    /// <summary>
    /// Trait speed-up passes two strings and then the count, with no level argument.
    /// </summary>
    public Action<string, string, int> eventCoinsSpendForTraitSpeedUp =
        delegate (string characterCode, string traitCode , int count) {};

    public Action<string, int> eventPremiumSpendForCharacter =
        delegate (string characterCode, int count) {};

    public Action<string, int> eventPremiumSpendForDoubleXp =
        delegate (string doubleXpCode, int count) {};

    public Action<string, int> eventPremiumSpendForCoinPack =
        delegate (string coinPackCode, int count) {};

    public Action<string, int> eventPremiumSpendForTraitReset =
        delegate (string characterCode, int count) {};

    /// <summary>
    /// Both values are ints, energy first and premium second; the compiler cannot catch a reversed
    /// order.
    /// </summary>
    public Action<int, int> eventPremiumSpendForEnergyFill =
        delegate (int energyCount, int premiumCount) {};

    // Purchase

    public Action<string, string> eventPurchaseFirstComplete =
        delegate (string id, string itemCode) {};

    /// <summary>
    /// These take a type string and then the item code, while eventPurchaseFirstComplete above
    /// names its first string id.
    /// </summary>
    public Action<string, string> eventPurchaseSelected =
        delegate (string type, string itemCode) {};

    public Action<string, string> eventPurchaseComplete =
        delegate (string type, string itemCode) {};

    /// <summary>
    /// The failure reason is an extra third string after the type and item code.
    /// </summary>
    public Action<string, string, string> eventPurchaseFailed =
        delegate (string type, string itemCode, string reason) {};

    /// <summary>
    /// Selected and Completed come in pairs for each purchase kind, and each passes only a product
    /// id string.
    /// </summary>
    public Action<string> eventPurchaseCoinsPackSelected = delegate(string productId) { };
    public Action<string> eventPurchaseCoinsPackCompleted = delegate(string productId) { };
    public Action<string> eventPurchaseDoubleXpSelected = delegate(string productId) { };
    public Action<string> eventPurchaseDoubleXpCompleted = delegate(string productId) { };
    public Action<string> eventPurchaseCharacterSelected = delegate(string productId) { };
    public Action<string> eventPurchaseCharacterCompleted = delegate(string productId) { };
    public Action<string> eventPurchaseResetTraitSelected = delegate(string productId) { };
    public Action<string> eventPurchaseResetTraitCompleted = delegate(string productId) { };

    public Action<bool> eventSoundEffectsMute =
        delegate (bool isMute) {};

    public Action<bool> eventSoundMusicMute =
        delegate (bool isMute) {};

    // Profile

    public Action<TalmeTro.ZProfile> eventProfileChanged =
        delegate (TalmeTro.ZProfile profile) {};

    public Action<NorroRel.ZCharacterType> eventFtueCharacterUnlocked =
        delegate (NorroRel.ZCharacterType characterType) {};

    /// <summary>
    /// Both names are passed, the old name first, so a listener can update anything keyed on the
    /// previous name.
    /// </summary>
    public Action<string, string> eventProfilePlayerNameChanged =
        delegate (string oldPlayerName, string newPlayerName) {};

    /// <summary>
    /// The status change passes a friend player id string, while the list and count events below
    /// pass only an int count.
    /// </summary>
    public Action<string> eventFriendRequestStatusChange =
        delegate (string friendPlayerId) {};

    public Action<int> eventFriendRequestListRetrieve =
        delegate (int count) {};

    public Action<int> eventFriendRequestCountChange =
        delegate (int count) {};

    public Action<int> eventFriendListRetrieve =
        delegate (int count) {};

    public Action<int> eventFriendCountChange =
        delegate (int count) {};

    // CursorMode
    public Action<ZGDfiCursorMode> eventCursorModeChange =
        delegate (ZGDfiCursorMode cursorMode) {};

    public Action<NorroRel.ZCharacterType> eventCharacterUnlock =
        delegate (NorroRel.ZCharacterType characterType) { };


    public Action eventDoubleXpEnable =
        delegate() { };

    public Action<string> eventAppiraterRate =
        delegate (string campaignCode) {};

    // Ouya
    public Action eventOuyaTrialGameTimeExpired = () => {};

    public Action eventOuyaFullGamePurchased = () => {};


    /// <summary>
    /// Achievements and daily missions share the signature of a type string followed by an int
    /// grade.
    /// </summary>
    public Action<string, int> eventAchGradeComplete =
        delegate(string type, int grade) { };
    
    public Action<string, int> eventDailyMissionGradeComplete =
        delegate(string type, int grade) { };

    public Action eventMatchResultShareComplete =
        delegate() { };

    public Action eventGetFreePremiumPackComplete =
        delegate() { };

    /// <summary>
    /// Points change passes an int, but eventTraitUpgraded passes nothing, so a listener for
    /// upgrades has to read the points itself.
    /// </summary>
    public Action<int> eventTraitPointsChanged =
        delegate(int availPoints) { };

    public Action eventTraitUpgraded =
        delegate() { };

    public Action eventMatchPlayedMaxFriendCount =
        delegate() { };

    /// <summary>
    /// Begin and end are separate argument-free notifications. Any pairing between them is up to
    /// the listeners.
    /// </summary>
    public Action eventDailyMissionActivatedProcessBegin =
        delegate () { };

    public Action eventDailyMissionActivatedProcessEnd =
        delegate () { };

    public Action eventEnergyAccumProcessEnd =
        delegate() { };

    public Action eventLeagueActivatedProcessEnd =
        delegate () { };

    public Action eventPromotionActivatedProcessEnd =
        delegate () { };

    public Action eventBundlePurchased =
        delegate () { };

    public Action eventDayFirstWin =
        delegate () { };

    public Action eventDoubleCoinPurchase =
        delegate () { };

    public Action eventFullGamePrivilegePurchase =
        delegate () { };

    /// <summary>
    /// Show, accepted and declined all pass the same campaign code string, which lets a listener
    /// match one bundle's show with its outcome.
    /// </summary>
    public Action<string> eventBundleShow =
        delegate(string campaignCode) { };
    
    public Action<string> eventBundleAccepted =
        delegate(string campaignCode) { };
    
    public Action<string> eventBundleDeclined =
        delegate(string campaignCode) { };

    /// <summary>
    /// The type string comes first, then the place as an int.
    /// </summary>
    public Action<string, int> eventLeagueClose =
        delegate(string type, int place) { };

    public Action<string> eventDailyMissionActivated =
        delegate(string activatedDailyMissionCode) { };

    /// <summary>
    /// Completion passes the same code string as eventDailyMissionActivated.
    /// </summary>
    public Action<string> eventDailyMissionCompleted =
        delegate(string activatedDailyMissionCode) { };
}
