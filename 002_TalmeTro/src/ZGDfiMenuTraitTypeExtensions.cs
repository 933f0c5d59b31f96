/*
 * Converts menu trait types to gameplay ZTraitType values and back through one bidirectional
 * dictionary, so the four pairs match in both directions.
 */
using NorroRel;
using JalriNor.Collections;

static class ZGDfiMenuTraitTypeExtensions
{
	private static readonly ZBiDictionary<ZGDfiMenuTraitType, NorroRel.ZTraitType>  _dictionary =
		new ZBiDictionary<ZGDfiMenuTraitType, NorroRel.ZTraitType>
	{
		{ ZGDfiMenuTraitType.Hp,       ZTraitType.Hp },
		{ ZGDfiMenuTraitType.Rage,     ZTraitType.Rage },
		{ ZGDfiMenuTraitType.Speed,    ZTraitType.Speed },
		{ ZGDfiMenuTraitType.Strength, ZTraitType.Strength },
	};

	public static NorroRel.ZTraitType ToGpTraitType(this ZGDfiMenuTraitType traitType)
	{
		return _dictionary[traitType];
	}
	
	public static ZGDfiMenuTraitType ToMenuTraitType(this NorroRel.ZTraitType traitType)
	{
		// The ZTraitType argument picks the dictionary's reverse lookup, giving the menu trait
		// type.
		return _dictionary[traitType];
	}
}
