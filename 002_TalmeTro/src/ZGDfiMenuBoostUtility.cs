/*
 * Computes the player level that unlocks a boost and checks it against the current profile's level
 * for a character.
 */
using System; 
using JalriNor.Skeleton;
using TalmeTro;

internal class ZGDfiMenuBoostUtility {
    #region Static methods

    public static Boolean IsBoostLocked(NorroRel.ZCharacterType characterType, ZGDfiMenuDataStorageBoost.DataBoost dataBoost) {
        // Locked means the profile's level for this character is below the required level.
        return (ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.GetLevel(characterType) < GetPlayerLevelForBoost(dataBoost));
    }

    public static Int32 GetPlayerLevelForBoost(ZGDfiMenuDataStorageBoost.DataBoost dataBoost) {
        // Each index step adds 10 levels: index 0 gives -5, clamped to 0; index 1 gives 5; index 3
        // gives 25.
        Int32 playerLevel = (dataBoost.boostIndex * 10) - 5;
        if (playerLevel < 0) {
            playerLevel = 0;
        }

        return playerLevel;
    }

    #endregion Static methods
}
