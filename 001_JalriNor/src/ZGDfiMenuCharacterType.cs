/*
 * The four characters, then Random and None; values 0 to 5.
 */
using UnityEngine;

public enum ZGDfiMenuCharacterType
{
	Wolf,
	Grim,
	Vampire,
	Bigfoot,
	Random,
	None,
}

// EOF
