/*
 * Copies the current profile's mission data into its BigDB mission object and saves it. CoDoBegin
 * turns every subsection under "aches", plus five named counter and daily sections when present,
 * into field-name and serialized-value pairs. It then uses the profile's cached mission object or,
 * if there is none, loads one with ZJobMissionGetDbObject, and sets every pair on it before
 * saving. The answer is a ZAnsSimple that says whether an object was found to write to.
 */
using PlayerIOClient;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using JalriNor;
using JalriNor.Data;
using JalriNor.Global;
using JalriNor.Skeleton;

namespace TalmeTro
{
    internal class ZJobMissionSaveDbObject : JalriNor.ZJob<ZAnsSimple>
    {
        readonly ZSection _missionSection;

        public ZJobMissionSaveDbObject()
        {
            // The mission section is captured at construction, so a later profile switch does not
            // change what this job saves.
            _missionSection = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.missionSection;
        }

        protected override void DoBegin()
        {
            ZScriptEgoist<ZScheduleManager>.sharedInstance.StartCoroutine(CoDoBegin());
        }

        private IEnumerator CoDoBegin()
        {
            bool isSuccess = false;

            // collect data
            List<ZGDfiProfileDbData> missionDataList = new List<ZGDfiProfileDbData>();

            ZSection achesSection = _missionSection.GetValue<ZSection>("aches");
            foreach (string kIt in achesSection.allKeys)
            {
                ZSection profileAchData = achesSection.GetValue<ZSection>(kIt);
                ZGDfiProfileDbData data = new ZGDfiProfileDbData(kIt, profileAchData.Serialize());
                missionDataList.Add(data);
            }

            TryAddCustomData(missionDataList, "counter_boosts_used");
            TryAddCustomData(missionDataList, "counter_attacks_used");
            TryAddCustomData(missionDataList, "counter_arenas_played");
            TryAddCustomData(missionDataList, "counter_arenas_won");
            TryAddCustomData(missionDataList, "daily_missions");


            // save to database
            DatabaseObject profileMissionDbObject = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.profileMissionDbObject;
            if (profileMissionDbObject == null)
            {
                ZJobMissionGetDbObject jobAchGetDbObject = new ZJobMissionGetDbObject(ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.playerId);
                yield return BeginAndWaitJob(jobAchGetDbObject);
                if (jobAchGetDbObject.isSuccessful == true)
                {
                    profileMissionDbObject = jobAchGetDbObject.ans.profileAchDbObject;
                }
            }

            // If the lookup failed the object is still null here, nothing is written and the
            // answer is false.
            if (profileMissionDbObject != null)
            {
                foreach (ZGDfiProfileDbData aIt in missionDataList)
                {
                    profileMissionDbObject.Set(aIt.fieldName, aIt.value);
                }
                // Save is called without callbacks, so isSuccess is set before any reply from the
                // server and does not report the outcome of the write.
                profileMissionDbObject.Save();
                isSuccess = true;
            }

            Fetch(new ZAnsSimple(isSuccess));
        }

        void TryAddCustomData(List<ZGDfiProfileDbData> profileMissionDataList, string profileKey)
        {
            // A key missing from the section is skipped silently, so profiles without one of these
            // counters still save.
            if (_missionSection.allKeys.Contains(profileKey))
            {
                ZSection profileAchData = _missionSection.GetValue<ZSection>(profileKey);
                ZGDfiProfileDbData data = new ZGDfiProfileDbData(profileKey, profileAchData.Serialize());
                profileMissionDataList.Add(data);
            }
        }

    }
}
