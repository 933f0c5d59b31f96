using System.Collections.Generic;


/// <summary>
/// Called with every reward of one mission at once, keyed by reward type with amounts.
/// </summary>
internal interface SyviLiaIPanelDailyMissionRewardViewDelegate
{
 void HandleGetReward(string missionId, 
  Dictionary< SyviLiaMissionRewardType, int > rewards);
}
