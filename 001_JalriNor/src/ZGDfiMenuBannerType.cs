/*
 * Banner kinds: Empty, the four characters, then four coin or XP entries.
 */
using UnityEngine;

public enum ZGDfiMenuBannerType
{
	Empty,
	Wolf,			   
	Grim,
	Vampire,
	Bigfoot,
	CoinPack1,
	CoinPack2,
	DoubleXp1,
	AddFreeCoin,
}

// EOF
