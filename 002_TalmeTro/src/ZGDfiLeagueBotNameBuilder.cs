/*
 * Draws bot names from the league bot name list in game data, and draws a random character type
 * apart from any types the caller excludes.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using JalriNor;
using JalriNor.Data;
using JalriNor.DotNet;
using JalriNor.Global;

public static class ZGDfiLeagueBotNameBuilder
{
    public static string GetName(List<ZGDfiLeagueBot> bots)
    {
        var dataLeagueBotNames = ZDataUtility.GetData(TalmeTro.ZDataKey.dataLeagueBotNames);
        var arrayLength = dataLeagueBotNames.GetArrayLength(TalmeTro.ZDataKey.dataLeagueBotName);

        var name = string.Empty;
        bool succeed = false;
        // Redraws until the name is not already used by a bot in the list, so the names GetBots
        // assigns are distinct. It relies on the name list being longer than the number of bots
        // already built.
        while (!succeed)
        {
            var randomIndex = ZGDfiMenuUtility.GetRandomIndex(arrayLength);
            var nameRandom = dataLeagueBotNames.GetArrayValue<string>(randomIndex, TalmeTro.ZDataKey.dataLeagueBotName);
            if (bots.FindIndex(item => item.name == nameRandom) == -1)
            {
                name = nameRandom;
                succeed = true;
            }
        }

        return name;
    }

    /// <summary>
    /// Unlike GetName, this does no duplicate check.
    /// </summary>
    public static string GetNameRandom()
    {
        var dataLeagueBotNames = ZDataUtility.GetData(TalmeTro.ZDataKey.dataLeagueBotNames);
        var arrayLength = dataLeagueBotNames.GetArrayLength(TalmeTro.ZDataKey.dataLeagueBotName);
        var randomIndex = ZGDfiMenuUtility.GetRandomIndex(arrayLength);
        var name = dataLeagueBotNames.GetArrayValue<string>(randomIndex, TalmeTro.ZDataKey.dataLeagueBotName);

        return name;
    }

    public static NorroRel.ZCharacterType GetRandomCharacterType(params NorroRel.ZCharacterType[] exceptTypes)
    {
        var values = ZEnum.GetValues(typeof(NorroRel.ZCharacterType));
        // The inner query yields true only when xIt equals one of exceptTypes, and FirstOrDefault
        // turns no match into false, so a value is kept only when it is not excluded. Example:
        // excluding Wolf leaves every other character type.
        var valuesFiltered = from xIt in values
                             where !(from zCharacterType in exceptTypes
                                     let result = zCharacterType == (NorroRel.ZCharacterType)xIt
                                     where result == true
                                     select result).FirstOrDefault()
                             select xIt;

        var characterType = (NorroRel.ZCharacterType)valuesFiltered.GetRandom();

        return characterType;
    }
}
