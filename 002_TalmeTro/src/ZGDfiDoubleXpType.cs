/*
 * Three levels come first and None comes last, so default(ZGDfiDoubleXpType) is DoubleXp0.
 */
using UnityEngine;

internal enum ZGDfiDoubleXpType
{
	DoubleXp0,
	DoubleXp1,
	DoubleXp2,
	None
}
