/*
 * Reads per-grade mission config and applies grade changes and rewards. A mission's grade-progress
 * section has children keyed by the grade number as a string. Each child holds the required
 * counter, a description key and optional reward amounts keyed by reward-type id. UpgradeMission
 * either advances a mission one grade or closes it at the last grade, and GiveMissionRewards
 * credits amounts to the current profile.
 */
using System.Collections.Generic;

public class ZGDfiMissionController
{
    public const int achGrade0 = 0;
    public const int achGrade1 = 1;
    public const int achGrade2 = 2;

    public ZGDfiMissionController()
    {
    }

    /// <summary>
    /// dataAch must be the same mission section the mission was built from, since the next grade
    /// and the closed description are read from it.
    /// </summary>
    public void UpgradeMission(ZGDfiMission ach, JalriNor.Data.ZSection dataAch)
    {
        if (ach.missionMode.curGrade < ach.missionMode.maxGrade)
        {
            // Example: maxGrade 2 and curGrade 1 give grade 2, read from the child keyed "2"; a
            // later call at grade 2 takes the closing branch.
            int nexCurGrade = ach.missionMode.curGrade + 1;
            JalriNor.Data.ZSection gradeData = GetGradeData(nexCurGrade, dataAch);
            int reqCounter = GetReqCounter(gradeData);
            string descriptionGradeKey = GetDescriptionGradeKey(gradeData);
            Dictionary<ZGDfiMissionRewardType, int> rewards = GetMissionRewards(gradeData);
            // The starting counter for the new grade is taken from the mode before SetData
            // replaces its grade data.
            int curCounter = ach.missionMode.GetNexGradeCurCounter();
            ach.missionMode.SetData(ach.missionMode.maxGrade, nexCurGrade, reqCounter, curCounter, descriptionGradeKey, rewards);
            // SetIsReady runs after SetData, so it sees the new grade's values.
            ach.SetIsReady();
        }
        else
        {
            string descriptionClosedKey = dataAch.GetValue<string>(TalmeTro.ZDataKey.missionDescriptionClosedKey);
            ach.missionMode.SetData(ach.missionMode.maxGrade, ach.missionMode.maxGrade, 0, 0, descriptionClosedKey, new Dictionary<ZGDfiMissionRewardType, int>());
            ach.Close();
        }
    }

    public int GetReqCounter(JalriNor.Data.ZSection curGradeData)
    {
        int reqCounter = curGradeData.GetValue<int>(TalmeTro.ZDataKey.missionReqCounter);
        return reqCounter;
    }

    public JalriNor.Data.ZSection GetGradeData(int curGrade, JalriNor.Data.ZSection dataMission)
    {
        JalriNor.Data.ZSection gradeProgress = dataMission.GetValue<JalriNor.Data.ZSection>(TalmeTro.ZDataKey.missionGradeProgress);
        string key = curGrade.ToString();
        JalriNor.Data.ZSection gradeData = gradeProgress.GetValue<JalriNor.Data.ZSection>(key);

        return gradeData;
    }

    public Dictionary<ZGDfiMissionRewardType, int> GetMissionRewards(JalriNor.Data.ZSection gradeData)
    {
        Dictionary<ZGDfiMissionRewardType, int> rewards = new Dictionary<ZGDfiMissionRewardType, int>();

        // Each reward-type value is tried, and only types whose id is a key in the grade section
        // are added, so a grade with no reward keys gives an empty dictionary.
        foreach (ZGDfiMissionRewardType missionAwardType in System.Enum.GetValues(typeof(ZGDfiMissionRewardType)))
        {
            string missionAwardTypeStr = FF.Utility.ZEnumUtility.ToEnumId(missionAwardType);
            if (gradeData.HasKey(missionAwardTypeStr))
            {
                int rewardValue = gradeData.GetValue<int>(missionAwardTypeStr);
                rewards.Add(missionAwardType, rewardValue);
            }
        }

        return rewards;
    }

    public string GetDescriptionGradeKey(JalriNor.Data.ZSection gradeData)
    {
        return gradeData.GetValue<string>(TalmeTro.ZDataKey.missionDescriptionKey);
    }

    /// <summary>
    /// Only Coin, Premium, Valor and Energy entries are credited to the shared profile manager's
    /// current profile; absent entries are skipped.
    /// </summary>
    public void GiveMissionRewards(ZGDfiMission mission, Dictionary<ZGDfiMissionRewardType, int> rewards)
    {
        if (rewards.ContainsKey(ZGDfiMissionRewardType.Coin))
        {
            int rewardValue = rewards[ZGDfiMissionRewardType.Coin];
            JalriNor.Skeleton.ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.AddCoins(rewardValue);
        }

        if (rewards.ContainsKey(ZGDfiMissionRewardType.Premium))
        {
            int rewardValue = rewards[ZGDfiMissionRewardType.Premium];
            JalriNor.Skeleton.ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.AddPremium(rewardValue);
        }

        if (rewards.ContainsKey(ZGDfiMissionRewardType.Valor))
        {
            int rewardValue = rewards[ZGDfiMissionRewardType.Valor];
            JalriNor.Skeleton.ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.AddValor(rewardValue);
        }

        if (rewards.ContainsKey(ZGDfiMissionRewardType.Energy))
        {
            int rewardValue = rewards[ZGDfiMissionRewardType.Energy];
            JalriNor.Skeleton.ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.AddEnergy(rewardValue);
        }
    }
}
