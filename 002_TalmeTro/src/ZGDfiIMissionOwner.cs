/// <summary>
/// Lets a mission hand back its data for saving and report a completed grade.
/// </summary>
public interface ZGDfiIMissionOwner
{
 void SaveMissionData(ZGDfiMission mission);
 void HandleMissionGradeComplete(string missionId, int curGrade);
}
