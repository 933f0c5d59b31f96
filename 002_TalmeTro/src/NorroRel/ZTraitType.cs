namespace NorroRel
{
	/// <summary>
	/// Hp is 0 here, while in ZGDfiMenuTraitType Hp is 1.
	/// </summary>
	public enum ZTraitType
	{
		Hp,
		Strength,
		Speed,
		Rage
	}
}
