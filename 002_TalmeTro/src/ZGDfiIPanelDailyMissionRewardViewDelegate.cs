/*
 * Receives a daily mission reward claim: the mission id and the amount for each reward type.
 */
using System.Collections.Generic;


internal interface ZGDfiIPanelDailyMissionRewardViewDelegate
{
 void HandleGetReward(string missionId, 
  Dictionary< ZGDfiMissionRewardType, int > rewards);
}
