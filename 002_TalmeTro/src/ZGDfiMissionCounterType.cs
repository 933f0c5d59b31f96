/// <summary>
/// Events a mission can count, from opponent kills to shield use; None = 0 comes first and the rest
/// take implicit values in declaration order, so inserting a member shifts every later value.
/// </summary>
public enum ZGDfiMissionCounterType
{
 None,
 KillOpponent,
 GetFreeCoinPack,
 RecieveXp,
 MatchResultShare,
 FacebookConnect,
 ChallengeDummyDestroy,
 MatchBonusPick,
 TrainingKillAllOpponents,
 WinGoldMedalNoDying,
 WinGoldMedalSuicide,
 WinGoldMedalCustomAction,
 MatchFinishCharacter,
 KillCharacter,
 SkillUpgradeMax,
 TraitPointUse,
 FriendAdd,
 BoostUseAll,
 AttackUseAll,
 ArenaPlayAll,
 MatchPlayedMaxFriendCount,
 KillCharacterArenaDrop,
 ShieldUse,
 WinGoldMedalSequential,
 WinGoldMedal,
 WinGoldMedalShieldUse,
 KillCharacterFullHp,
 KillCharacterPartHp,
 KillCharacterEnrage,
 KillCharacterNoDyingSequential,
 KillCharacterAir,
 WinGoldMedalKillOpponentOne,
 WinGoldMedalAttackRegularUltimate,
 WinGoldMedalArenaAll,
 KillCharacterAttackUltimate,
 KillCharacterAttackDash
}
