/*
 * A fixed table of three arenas; each entry holds a menu arena type, a name id and a sprite name.
 * Entries can be looked up by type or by position.
 */
using System.Collections.Generic;
using UnityEngine;

internal class ZGDfiMenuDataStorageArena : MonoBehaviour {
    #region inspector

    public class DataArena {
        public ZGDfiMenuArenaType arenaType;
        public string arenaNameId;
        public string spriteName;

        #region constructor

        public DataArena( ZGDfiMenuArenaType arenaType, string arenaNameId, string spriteName ) {
            this.arenaType = arenaType;
            this.arenaNameId = arenaNameId;
            this.spriteName = spriteName;
        }

        #endregion
    }

    #endregion

    #region variable

    /// <summary>
    /// The order of this initializer sets each entry's index: Manor1 is 0 and Manor3 is 2.
    /// </summary>
    private readonly List< DataArena > _data = new List<DataArena>
           {
               new DataArena( ZGDfiMenuArenaType.Manor1, "arena_manor_1_name", "spt_icon_arena1" ),
               new DataArena( ZGDfiMenuArenaType.Manor2, "arena_manor_2_name", "spt_icon_arena2" ),
               new DataArena( ZGDfiMenuArenaType.Manor3, "arena_manor_3_name", "spt_icon_arena3" )
           };

    #endregion

    #region indexer

    public DataArena this[ ZGDfiMenuArenaType arenaType ] {
        get {
            // Returns the first entry with a matching type, or null for a type not in the table.
            return _data.Find( item => item.arenaType == arenaType );
        }
    }

    #endregion

    #region method

    public int Count {
        get {
            return _data.Count;
        }
    }

    /// <summary>
    /// Valid indexes are 0 to 2. The list throws ArgumentOutOfRangeException for any other value.
    /// </summary>
    public DataArena GetElementAtIndex( int index ) {
        return _data[ index ];
    }

    #endregion
}
