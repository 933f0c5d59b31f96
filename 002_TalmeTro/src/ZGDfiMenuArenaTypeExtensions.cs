/*
 * Converts between menu arena types and ZArenaNum values in both directions, using one
 * bidirectional dictionary that holds the three Manor pairs.
 */
using System.Collections.Generic;
using NorroRel;
using JalriNor.Collections;

internal static class ZGDfiMenuArenaTypeExtensions
{
    #region static member variable

    private static readonly ZBiDictionary< ZGDfiMenuArenaType, ZArenaNum > _dictionary =
        new ZBiDictionary< ZGDfiMenuArenaType, ZArenaNum >
        {
            new KeyValuePair<ZGDfiMenuArenaType, ZArenaNum>( ZGDfiMenuArenaType.Manor1, ZArenaNum.Manor1 ),
            new KeyValuePair<ZGDfiMenuArenaType, ZArenaNum>( ZGDfiMenuArenaType.Manor2, ZArenaNum.Manor2 ),
            new KeyValuePair<ZGDfiMenuArenaType, ZArenaNum>( ZGDfiMenuArenaType.Manor3, ZArenaNum.Manor3 )
        };

    #endregion

    #region method

    public static ZArenaNum ToArenaNum( this ZGDfiMenuArenaType arenaType ) {
        // Both methods read the same table, so a pair added to the initializer becomes available
        // in both directions at once.
        return _dictionary[ arenaType ];
    }

    public static ZGDfiMenuArenaType ToArenaType( this ZArenaNum arenaNum ) {
        return _dictionary[ arenaNum ];
    }


    #endregion
}
