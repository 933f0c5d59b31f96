/// <summary>
/// Mission grades with fixed values 0, 1 and 2.
/// </summary>
public enum ZGDfiMissionGradeType
{
 Grade0 = 0,
 Grade1 = 1,
 Grade2 = 2
}
