/*
 * Keeps a list of opponent entries, each an opponent type and a sprite name, with lookup by type
 * or by position. The list starts empty, and subclasses fill it by overriding DoAwake, which Awake
 * calls.
 */
using System.Collections.Generic;
using UnityEngine;
using JalriNor.Skeleton;

internal class ZGDfiMenuAbstractDataStorageOpponent : MonoBehaviour {
    #region inspector

    public class DataOpponent {
        public ZGDfiMenuOpponentType oppponentType;
        public string spriteName;

        #region constructor

        public DataOpponent( ZGDfiMenuOpponentType characterOpponent, string spriteName ) {
            oppponentType = characterOpponent;
            this.spriteName = spriteName;
        }

        #endregion
    }

    #endregion

    #region variable

    private readonly List< DataOpponent > _data = new List<DataOpponent>();

    #endregion

    #region indexer

    public DataOpponent this[ ZGDfiMenuOpponentType opponentType ] {
        get {
            // List.Find returns the first entry whose type matches, or null when none does. A
            // later duplicate of the same type is never returned.
            return _data.Find( item => item.oppponentType == opponentType );
        }
    }

    #endregion

    #region property

    public int Count {
        get {
            return _data.Count;
        }
    }

    /// <summary>
    /// Returns the live list rather than a copy, so changes made through it show up in the indexer,
    /// Count and GetElementAtIndex.
    /// </summary>
    public List< DataOpponent > data {
        get {
            return _data;
        }
    }

    #endregion

    #region method

    public void Awake() {
        this.DoAwake();
    }

    public DataOpponent GetElementAtIndex( int index ) {
        // Valid indexes are 0 to Count - 1; any other value makes the list throw
        // ArgumentOutOfRangeException.
        return _data[ index ];
    }

    #endregion

    #region method to be override

    /// <summary>
    /// Empty by default, so the base class alone holds no opponents.
    /// </summary>
    protected virtual void DoAwake() {}

    #endregion
}
