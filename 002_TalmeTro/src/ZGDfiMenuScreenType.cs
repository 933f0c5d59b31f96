/// <summary>
/// Menu screens with explicit numbers, Unknown = 0 and the rest from 1 to 28; since every value is
/// written out, reordering the list changes no number.
/// </summary>
internal enum ZGDfiMenuScreenType
{
 Unknown = 0,
 Root = 1,
 SetupFfaLocal = 2,
 ArenaSelect = 3,
 SetupTeamLocal = 4,
 DevMultiplayer = 5,
 BoostSelect = 6,
 SetupFfaOnline = 7,
 SetupDuelOnline = 8,
 Login = 9,
 SplashJalmeTo = 10,
 MatchResults = 11,
 MatchRewards = 12,
 Bank = 13,
 Options = 14,
 Credits = 15,
 MoveCommand = 16,
 CharacterUnlock = 17,
 Upgrade = 18,
 Friends = 19,
 Leader = 20,
 SetupTrainingLocal = 21,
 SetupChallengeLocal = 22,
 FfaLocalResult = 23,
 ChallengeLocalReward = 24,
 Ach = 25,
 DailyMission = 26,
 League = 27,
 CharacterManage = 28
}
