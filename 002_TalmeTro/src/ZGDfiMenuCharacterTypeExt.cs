/*
 * Converts menu character types to and from the gameplay character type through one shared two-way
 * table holding four pairs, so both directions always agree.
 */
using System.Collections.Generic;

using JalriNor;
using JalriNor.Collections;

static class ZGDfiMenuCharacterTypeExt
{
    /// <summary>
    /// Each menu type maps to exactly one gameplay type and back; None has no pair here, so
    /// converting it goes to the indexer with a key absent from the table.
    /// </summary>
    static readonly ZBiDictionary<ZGDfiMenuCharacterType, NorroRel.ZCharacterType> _dictionary =
        new ZBiDictionary<ZGDfiMenuCharacterType, NorroRel.ZCharacterType>()
        {
            new KeyValuePair<ZGDfiMenuCharacterType, NorroRel.ZCharacterType>(ZGDfiMenuCharacterType.Wolf,    NorroRel.ZCharacterType.Wolf),
            new KeyValuePair<ZGDfiMenuCharacterType, NorroRel.ZCharacterType>(ZGDfiMenuCharacterType.Grim,    NorroRel.ZCharacterType.Grim),
            new KeyValuePair<ZGDfiMenuCharacterType, NorroRel.ZCharacterType>(ZGDfiMenuCharacterType.Vampire, NorroRel.ZCharacterType.Vampire),
            new KeyValuePair<ZGDfiMenuCharacterType, NorroRel.ZCharacterType>(ZGDfiMenuCharacterType.Bigfoot, NorroRel.ZCharacterType.Bigfoot),
        };

    public static NorroRel.ZCharacterType ToGpCharacterType(this ZGDfiMenuCharacterType characterType) {
        return _dictionary[characterType];
    }
    /// <summary>
    /// Reads the same table from the gameplay side, so each gameplay type may appear in only one
    /// pair.
    /// </summary>
    public static ZGDfiMenuCharacterType     ToMenuCharacterType(this NorroRel.ZCharacterType characterType) {
        return _dictionary[characterType];
    }
}
