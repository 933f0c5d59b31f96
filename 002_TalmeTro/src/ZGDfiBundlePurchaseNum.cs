// ------------------------------------------------------------------------------
//
// Description:	file contains enumeration of goods
//
// ------------------------------------------------------------------------------

public enum ZGDfiBundlePurchaseNum
{
	/// <summary>
	/// None is ordinal 0, the default value of this type, so an unset field reads as None. FullGame
	/// is last, at ordinal 11.
	/// </summary>
	None,
	Coin,
	Energy,
	DoubleXp1Week,
	DoubleXp2Week,
	DoubleXpMonth,
	CharacterUnlock0,
	CharacterUnlock1,
	CharacterLevelSet0,
	CharacterLevelSet1,
	DoubleCoin,
    FullGame
}
