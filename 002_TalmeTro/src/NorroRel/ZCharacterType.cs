namespace NorroRel
{
	/// <summary>
	/// Same order as the first four values of ZGDfiMenuCharacterType.
	/// </summary>
	public enum ZCharacterType
	{
		Wolf,
		Grim,
		Vampire,
		Bigfoot
	}
}
