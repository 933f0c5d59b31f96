/// <summary>
/// Seven chain kinds, with implicit ordinals from 0 (Starter) to 6 (FullGame).
/// </summary>
public enum ZGDfiBundleChainNum
{
	Starter,
	NewSkill,
	LowEnergy,
	Looser,
	Pro,
	DoubleCoin,
    FullGame,
}
