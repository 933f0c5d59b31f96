/*
 * Interstitial kinds: Empty, the four characters, then DoubleXp1.
 */
using UnityEngine;

public enum ZGDfiMenuInterstitialType
{
	Empty,
	Wolf,
	Grim,
	Vampire,
	Bigfoot,
	DoubleXp1,
}

// EOF
