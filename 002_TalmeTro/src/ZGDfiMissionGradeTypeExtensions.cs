/*
 * Maps each of the three grade enum values to its integer index 0, 1 or 2 through a static lookup
 * table, and ToGradeIndex reads that mapping.
 */
using System.Collections.Generic;

using JalriNor.Collections;

internal static class ZGDfiMissionGradeTypeExtensions
{
    private static readonly ZBiDictionary<ZGDfiMissionGradeType, int> _dictionary = new ZBiDictionary<ZGDfiMissionGradeType, int>() {
        new KeyValuePair<ZGDfiMissionGradeType, int>(ZGDfiMissionGradeType.Grade0, 0),
        new KeyValuePair<ZGDfiMissionGradeType, int>(ZGDfiMissionGradeType.Grade1, 1),
        new KeyValuePair<ZGDfiMissionGradeType, int>(ZGDfiMissionGradeType.Grade2, 2)
    };

    public static int ToGradeIndex(this ZGDfiMissionGradeType gradeType)
    {
        return _dictionary[gradeType];
    }
}
