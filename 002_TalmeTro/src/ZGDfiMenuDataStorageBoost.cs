/*
 * Builds boost entries on demand from the dataBoosts data. The boostMenuOrder array gives the
 * order and the count, and the boostDefinition section holds each boost's values. Nothing is
 * cached: every access rereads the data and creates a new DataBoost, whose boostIndex is the id's
 * position in the menu order.
 */
using UnityEngine;

using JalriNor.Data;
using ZGGp;
using JalriNor.Global;

using NorroRel;
using TalmeTro;

internal class ZGDfiMenuDataStorageBoost : MonoBehaviour {
    #region inspector

    public class DataBoost {
        public string boostId;
        public ZSection data;
        public int boostIndex;
        
        #region constructor

        public DataBoost( string boostId, ZSection data, int boostIndex ) {
            this.boostId = boostId;
            this.data = data;
            this.boostIndex = boostIndex;
        }

        #endregion

        #region value

        /// <summary>
        /// Reads a typed value from this boost's own section, for example its price under
        /// ZDataKey.boostPrice.
        /// </summary>
        public TValue GetValue< TValue >( string key ) {
            return data.GetValue< TValue >( key );
        }

        #endregion
    }

    #endregion

    #region indexer

    /// <summary>
    /// Accepts any id. The index comes from GetBoostIndex, so an id missing from the menu order
    /// still receives index 0.
    /// </summary>
    public DataBoost this[ string boostId ] {
        get {
            ZSection boostData = ZDataUtility.GetValue< ZSection >( ZDataKey.dataBoosts, ZDataKey.boostDefinition, boostId );
            int boostIndex = GetBoostIndex( boostId );
            DataBoost dataBoost = new DataBoost( boostId, boostData, boostIndex );
            return dataBoost;
        }
    }

    #endregion

    #region method

    public int count {
        get {
            var boostsData = ZDataUtility.GetData( ZDataKey.dataBoosts );
            int boostsCount = boostsData.GetArrayLength( ZDataKey.boostMenuOrder );
            return boostsCount;
        }
    }


    /// <summary>
    /// Maps a menu position to an id and then builds the entry through the indexer, which searches
    /// the order again to find the index.
    /// </summary>
    public DataBoost GetElementAtIndex( int index ) {
        var boostsData = ZDataUtility.GetData( ZDataKey.dataBoosts );

        string boostId = boostsData.GetArrayValue< string >( index, ZDataKey.boostMenuOrder );
        DataBoost boostData = this[ boostId ];
        return boostData;
    }

    /// <summary>
    /// Returns the first boost in menu order whose price is 0, or null when none is free. The count
    /// is re-read on every iteration.
    /// </summary>
    public DataBoost GetBoostFree() {
        DataBoost freeBoost = null;
        for ( int iDX = 0; iDX < count; iDX++ ) {
            DataBoost boostData = this.GetElementAtIndex( iDX );
            if ( boostData.GetValue< int >( ZDataKey.boostPrice ) == 0 ) {
                freeBoost = boostData;
                break;
            }
        }

        return freeBoost;
    }

    /// <summary>
    /// Runs a linear search over the menu order. With the order [a, b, c], "c" gives 2, but "x"
    /// gives 0, so an unknown id cannot be told apart from the first boost.
    /// </summary>
    private static int GetBoostIndex( string boostId ) {
        int boostIndex = 0;
        ZSection boostsData = ZDataUtility.GetData( ZDataKey.dataBoosts );
        int boostsCount = boostsData.GetArrayLength( ZDataKey.boostMenuOrder );
        for ( int iDX = 0; iDX < boostsCount; iDX++ ) {
            string curBoostId = boostsData.GetArrayValue< string >( iDX, ZDataKey.boostMenuOrder );
            if ( curBoostId == boostId ) {
                boostIndex = iDX;
                break;
            }
        }

        return boostIndex;
    }

    #endregion
}
