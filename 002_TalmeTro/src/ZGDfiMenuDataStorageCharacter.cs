/*
 * Exposes characters as DataCharacter entries built on demand. Their values come from the
 * dataCharacters section, keyed by each type's enum id, and their lock state comes from the
 * current profile. Unlock writes to the profile and starts a synchronize job. IsCharacterLocked
 * reports Random and None as unlocked without asking the profile.
 */
using UnityEngine;
using ZGGp;
using JalriNor.Data;
using JalriNor.Global;
using JalriNor.Skeleton;
using FF;
using FF.Utility;

using NorroRel;
using TalmeTro;

internal class ZGDfiMenuDataStorageCharacter : MonoBehaviour {
    #region inspector

    public class DataCharacter {
        public ZGDfiMenuCharacterType characterType;
        /// <summary>
        /// A snapshot taken when the entry is built; it is not updated by a later Unlock.
        /// </summary>
        public bool isLocked;
        public ZSection data;

        #region constructor

        public DataCharacter( ZGDfiMenuCharacterType characterType, bool isLocked, ZSection data ) {
            this.characterType = characterType;
            this.isLocked = isLocked;
            this.data = data;
        }

        #endregion

        #region value

        public string name {
            get {
                string nameKey = this.GetValue< string >( ZDataKey.characterNameKey );
                // Yields an empty string when localization has no text for the key.
                string name = TalmeTro.ZLocUtility.HasString( nameKey ) ? TalmeTro.ZLocUtility.GetString( nameKey ) : string.Empty;
                return name;
            }
        }

        public string description {
            get {
                string descriptionKey = this.GetValue< string >( ZDataKey.characterDescriptionKey );
                // Yields an empty string when localization has no text for the key, just like
                // name.
                string description = TalmeTro.ZLocUtility.HasString( descriptionKey ) ? TalmeTro.ZLocUtility.GetString( descriptionKey ) : string.Empty;
                return description;
            }
        }

        public TValue GetValue< TValue >( string key ) {
            return data.GetValue< TValue >( key );
        }

        #endregion
    }

    #endregion

    #region indexer

    public DataCharacter this[ ZGDfiMenuCharacterType characterType ] {
        get {
            ZSection dataCharacter = ZDataUtility.GetData( ZDataKey.dataCharacters );
            bool isLocked = this.IsCharacterLocked( characterType );
            // Takes the subsection keyed by the character type's enum id.
            ZSection dataTarget = dataCharacter.GetValue< ZSection >( characterType.ToEnumId() );
            DataCharacter dataCharacterEntry = new DataCharacter( characterType, isLocked, dataTarget );
            return dataCharacterEntry;
        }
    }

    #endregion

    #region method

    /// <summary>
    /// Counts the keys in dataCharacters, not the values of the enum.
    /// </summary>
    public int count {
        get {
            ZSection dataCharacter = ZDataUtility.GetData( ZDataKey.dataCharacters );
            return dataCharacter.keysCount;
        }
    }

    public DataCharacter GetElementAtIndex( int index ) {
        // Casts the position directly to the enum, so index 2 gives the character whose underlying
        // value is 2. Iterating from 0 to count - 1 therefore expects enum values 0 to count - 1
        // to have data entries.
        ZGDfiMenuCharacterType characterType = (ZGDfiMenuCharacterType)index;
        DataCharacter dataCharacterEntry = this[ characterType ];
        return dataCharacterEntry;
    }

    /// <summary>
    /// Every call starts a new synchronize job, so unlocking several characters starts several
    /// jobs.
    /// </summary>
    public void Unlock( ZGDfiMenuCharacterType characterType ) {
        NorroRel.ZCharacterType gpCharacterType = characterType.ToGpCharacterType();
        ZScriptEgoist< ZGDfiProfileManager >.sharedInstance.curProfile.UnlockCharacter( gpCharacterType, true );

        var jobSync = new ZGDfiMenuJobSynchronize( true );
        jobSync.Begin();
    }
    
    public bool IsCharacterLocked( ZGDfiMenuCharacterType characterType ) {
        bool isLocked = false;

        // Random and None are not passed to ToGpCharacterType and always count as unlocked.
        if ( characterType == ZGDfiMenuCharacterType.Random ||
             characterType == ZGDfiMenuCharacterType.None )
        {
            isLocked = false;
        } else {
            NorroRel.ZCharacterType gpCharacterType = characterType.ToGpCharacterType();
            isLocked = !ZScriptEgoist< ZGDfiProfileManager >.sharedInstance.curProfile.GetIsCharacterUnlocked( gpCharacterType );
        }

        return isLocked;
    }

    #endregion
}
