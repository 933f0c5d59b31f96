/*
 * Static helpers for the menu: random picks through UnityEngine.Random, character lock queries and
 * unlocks on the current profile, XP boosts, process labels and store prices. The character
 * helpers walk every ZCharacterType value and query the profile for each one.
 */
using System;
using System.Collections.Generic;
using FF;
using UnityEngine;
using NorroRel;
using TalmeTro;
using JalriNor;
using JalriNor.Skeleton;

internal static class ZGDfiMenuUtility {
    #region method

    /// <summary>
    /// The second assignment decides the result, so this returns ZConst.googlePlayUrl.
    /// </summary>
    public static string GetAppUrl() {
        string url = ZConst.appStoreUrl;
        url = ZConst.googlePlayUrl;

        return url;
    }

    /// <summary>
    /// The int overload of Random.Range excludes the maximum, so for a positive count the result
    /// lies between 0 and count - 1.
    /// </summary>
    public static int GetRandomIndex( int count ) {
        int index = ( int )UnityEngine.Random.Range(0, count );

        return index;
    }

    /// <summary>
    /// The maximum is excluded: GetRandomValue(1, 4) yields 1, 2 or 3.
    /// </summary>
    public static int GetRandomValue( int min, int max ) {
        int value = ( int )UnityEngine.Random.Range( min, max );

        return value;
    }

    /// <summary>
    /// Shuffles by repeatedly moving a random remaining value into the result. With three values,
    /// the first pick is from 3, the next from 2 and the last from 1, so each listed value appears
    /// exactly once.
    /// </summary>
    public static List< TEnum > GetEnumListOrderedRandom< TEnum >() where TEnum : struct {
        List< TEnum > randomEnumList = new List< TEnum >();
        List< TEnum > remainingEnumList = new List< TEnum >();
        foreach ( TEnum enumValue in Enum.GetValues( typeof(TEnum) ) ) {
            remainingEnumList.Add( enumValue );
        }

        while ( remainingEnumList.Count > 0) {
            int index = GetRandomIndex( remainingEnumList.Count );
            TEnum enumValue = remainingEnumList[ index ];
            remainingEnumList.RemoveAt( index );

            randomEnumList.Add( enumValue );
        }

        return randomEnumList;
    }

    /// <summary>
    /// Stops at the first locked character it finds.
    /// </summary>
    public static bool IsLockedCharacterExist() {
        bool isLockedCharacterExist = false;
        
        foreach ( ZCharacterType enumValue in ZEnum.GetValues( typeof(NorroRel.ZCharacterType) ) ) {
            bool isUnlocked = ZScriptEgoist< ZGDfiProfileManager >.sharedInstance.curProfile.GetIsCharacterUnlocked( enumValue );
            if ( !isUnlocked ) {
                isLockedCharacterExist = true;
                break;
            }
        }

        return isLockedCharacterExist;
    }

    public static List< NorroRel.ZCharacterType > GetLockedCharacters() {
        List< NorroRel.ZCharacterType > lockedCharacters = new List< NorroRel.ZCharacterType >();

        foreach ( ZCharacterType enumValue in ZEnum.GetValues( typeof(NorroRel.ZCharacterType) ) ) {
            bool isUnlocked = ZScriptEgoist< ZGDfiProfileManager >.sharedInstance.curProfile.GetIsCharacterUnlocked( enumValue );
            if (!isUnlocked) {
                lockedCharacters.Add( enumValue );
            }
        }

        return lockedCharacters;
    }

    /// <summary>
    /// Returns None when nothing is locked. Otherwise the list is non-empty, so the random index is
    /// valid.
    /// </summary>
    public static ZGDfiMenuCharacterType GetRandomLockedCharacter() {
        var randomCharacter = ZGDfiMenuCharacterType.None;
        if ( IsLockedCharacterExist() ) {
            var lockedCharacters = GetLockedCharacters();
            int index = GetRandomIndex( lockedCharacters.Count );
            var gpCharacterType = lockedCharacters[ index ];
            randomCharacter = gpCharacterType.ToMenuCharacterType();
        }

        return randomCharacter;
    }

    /// <summary>
    /// Drops the given character from the candidates first. With [A, B] locked, excluding A yields
    /// B; with only A locked, it yields None.
    /// </summary>
    public static ZGDfiMenuCharacterType GetRandomLockedCharacterExclude( ZGDfiMenuCharacterType characterType ) {
        var randomCharacter = ZGDfiMenuCharacterType.None;
        if ( IsLockedCharacterExist() ) {
            var lockedCharacters = GetLockedCharacters();
            if (characterType != ZGDfiMenuCharacterType.None &&
                characterType != ZGDfiMenuCharacterType.Random )
            {
                var gpCharacterType = characterType.ToGpCharacterType();

                int index = lockedCharacters.FindIndex(item => item == gpCharacterType);
                if (index != -1)
                {
                    lockedCharacters.Remove( gpCharacterType );
                }
            }
            if ( lockedCharacters.Count > 0 ) {
                int index = GetRandomIndex( lockedCharacters.Count );
                var gpCharacterType = lockedCharacters[index];
                randomCharacter = gpCharacterType.ToMenuCharacterType();
            }
        }

        return randomCharacter;
    }

    /// <summary>
    /// Unlocks one random locked character but does not save the profile, unlike
    /// UnlockAllCharacters.
    /// </summary>
    public static void UnlockRandomCharacter() {
        if ( IsLockedCharacterExist() ) {
            var lockedCharacters = GetLockedCharacters();
            int index = GetRandomIndex( lockedCharacters.Count );
            var gpCharacterType = lockedCharacters[ index ];

            ZScriptEgoist< ZGDfiProfileManager >.sharedInstance.curProfile.UnlockCharacter( gpCharacterType, true );
        }
    }

    /// <summary>
    /// Does nothing while a boost is running, so an active boost is not extended or restarted.
    /// </summary>
    public static void EnableDoubleXp( int doubleXpTime ) {
        var isBoostingXp = ZScriptEgoist< ZGDfiProfileManager >.sharedInstance.curProfile.isBoostingXp;
        if ( !isBoostingXp ) {
            ZScriptEgoist< ZGDfiProfileManager >.sharedInstance.curProfile.EnableBoostingXp( doubleXpTime );
        }
    }

    /// <summary>
    /// Returns the highest level among unlocked characters, or 0 when none is unlocked.
    /// </summary>
    public static int GetMaxCharacterLevel() {
        int maxCharacterLevel = 0;
        foreach ( ZCharacterType enumValue in Enum.GetValues( typeof(NorroRel.ZCharacterType) ) ) {
            bool isUnlocked = ZScriptEgoist< ZGDfiProfileManager >.sharedInstance.curProfile.GetIsCharacterUnlocked( enumValue );
            if ( isUnlocked ) {
                int charLevel = ZScriptEgoist< ZGDfiProfileManager >.sharedInstance.curProfile.GetLevel( enumValue );
                maxCharacterLevel = Math.Max( maxCharacterLevel, charLevel );
            }
        }

        return maxCharacterLevel;
    }

    /// <summary>
    /// Converts days to seconds: 2 gives 172800. Past 24855 days the product exceeds int.MaxValue
    /// and wraps in an unchecked context.
    /// </summary>
    public static int GetTotalSeconds( int day ) {
        return day * 24 * 60 * 60;
    }

    /// <summary>
    /// When the process exists, an active label first ends its observation and then starts again
    /// only if shouldObserve is set, so false simply stops it. If the process is missing, the label
    /// is left as it is.
    /// </summary>
    public static void UpdateProcessControl(
        ZGDfiLabelProfileProcess labelProfileProcess,
        string processName,
        bool shouldObserve)
    {
        TalmeTro.ZProfileProcess profileProcess = ZScriptEgoist< ZGDfiProfileManager >.sharedInstance.curProfile.TryGetProcess( processName );
        if ( profileProcess != null) {
            if (labelProfileProcess.isActive) {
                labelProfileProcess.EndObserve( profileProcess );
            }

            if (shouldObserve && !labelProfileProcess.isActive ) {
                labelProfileProcess.StartObserve( profileProcess );
            }
        }
    }

    /// <summary>
    /// Looks up the purchase's product id and asks the purchase manager for that product's
    /// formatted price.
    /// </summary>
    public static string GetPriceLocalCurrency(
        ZGDfiMenuDataStoragePurchase dataStoragePurchase, string purchaseName)
    {
        ZGDfiMenuDataStoragePurchase.DataPurchase dataPurchase = dataStoragePurchase[ purchaseName ];
        var productId = dataPurchase.productId;
        string price = ZScriptEgoist< ZGDfiPurchaseManager >.sharedInstance.GetFormattedProductPrice( productId );
        return price;
    }

    /// <summary>
    /// Saves the profile once after all unlocks rather than after each one.
    /// </summary>
    public static void UnlockAllCharacters() {
        foreach ( NorroRel.ZCharacterType enumValue in ZEnum.GetValues( typeof(NorroRel.ZCharacterType) ) ) {
            bool isUnlocked = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.GetIsCharacterUnlocked( enumValue );
            if ( !isUnlocked ) {
                ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.UnlockCharacter( enumValue, true );
            }
        }

        ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();
    }

    #endregion
}
