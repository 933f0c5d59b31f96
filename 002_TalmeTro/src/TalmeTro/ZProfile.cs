/*
 * Holds one player's saved profile as three ZSection trees, a core section, a mission section and
 * a league section, and reads and changes every value through typed properties and methods that
 * write back into those trees. The mission and league trees come from the profile manager's stored
 * copy if one exists, otherwise from a template filled from the PlayerIO database objects. Timed
 * features (boosting, trial game, daily mission, energy accumulation, league, promotion) store an
 * absolute end time and a duration in the core section and run as ZProfileProcess objects kept in
 * a dictionary by process id. Begin re-creates those processes from the stored values and End
 * cancels them. Most mutating methods then call the profile manager's Save, and many also raise an
 * event on the shared event dispatcher.
 */
using FF.System;
using FF.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using NorroRel;
using TalmeTro;
using JalriNor;
using JalriNor.Data;
using JalriNor.Global;
using JalriNor.Skeleton;

namespace TalmeTro
{
    /// <summary>
    /// Profile model that owns the section trees and timed processes; several members go through
    /// the profile manager's curProfile rather than this, so they assume this instance is the
    /// manager's current profile.
    /// </summary>
    class ZProfile
    {
        /// <summary>
        /// Root tree for currencies, characters, league state, promotions, bundle statistics and
        /// the stored end_time/duration of each timed process.
        /// </summary>
        ZSection _coreSection;
        /// <summary>
        /// Tree for achievements under "aches", daily mission data and the arena counter sections.
        /// </summary>
        ZSection _missionSection;
        /// <summary>
        /// League tree, loaded or seeded in the constructor; nothing else in this class reads or
        /// writes it after that.
        /// </summary>
        ZSection _leagueSection;
        /// <summary>
        /// Database copy used only to seed a new mission tree; End and DestroyProfileDbObject set
        /// it to null.
        /// </summary>
        PlayerIOClient.DatabaseObject _profileMissionDbObject;
        /// <summary>
        /// Database copy used only to seed a new league tree; DestroyProfileDbObject clears and
        /// drops it.
        /// </summary>
        PlayerIOClient.DatabaseObject _profileLeagueDbObject;
        /// <summary>
        /// True between Begin and End; only read back through isBegun.
        /// </summary>
        bool _isBegun;
        /// <summary>
        /// Live processes keyed by processId; entries are added by ScheduleProcess and removed by
        /// the end and cancel handlers.
        /// </summary>
        Dictionary<string, ZProfileProcess> _dictProcesses = new Dictionary<string, ZProfileProcess>();

        //======================================================================
        public ZProfile(ZSection coreSection, PlayerIOClient.DatabaseObject profileMissionDbObject, PlayerIOClient.DatabaseObject profileLeagueDbObject)
        {
            // The database objects must be stored before the two Get calls below, because those
            // calls read the fields to seed a new tree.
            _coreSection = coreSection;
            _profileMissionDbObject = profileMissionDbObject;
            _profileLeagueDbObject = profileLeagueDbObject;
            
            // Each section comes from a stored profile if the manager has one, else from a
            // template plus the database object.
            _missionSection = GetMissionSection();
            _leagueSection = GetLeagueSection();

            // One token is generated and the same value is given to all three sections.
            int protectionToken = GenerateProtectionToken();
            _coreSection.protectionToken = protectionToken;
            _missionSection.protectionToken = protectionToken;
            _leagueSection.protectionToken = protectionToken;
        }

        //======================================================================
        ZSection GetMissionSection()
        {
            // A stored mission profile wins; the database object is consulted only when none
            // exists.
            ZSection missionSection = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.
                TryReadExistingProfileMission();
            // No stored mission profile, so build one from the template and copy in the database
            // object's properties.
            if (missionSection == null)
            {
                missionSection = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.
                    LoadTemplateFile("default_profile_mission");
                // Template section that receives every database property except the five names
                // listed below.
                ZSection coreAchesOrigSection = missionSection.GetOrSetupSection("aches");
                if (_profileMissionDbObject != null)
                {
                    // Property names that belong at the top of the mission tree instead of inside
                    // "aches"; every other name is treated as an achievement id.
                    List<string> missionDbObjectExceptionPropNames = new List<string>();
                    missionDbObjectExceptionPropNames.Add("counter_boosts_used");
                    missionDbObjectExceptionPropNames.Add("counter_attacks_used");
                    missionDbObjectExceptionPropNames.Add("counter_arenas_played");
                    missionDbObjectExceptionPropNames.Add("counter_arenas_won");
                    missionDbObjectExceptionPropNames.Add("daily_missions");
                    // Each property holds a JSON string that is parsed into a section and attached
                    // under the property's own name.
                    foreach (string propName in _profileMissionDbObject.Properties)
                    {
                        string propValue = _profileMissionDbObject.GetString(propName);
                        // Not in the list: the property becomes a child of "aches", e.g. an
                        // achievement id "a1" ends up at aches/a1.
                        if (!missionDbObjectExceptionPropNames.Contains(propName))
                        {
                            ZSection propSection = ZSection.TryCreateFromJson(propValue);
                            coreAchesOrigSection.SetupValue(propSection, propName);
                        }
                        else
                        {
                            // Listed names such as "daily_missions" go directly under the mission
                            // root, where GetOrSetupDailyMissionSection and the arena counter
                            // methods look for them.
                            ZSection propSection = ZSection.TryCreateFromJson(propValue);
                            missionSection.SetupValue(propSection, propName);
                        }
                    }
                }
            }

            return missionSection;
        }

        //======================================================================
        ZSection GetLeagueSection()
        {
            // Same pattern as the mission tree, with no exception list: every database property
            // becomes a direct child of the league root.
            ZSection leagueSection = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.
                TryReadExistingProfileLeague();
            if (leagueSection == null)
            {
                // A null database object leaves the template as loaded.
                leagueSection = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.
                    LoadTemplateFile("default_profile_league");
                if (_profileLeagueDbObject != null)
                {
                    foreach (string propName in _profileLeagueDbObject.Properties)
                    {
                        string propValue = _profileLeagueDbObject.GetString(propName);
                        ZSection propSection = ZSection.TryCreateFromJson(propValue);
                        leagueSection.SetupValue(propSection, propName);
                    }
                }
            }

            return leagueSection;
        }

        //======================================================================
        public ZSection coreSection { get { return _coreSection; } }
        /// <summary>
        /// Exposes the live trees, not copies; changes made through them go to the same data this
        /// class saves.
        /// </summary>
        public ZSection missionSection { get { return _missionSection; } }
        public ZSection leagueSection { get { return _leagueSection; } }
        public PlayerIOClient.DatabaseObject profileMissionDbObject { get { return _profileMissionDbObject; } }
        public PlayerIOClient.DatabaseObject profileLeagueDbObject { get { return _profileLeagueDbObject; } }

        /// <summary>
        /// Set by Begin and cleared by End.
        /// </summary>
        public bool isBegun { get { return _isBegun; } }

        /// <summary>
        /// These four use GetValue with no default, so they rely on the key being in the core
        /// section, as a template would provide.
        /// </summary>
        public int coinCount { get { return _coreSection.GetValue<int>("coin_count"); } }
        public int premiumCount { get { return _coreSection.GetValue<int>("premium_count"); } }
        public int energyCount { get { return _coreSection.GetValue<int>("energy_count"); } }
        public int valorCount { get { return _coreSection.GetValue<int>("valor_count"); } }
        /// <summary>
        /// Nested path bosting_xp/is_enabled; false when absent, which is the case before
        /// EnableBoostingXp runs.
        /// </summary>
        public bool isBoostingXp { get { return _coreSection.TryGetValue<bool>(false, "bosting_xp", "is_enabled"); } }
        /// <summary>
        /// Daily win counter; 0 when the key is missing.
        /// </summary>
        public int winCountDuringDay
        {
            get { return _coreSection.TryGetValue<int>(0, "win_count_during_day"); }
            set
            {
                // The event fires every time the value is set to exactly 1, not when it passes 1;
                // setting 1 twice fires it twice.
                _coreSection.SetupValue(value, "win_count_during_day");
                if (value == 1)
                {
                    ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventDayFirstWin();
                }
            }
        }
        public int rating
        {
            get { return _coreSection.GetValue<int>("rating"); }
            // Negative values are stored as 0, e.g. setting -5 stores 0, while 3 stores 3.
            set { _coreSection.SetupValue(Math.Max(0, value), "rating"); }
        }
        public string name
        {
            get { return _coreSection.GetValue<string>("name"); }
            set { _coreSection.SetupValue(value, "name"); }
        }
        /// <summary>
        /// Private setter: only EnableOuyaTrialGameProcess sets it to true in this class.
        /// </summary>
        public bool isOuyaTrialGameActivated
        {
            get { return _coreSection.TryGetValue<bool>(false, "ouya_trial_game_activated"); }
            private set { _coreSection.SetupValue(value, "ouya_trial_game_activated"); }
        }
        public bool isOuyaFullGameUnlocked
        {
            get { return _coreSection.TryGetValue<bool>(false, "ouya_full_game_unlocked"); }
            set { _coreSection.SetupValue(value, "ouya_full_game_unlocked"); }
        }
        public int ouyaTrialTimeGameLeftSeconds
        {
            // A missing key reads as 1800 seconds, so a new profile starts with that trial time.
            get { return _coreSection.TryGetValue<int>(1800, "ouya_trial_game_time_left"); }
            set { _coreSection.SetupValue(value, "ouya_trial_game_time_left"); }
        }
        /// <summary>
        /// True only at exactly 0, which OnOuyaFreeGameProcessEnd writes when the timer runs out.
        /// </summary>
        public bool isOuyaFreeGameTimeExpired
        {
            get { return ouyaTrialTimeGameLeftSeconds == 0; }
        }
        /// <summary>
        /// Property name and stored key differ: the value lives under
        /// "challenge_local_frag_count_max".
        /// </summary>
        public int challengeLocalFragCount
        {
            get { return _coreSection.TryGetValue<int>(0, "challenge_local_frag_count_max"); }
            set { _coreSection.SetupValue(value, "challenge_local_frag_count_max"); }
        }
        //----------------------------------------------------------------------
        public string dailyMissionActiveId
        {
            // Reading goes through GetOrSetupDailyMissionSection, so even a read creates an empty
            // "daily_missions" section when none exists.
            get
            {
                // Returns string.Empty when no mission id has been stored.
                string value = string.Empty;
                ZSection dailyMissionSection = GetOrSetupDailyMissionSection();
                if (dailyMissionSection.HasValue<string>("mission_active_id"))
                {
                    value = dailyMissionSection.GetValue<string>("mission_active_id");
                }

                return value;
            }
            private set
            {
                // Private: SetProfileNewMissionData is the only caller here.
                ZSection dailyMissionSection = GetOrSetupDailyMissionSection();
                dailyMissionSection.SetupValue(value, "mission_active_id");
            }
        }
        //----------------------------------------------------------------------
        public List<string> dailyMissionHistory
        {
            // Builds a new list on each read, so changing the returned list does not change the
            // profile; UpdateMissionHistory writes changes back.
            get
            {
                List<string> value = new List<string>();

                ZSection dailyMissionSection = GetOrSetupDailyMissionSection();
                if (dailyMissionSection.HasArray("history"))
                {
                    // Copies the "history" array element by element in stored order, oldest first.
                    int itemCountMax = dailyMissionSection.GetArrayLength("history");
                    for (int itemIndex = 0; itemIndex < itemCountMax; ++itemIndex)
                    {
                        string itemValue = dailyMissionSection.GetArrayValue<string>(itemIndex, "history");
                        value.Add(itemValue);
                    }
                }

                return value;
            }
        }
        //----------------------------------------------------------------------
        public ZGDfiLeagueNum leagueActiveNum
        {
            get
            {
                // Bronze is returned when no league has been stored; the value is saved as an enum
                // id string and turned back into the enum on read.
                ZGDfiLeagueNum value = ZGDfiLeagueNum.Bronze;
                ZSection leagueActiveSection = GetOrSetupLeagueActiveSection();
                // Reading creates the core "league" section if it is missing, as with the other
                // league getters.
                if (leagueActiveSection.HasValue<string>("league_num"))
                {
                    string enumId = leagueActiveSection.GetValue<string>("league_num");
                    value = (ZGDfiLeagueNum)ZEnumUtility.FromEnumId(typeof(ZGDfiLeagueNum), enumId);
                }

                return value;
            }
            private set
            {
                ZSection leagueActiveSection = GetOrSetupLeagueActiveSection();
                leagueActiveSection.SetupValue(ZEnumUtility.ToEnumId(value), "league_num");
            }
        }
        //----------------------------------------------------------------------
        public DateTime leagueStartTime
        {
            get
            {
                // DateTime.MinValue means no league start time was stored.
                DateTime value = DateTime.MinValue;
                ZSection leagueActiveSection = GetOrSetupLeagueActiveSection();
                if (leagueActiveSection.HasValue<string>("start_time"))
                {
                    string strDateTime = leagueActiveSection.GetValue<string>("start_time");
                    // Stored by the setter with DateTime.ToString and read back with
                    // DateTime.Parse, so both sides use the current culture's format.
                    value = DateTime.Parse(strDateTime);
                }

                return value;
            }
            private set
            {
                ZSection leagueActiveSection = GetOrSetupLeagueActiveSection();
                string strDateTime = value.ToString();
                leagueActiveSection.SetupValue(strDateTime, "start_time");
            }
        }
        //----------------------------------------------------------------------
        public ZGDfiLeagueStateNum leagueStateNum
        {
            get
            {
                // Idle when no state is stored; SetProfileNewLeagueData, CompleteLeague and
                // CloseLeague move it through Active, Complete and Closed.
                ZGDfiLeagueStateNum value = ZGDfiLeagueStateNum.Idle;
                ZSection leagueActiveSection = GetOrSetupLeagueActiveSection();
                if (leagueActiveSection.HasValue<string>("league_state"))
                {
                    string enumId = leagueActiveSection.GetValue<string>("league_state");
                    value = (ZGDfiLeagueStateNum)ZEnumUtility.FromEnumId(typeof(ZGDfiLeagueStateNum), enumId);
                }

                return value;
            }
            set
            {
                ZSection leagueActiveSection = GetOrSetupLeagueActiveSection();
                string enumId = ZEnumUtility.ToEnumId(value);
                leagueActiveSection.SetupValue(enumId, "league_state");
            }
        }
        //----------------------------------------------------------------------
        public ZGDfiPromotionNum prevPromotionNum
        {
            get
            {
                // None when absent; DisableProfilePromotion copies curPromotionNum here before
                // clearing it.
                ZGDfiPromotionNum value = ZGDfiPromotionNum.None;
                ZSection promotionsSection = GetOrSetupPromotionsSection();
                if (promotionsSection.HasValue<string>("prev_promotion_num"))
                {
                    string enumId = promotionsSection.GetValue<string>("prev_promotion_num");
                    value = (ZGDfiPromotionNum)ZEnumUtility.FromEnumId(typeof(ZGDfiPromotionNum), enumId);
                }

                return value;
            }
            private set
            {
                ZSection promotionsSection = GetOrSetupPromotionsSection();
                promotionsSection.SetupValue(ZEnumUtility.ToEnumId(value), "prev_promotion_num");
            }
        }
        //----------------------------------------------------------------------
        public ZGDfiPromotionNum curPromotionNum
        {
            get
            {
                // The current promotion; EnableProfilePromotion sets it and
                // DisableProfilePromotion resets it to None.
                ZGDfiPromotionNum value = ZGDfiPromotionNum.None;
                ZSection promotionsSection = GetOrSetupPromotionsSection();
                if (promotionsSection.HasValue<string>("cur_promotion_num"))
                {
                    string enumId = promotionsSection.GetValue<string>("cur_promotion_num");
                    value = (ZGDfiPromotionNum)ZEnumUtility.FromEnumId(typeof(ZGDfiPromotionNum), enumId);
                }

                return value;
            }
            private set
            {
                ZSection promotionsSection = GetOrSetupPromotionsSection();
                promotionsSection.SetupValue(ZEnumUtility.ToEnumId(value), "cur_promotion_num");
            }
        }
        //----------------------------------------------------------------------
        public DateTime promotionStartTime
        {
            get
            {
                // Shares the "start_time" key name with the league, but inside the separate
                // "promotions" section, so the two do not collide.
                DateTime value = DateTime.MinValue;
                ZSection promotionsSection = GetOrSetupPromotionsSection();
                if (promotionsSection.HasValue<string>("start_time"))
                {
                    string strDateTime = promotionsSection.GetValue<string>("start_time");
                    value = DateTime.Parse(strDateTime);
                }

                return value;
            }
            set
            {
                ZSection promotionsSection = GetOrSetupPromotionsSection();
                string strDateTime = value.ToString();
                promotionsSection.SetupValue(strDateTime, "start_time");
            }
        }
        //----------------------------------------------------------------------
        public bool promotionIsCompleteAheadTime
        {
            get
            {
                // False unless set; EnableProfilePromotion resets it to false for each new
                // promotion.
                bool value = false;
                ZSection promotionsSection = GetOrSetupPromotionsSection();
                if (promotionsSection.HasValue<bool>("is_complete_ahead_time"))
                {
                    value = promotionsSection.GetValue<bool>("is_complete_ahead_time");
                }

                return value;
            }
            set
            {
                ZSection promotionsSection = GetOrSetupPromotionsSection();
                promotionsSection.SetupValue(value, "is_complete_ahead_time");
            }
        }
        //----------------------------------------------------------------------
        public Dictionary<string, DateTime> bundlesRejected
        {
            get
            {
                // Fresh dictionary per read, mapping each bundle enum id to the time
                // UpdateBundlesRejected last stored for it.
                Dictionary<string, DateTime> _bundlesRejected = new Dictionary<string, DateTime>();

                ZSection bundleStatisticSection = GetOrSetupBundleStatisticSection();
                // Without a "bundle_rejected" child the result is empty.
                if (bundleStatisticSection.HasKey("bundle_rejected"))
                {
                    ZSection bundlesRejectedSection = bundleStatisticSection.GetValue<ZSection>("bundle_rejected");
                    IEnumerable<string> rejectedBundlesKeys = bundlesRejectedSection.allKeys;
                    foreach (string bundleKey in rejectedBundlesKeys)
                    {
                        // Each value is the nowUtc.ToString() text written by
                        // UpdateBundlesRejected, parsed back here.
                        string rejectedTimeDate = bundlesRejectedSection.GetValue<string>(bundleKey);
                        DateTime value = DateTime.Parse(rejectedTimeDate);
                        _bundlesRejected.Add(bundleKey, value);
                    }
                }

                return _bundlesRejected;
            }
        }

        //----------------------------------------------------------------------
        public List<string> bundlesChainsAccepted
        {
            get
            {
                // Fresh list per read of the chain types recorded by UpdateBundleChainsAccepted,
                // in the order they were added.
                List<string> _bundlesChainsAccepted = new List<string>();

                ZSection bundleStatisticSection = GetOrSetupBundleStatisticSection();
                if (bundleStatisticSection.HasArray("bundle_chain_accepted"))
                {
                    int bundlesChainsAcceptedCount = bundleStatisticSection.GetArrayLength("bundle_chain_accepted");
                    for (int bundleAcceptedInd = 0; bundleAcceptedInd < bundlesChainsAcceptedCount; ++bundleAcceptedInd)
                    {
                        string bundleChainType = bundleStatisticSection.GetArrayValue<string>(bundleAcceptedInd, "bundle_chain_accepted");
                        _bundlesChainsAccepted.Add(bundleChainType);
                    }
                }

                return _bundlesChainsAccepted;
            }
        }

        /// <summary>
        /// Flags and counters below read with a default of false or 0 when the key is absent.
        /// </summary>
        public bool isDoubleCoin
        {
            get { return _coreSection.TryGetValue<bool>(false, "is_double_coin"); }
            set { _coreSection.SetupValue(value, "is_double_coin"); }
        }

        public bool isFullGamePrivilege
        {
            get { return _coreSection.TryGetValue<bool>(false, "is_full_game_privilege"); }
            set { _coreSection.SetupValue(value, "is_full_game_privilege"); }
        }

        /// <summary>
        /// Raised by IncCounterMatchFinishedOnline, which saves after each increment.
        /// </summary>
        public int counterMatchFinishedOnline
        {
            get { return _coreSection.TryGetValue<int>(0, "counter_match_finished_online"); }
            set { _coreSection.SetupValue(value, "counter_match_finished_online"); }
        }

        /// <summary>
        /// Consecutive online losses; ChangeCounterMatchLooseOnlineSeq increments it or resets it
        /// to 0.
        /// </summary>
        public int counterMatchLooseSeqOnline
        {
            get { return _coreSection.TryGetValue<int>(0, "counter_match_loose_seq_online"); }
            set { _coreSection.SetupValue(value, "counter_match_loose_seq_online"); }
        }
        //----------------------------------------------------------------------
        public DateTime energyAccumStartTime
        {
            // When no start time is stored the getter returns the current UTC time, so a missing
            // value reads as starting now.
            get
            {
                DateTime value = ZScriptEgoist<ZTimeManager>.sharedInstance.nowUtc;
                if (_coreSection.HasValue<string>("energy_accum_start_time"))
                {
                    string strDateTime = _coreSection.GetValue<string>("energy_accum_start_time");
                    value = DateTime.Parse(strDateTime);
                }

                return value;
            }
            private set
            {
                // Written by EnableProfileEnergyAccum and AddEnergy, using the same ToString/Parse
                // round trip as the other stored times.
                string strDateTime = value.ToString();
                _coreSection.SetupValue(strDateTime, "energy_accum_start_time");
            }
        }

        #region Profile activity
        //======================================================================
        public void Begin()
        {
            // Rebuilds every timed process from the end_time and duration stored in the core
            // section, so time that passed while the profile was not running still counts against
            // the stored absolute end time.
            _isBegun = true;

            // Boosting is restored only while bosting_xp/is_enabled is true; end_time and duration
            // were written together by EnableBoostingXp.
            if (isBoostingXp)
            {
                string endTime = _coreSection.GetValue<string>("bosting_xp", "end_time");
                DateTime endTimeUtc = DateTime.Parse(endTime);

                string duration = _coreSection.GetValue<string>("bosting_xp", "duration");
                TimeSpan boostingProcessDuration = TimeSpan.Parse(duration);

                ScheduleBoostingProcess(endTimeUtc, boostingProcessDuration);
            }

            // Trial time is restarted from the seconds left, not from a stored end time, so a new
            // end time of now plus that count is computed in EnableOuyaTrialGameProcess.
            if (isOuyaTrialGameActivated && !isOuyaFreeGameTimeExpired)
            {
                int secondsCount = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.
                    curProfile.ouyaTrialTimeGameLeftSeconds;
                ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.
                    curProfile.EnableOuyaTrialGameProcess(secondsCount);
            }

            // Each IsProcess...Exist check tests for the process key that the matching Enable or
            // SetProfileNew method writes.
            if (IsProcessDailyMissionExist())
            {
                string endTime = _coreSection.GetValue<string>("processs_daily_mission_activated", "end_time");
                DateTime endTimeUtc = DateTime.Parse(endTime);

                string duration = _coreSection.GetValue<string>("processs_daily_mission_activated", "duration");
                TimeSpan activatedProcessDuration = TimeSpan.Parse(duration);

                ScheduleDailyMissionActivatedProcess(endTimeUtc, activatedProcessDuration);
            }

            if (IsProcessEnergyAccumExist())
            {
                string endTime = _coreSection.GetValue<string>("processs_energy_accum", "end_time");
                DateTime endTimeUtc = DateTime.Parse(endTime);

                string duration = _coreSection.GetValue<string>("processs_energy_accum", "duration");
                TimeSpan activatedProcessDuration = TimeSpan.Parse(duration);

                ScheduleEnergyAccumProcess(endTimeUtc, activatedProcessDuration);
            }

            // For leagues, an end time already in the past marks the league Complete first; the
            // process is still scheduled with the old end time afterwards.
            if (IsProcessLeagueActivatedExist())
            {
                string endTime = _coreSection.GetValue<string>("processs_league_activated", "end_time");
                DateTime endTimeUtc = DateTime.Parse(endTime);
                // Example: end_time stored as yesterday, so nowUtc is later and CompleteLeague
                // sets the state to Complete and saves.
                if (ZScriptEgoist<ZTimeManager>.sharedInstance.nowUtc > endTimeUtc)
                {
                    CompleteLeague();
                }

                string duration = _coreSection.GetValue<string>("processs_league_activated", "duration");
                TimeSpan activatedProcessDuration = TimeSpan.Parse(duration);

                ScheduleLeagueActivatedProcess(endTimeUtc, activatedProcessDuration);
            }

            // Promotions follow the league pattern, except an expired promotion is cleared through
            // DisableProfilePromotion.
            if (IsProcessPromotionActivatedExist())
            {
                string endTime = _coreSection.GetValue<string>("processs_promotion_activated", "end_time");
                DateTime endTimeUtc = DateTime.Parse(endTime);
                if (ZScriptEgoist<ZTimeManager>.sharedInstance.nowUtc > endTimeUtc)
                {
                    DisableProfilePromotion();
                }

                string duration = _coreSection.GetValue<string>("processs_promotion_activated", "duration");
                TimeSpan promotionProcessDuration = TimeSpan.Parse(duration);

                SchedulePromotionActivatedProcess(endTimeUtc, promotionProcessDuration);
            }
        }
        //======================================================================
        public void End()
        {
            // Cancels every live process and drops the mission database object; the league
            // database object is left for DestroyProfileDbObject.
            _isBegun = false;

            // Iterates a copy because the cancel handler OnProcessCancel removes entries from
            // _dictProcesses, and changing a dictionary while enumerating its Values would throw.
            ZProfileProcess[] processesArr = _dictProcesses.Values.ToArray();
            foreach (ZProfileProcess process in processesArr)
            {
                process.Cancel();
            }

            _profileMissionDbObject = null;
        }
        #endregion Profile activity

        //======================================================================
        #region Coins
        public void AddCoins(int deltaCoins)
        {
            // AddCoins and RemoveCoins both go through ChangeCoins; RemoveCoins negates the
            // amount.
            ChangeCoins(deltaCoins);
        }

        public void RemoveCoins(int deltaCoins)
        {
            ChangeCoins(-deltaCoins);
        }

        public void ChangeCoins(int deltaCoins)
        {
            // The event fires before the check, so listeners are told about a zero delta too,
            // while the stored count changes only for a nonzero delta.
            ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventProfileCoinsChange(deltaCoins);
            if (deltaCoins != 0)
            {
                // No lower bound here: removing 15 from 10 stores -5; callers use CouldChangeCoins
                // to test first.
                int startCoinCount = _coreSection.GetValue<int>("coin_count");
                int newCoinCount = startCoinCount + deltaCoins;
                _coreSection.SetupValue(newCoinCount, "coin_count");
            }
        }

        /// <summary>
        /// Only negative deltas can fail; any zero or positive delta returns true.
        /// </summary>
        public bool CouldChangeCoins(int deltaCoins)
        {
            bool couldChange = true;
            if (deltaCoins < 0)
            {
                int startCoinCount = _coreSection.GetValue<int>("coin_count");
                // Example: 10 coins and delta -15 gives -5, so false; delta -10 gives 0, so true.
                couldChange = (startCoinCount + deltaCoins) >= 0;
            }

            return couldChange;
        }

        public bool CouldRemoveCoins(int deltaCoins)
        {
            // Takes a positive amount to remove, e.g. CouldRemoveCoins(4) checks the same as
            // CouldChangeCoins(-4).
            return CouldChangeCoins(-deltaCoins);
        }
        #endregion Coins

        #region Premium
        //======================================================================
        public void AddPremium(int deltaPremium)
        {
            ChangePremium(deltaPremium);
        }

        public void RemovePremium(int deltaPremium)
        {
            ChangePremium(-deltaPremium);
        }

        /// <summary>
        /// Same pattern as ChangeCoins, without a matching Could check: the event fires first and
        /// the count changes only for nonzero deltas.
        /// </summary>
        public void ChangePremium(int deltaPremium)
        {
            ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventProfilePremiumChange(deltaPremium);
            if (deltaPremium != 0)
            {
                int startPremiumCount = _coreSection.GetValue<int>("premium_count");
                int newPremiumCount = startPremiumCount + deltaPremium;
                _coreSection.SetupValue(newPremiumCount, "premium_count");
            }
        }
        #endregion premium

        #region Energy
        //======================================================================
        public void FillEnergy()
        {
            // Energy is set to 6 regardless of the current value.
            _coreSection.SetupValue(6, "energy_count");

            // Looked up through the manager's current profile; a running accumulation process is
            // ended because energy is now full.
            ZProfileProcess energyAccumProcess = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.
                curProfile.TryGetProcess("processs_energy_accum");
            if (energyAccumProcess != null)
            {
                energyAccumProcess.ForceEnd();
            }
        }
        //======================================================================
        public void AddEnergy(int deltaEnergy)
        {
            // Unlike FillEnergy, the new count can go above 6, e.g. 5 plus 2 stores 7.
            ChangeEnergy(deltaEnergy);
            // At 6 or more the accumulation process ends and its start time is reset to now, e.g.
            // 5 plus 1 reaches 6 and triggers this branch.
            if (energyCount >= 6)
            {
                ZProfileProcess energyAccumProcess = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.
                    curProfile.TryGetProcess("processs_energy_accum");
                if (energyAccumProcess != null)
                {
                    energyAccumProcess.ForceEnd();
                }

                ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.
                    curProfile.energyAccumStartTime = ZScriptEgoist<ZTimeManager>.sharedInstance.nowUtc;
            }
        }
        //======================================================================
        public void RemoveEnergy(int deltaEnergy)
        {
            // No lower bound: removing more than the current count stores a negative value.
            ChangeEnergy(-deltaEnergy);
        }
        //======================================================================
        void ChangeEnergy(int deltaEnergy)
        {
            // Stores the new count first and then raises the event, the reverse order of
            // ChangeCoins and ChangeValor.
            if (deltaEnergy != 0)
            {
                int startEnergyCount = _coreSection.GetValue<int>("energy_count");
                int newEnergyCount = startEnergyCount + deltaEnergy;
                _coreSection.SetupValue(newEnergyCount, "energy_count");
            }

            ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventProfileEnergyChange(deltaEnergy);
        }
        #endregion Energy

        #region Valor
        //======================================================================
        public void AddValor(int deltaValor)
        {
            ChangeValor(deltaValor);
        }
        //======================================================================
        public void ResetValor()
        {
            // Sets the count to 0 directly, without raising the valor change event;
            // SetProfileNewLeagueData calls this at the start of each league.
            _coreSection.SetupValue(0, "valor_count");
        }
        //======================================================================
        void ChangeValor(int deltaValor)
        {
            // The event fires for every call, including a zero delta, before the stored value
            // changes.
            ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventProfileValorChange(deltaValor);
            if (deltaValor != 0)
            {
                int startValorCount = _coreSection.GetValue<int>("valor_count");
                int newValorCount = startValorCount + deltaValor;
                _coreSection.SetupValue(newValorCount, "valor_count");
            }
        }
        #endregion valor

        #region Characters
        //======================================================================
        public void AddXp(ZCharacterType characterType, int deltaXp)
        {
            // Adds XP to one character, levelling up as many times as the total covers, each time
            // taking away that level's threshold.
            ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventProfileXpAdd(characterType, deltaXp);
            if (deltaXp != 0)
            {
                int level = GetLevel(characterType);
                // A character already at ZConst.maxProfileLevel gains nothing here, though the
                // event above has already fired.
                if (level < ZConst.maxProfileLevel)
                {
                    int xp = GetXp(characterType);
                    int levelupXpMax = ZConst.GetLevelupXp(level);
                    int newXp = xp + deltaXp;
                    // Example: with a threshold of 100 at the current level, 80 xp plus 150 gives
                    // 230; one level up leaves 130, then the threshold is read again for the new
                    // level and the loop repeats while 130 still reaches it.
                    while (newXp >= levelupXpMax)
                    {
                        // LevelUp also grants a trait point and the premium reward and saves.
                        LevelUp(characterType);
                        newXp = newXp - levelupXpMax;
                        level = GetLevel(characterType);
                        levelupXpMax = ZConst.GetLevelupXp(level);
                        // Stops at the cap even if XP remains, so surplus XP past the last level
                        // is discarded.
                        if (level == ZConst.maxProfileLevel)
                        {
                            break;
                        }
                    }

                    // Below the cap the remainder is stored; at the cap XP is set to the cap
                    // level's threshold instead.
                    if (level < ZConst.maxProfileLevel)
                    {
                        ChangeXp(characterType, newXp);
                    }
                    else
                    {
                        ChangeXp(characterType, ZConst.GetLevelupXp(ZConst.maxProfileLevel));
                    }
                }
            }
        }
        //======================================================================
        public int GetSkillLevel(ZCharacterType characterType, string skillId)
        {
            // Reads characters/<character id>/skill_data/<skillId>; 0 when the character or skill
            // has no entry.
            int skillLevel = TryGetValue<int>(TryGetCharacterSection(characterType), 0,
                "skill_data", skillId);
            return skillLevel;
        }
        //======================================================================
        public void ChangeSkillLevel(ZCharacterType characterType, string skillId, int newLevel)
        {
            // Creates the character and skill_data sections on demand before writing, then
            // announces the new level.
            GetOrSetupCharacterSection(characterType).
                SetupValue(newLevel, "skill_data", skillId);
            ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.
                eventProfileChangeCharacterSkillLevel(characterType, skillId, newLevel);
        }
        //======================================================================
        public IEnumerable<string> GetLeveledSkillIds(ZCharacterType characterType)
        {
            // Null when there is no skill_data section, in which case an empty array is returned
            // instead of null.
            ZSection skillDataSection = TryGetValue<ZSection>(
                TryGetCharacterSection(characterType), null, "skill_data");
            IEnumerable<string> skillIds = skillDataSection == null ?
                new string[] { } : skillDataSection.allKeys;
            return skillIds;
        }
        //======================================================================
        public bool GetIsCharacterUnlocked(ZCharacterType characterType)
        {
            // False when the character has no section or no "unlocked" key.
            bool isUnlocked = TryGetValue<bool>(
                TryGetCharacterSection(characterType), false,
                "unlocked");
            return isUnlocked;
        }
        //======================================================================
        public void UnlockCharacter(ZCharacterType characterType, bool isUnlocked)
        {
            // Every call writes level 1, xp 0 and trait points, whether isUnlocked is true or
            // false.
            GetOrSetupCharacterSection(characterType).
                SetupValue(isUnlocked, "unlocked");

            GetOrSetupCharacterSection(characterType).
                SetupValue(1, "level");

            GetOrSetupCharacterSection(characterType).
                SetupValue(0, "xp");

            // Reads the level just written, so trait_points becomes 1.
            int characterLevel = GetLevel(characterType);

            GetOrSetupCharacterSection(characterType).
                SetupValue(characterLevel, "trait_points");

            // Saves before raising the unlock event.
            ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();
            ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventCharacterUnlock(characterType);
        }
        //======================================================================
        public bool HasUnlockedCharacters()
        {
            // Walks every value of ZCharacterType and stops at the first unlocked one; false when
            // none are.
            bool hasUnlocked = false;

            IEnumerable<Enum> characterTypes = ZEnum.GetValues(typeof(ZCharacterType));
            foreach (Enum cType in characterTypes)
            {
                ZCharacterType characterType = (ZCharacterType)cType;
                if (GetIsCharacterUnlocked(characterType))
                {
                    hasUnlocked = true;
                    break;
                }
            }

            return hasUnlocked;
        }
        #endregion Characters

        #region Traits
        //======================================================================
        public int GetTraitPoints(ZCharacterType characterType)
        {
            // Unspent trait points for one character; 0 when no value is stored.
            int traitPoints = TryGetValue<int>(
                TryGetCharacterSection(characterType), 0,
                "trait_points");
            return traitPoints;
        }
        //======================================================================
        public void ChangeTraitPoints(ZCharacterType characterType, int newValue)
        {
            GetOrSetupCharacterSection(characterType).
                SetupValue(newValue, "trait_points");
            // The event carries only the new value, not the character.
            ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.
                eventTraitPointsChanged(newValue);
        }
        //======================================================================
        public int GetTrait(ZCharacterType characterType, ZTraitType traitType)
        {
            // Trait values live at characters/<character id>/trait_values/<trait id> in the core
            // section, the same place GetOrSetupTraitData returns.
            int traitValue = TryGetValue<int>(_coreSection, 0, GetTraitPathHead(), GetTraitPathTail(characterType, traitType));
            return traitValue;
        }
        //======================================================================
        public void ChangeTrait(ZCharacterType characterType, ZTraitType traitType, int newValue)
        {
            // SetupValue creates the intermediate sections if they are missing; no event is raised
            // here.
            _coreSection.SetupValue(newValue, GetTraitPathHead(), GetTraitPathTail(characterType, traitType));
        }
        //======================================================================
        public void UpgradeTrait(ZCharacterType characterType, ZTraitType traitType)
        {
            // Adds one to the trait and takes one trait point: trait 2 with 3 points becomes trait
            // 3 with 2 points.
            int val = GetTrait(characterType, traitType);
            ChangeTrait(characterType, traitType, val + 1);
            int traitPoints = GetTraitPoints(characterType);
            ChangeTraitPoints(characterType, traitPoints - 1);
            ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.
                eventTraitUpgraded();
        }
        //======================================================================
        public void ResetTraits(ZCharacterType characterType)
        {
            // Both counts are read before any trait is zeroed; reading the used count afterwards
            // would give 0 and refund nothing.
            int startTraitPoints = GetTraitPoints(characterType);
            int usedTraitPoints = GetUsedTraitPointsCount(characterType);
            Array traitTypes = Enum.GetValues(typeof(ZTraitType));
            foreach (ZTraitType traitType in traitTypes)
            {
                int traitValue = GetTrait(characterType, traitType);
                // Only non-zero traits are rewritten, so traits that were never set gain no entry.
                if (traitValue != 0)
                {
                    ChangeTrait(characterType, traitType, 0);
                }
            }

            // Example: 1 unspent point and traits of 2 and 3 give 1 + 5 = 6 points; the points
            // event fires only when the total changed.
            int newTraitPoints = startTraitPoints + usedTraitPoints;
            if (startTraitPoints != newTraitPoints)
            {
                ChangeTraitPoints(characterType, newTraitPoints);
            }
        }
        //======================================================================
        public ZSection GetOrSetupTraitData(ZCharacterType characterType)
        {
            // Creates the character and trait_values sections if absent, matching the path used by
            // GetTrait and ChangeTrait.
            ZSection traitData = GetOrSetupCharacterSection(characterType).
                GetOrSetupSection("trait_values");
            return traitData;
        }
        #endregion Traits

        //======================================================================
        // boosting
        //======================================================================
        public void EnableBoostingXp(int secondsCount)
        {
            // Stores an absolute end time plus the duration so Begin can restore the same boost
            // later.
            DateTime nowUtc = ZScriptEgoist<ZTimeManager>.sharedInstance.nowUtc;
            DateTime endTimeUtc = nowUtc.AddSeconds(secondsCount);
            TimeSpan duration = TimeSpan.FromSeconds(secondsCount);

            // The stored key is "bosting_xp", the same one isBoostingXp, Begin and
            // ScheduleBoostingProcess use.
            _coreSection.SetupValue(true, "bosting_xp", "is_enabled");
            _coreSection.SetupValue(endTimeUtc.ToString(), "bosting_xp", "end_time");
            _coreSection.SetupValue(duration.ToString(), "bosting_xp", "duration");
            ScheduleBoostingProcess(endTimeUtc, duration);

            ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventDoubleXpEnable();
        }

        /// <summary>
        /// Returns null when no process with that key is running.
        /// </summary>
        public ZProfileProcess TryGetProcess(string key)
        {
            ZProfileProcess process = null;
            _dictProcesses.TryGetValue(key, out process);

            return process;
        }

        /// <summary>
        /// Starts the trial countdown for the given number of seconds, recording end time and
        /// duration under "ouya_trial_game".
        /// </summary>
        public void EnableOuyaTrialGameProcess(int secondsCount)
        {
            DateTime nowUtc = ZScriptEgoist<ZTimeManager>.sharedInstance.nowUtc;
            DateTime endTimeUtc = nowUtc.AddSeconds(secondsCount);
            TimeSpan duration = TimeSpan.FromSeconds(secondsCount);

            _coreSection.SetupValue(true, "ouya_trial_game", "is_enabled");
            _coreSection.SetupValue(endTimeUtc.ToString(), "ouya_trial_game", "end_time");
            _coreSection.SetupValue(duration.ToString(), "ouya_trial_game", "duration");
            ZProfileProcess process = ScheduleOuyaFreeGameProcess(endTimeUtc, duration);
            // OnTimeRestUpdate copies the remaining time into ouyaTrialTimeGameLeftSeconds;
            // OnOuyaFreeGameProcessEnd marks the time as used up when it ends.
            process.eventTimeRestUpdate += this.OnTimeRestUpdate;
            process.eventEnd += this.OnOuyaFreeGameProcessEnd;
            
            // Setting this flag lets Begin restart the countdown on the next run while time is
            // left.
            isOuyaTrialGameActivated = true;
            
            ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();
        }

        //======================================================================
        // daily missions
        //======================================================================
        public void SetProfileNewMissionData(string missionId, int secondsCount)
        {
            // Stores the new mission id and resets its progress to grade 0, counter 0, not closed;
            // SetDailyMissionActiveData saves.
            dailyMissionActiveId = missionId;
            SetDailyMissionActiveData(0, 0, false);
            
            ZProfileProcess dailyMissionActivatedProcess = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.
                curProfile.TryGetProcess("processs_daily_mission_activated");
            // The end is now plus secondsCount; end time and duration are stored so Begin can
            // reschedule after a restart.
            DateTime nowUtc = ZScriptEgoist<ZTimeManager>.sharedInstance.nowUtc;
            DateTime endTimeUtc = nowUtc.AddSeconds(secondsCount);
            TimeSpan duration = TimeSpan.FromSeconds(secondsCount);

            _coreSection.SetupValue(endTimeUtc.ToString(), "processs_daily_mission_activated", "end_time");
            _coreSection.SetupValue(duration.ToString(), "processs_daily_mission_activated", "duration");

            ScheduleDailyMissionActivatedProcess(endTimeUtc, duration);
        }

        /// <summary>
        /// Overwrites the three progress values of the active daily mission and saves.
        /// </summary>
        public void SetDailyMissionActiveData(int curGrade, int curCounter, bool isClosed)
        {
            ZSection dailyMissionSection = GetOrSetupDailyMissionSection();
            dailyMissionSection.SetupValue(curGrade, "cur_grade");
            dailyMissionSection.SetupValue(curCounter, "cur_counter");
            dailyMissionSection.SetupValue(isClosed, "is_closed");

            ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();
        }

        public ZSection GetOrSetupAchesSection()
        {
            // Creates "aches" in the mission tree if absent; GetMissionSection put the database's
            // achievement entries there.
            ZSection achesSection = _missionSection.GetOrSetupSection("aches");
            return achesSection;
        }

        /// <summary>
        /// Creates the achievement's section if needed, overwrites its progress and saves.
        /// </summary>
        public void SetAchData(string achId, int curGrade, int curCounter, bool isClosed)
        {
            ZSection achesSection = GetOrSetupAchesSection();
            ZSection achDataSection = achesSection.GetOrSetupSection(achId);
            //-- save data
            achDataSection.SetupValue(curGrade, "cur_grade");
            achDataSection.SetupValue(curCounter, "cur_counter");
            achDataSection.SetupValue(isClosed, "is_closed");


            ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();
        }

        /// <summary>
        /// Returns null when the achievement has no section yet, unlike SetAchData, which creates
        /// one.
        /// </summary>
        public ZSection GetAchDataSection(string achId)
        {
            ZSection achDataSection = null;
            // Goes through the manager's current profile rather than this instance.
            ZSection achesSection = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.
                curProfile.GetOrSetupAchesSection();
            if (achesSection.allKeys.Contains(achId))
            {
                achDataSection = achesSection.GetValue<ZSection>(achId);
            }

            return achDataSection;
        }

        //======================================================================
        public int GetUsedTraitPointsCount(ZCharacterType characterType)
        {
            // Sums the values of every trait type; ResetTraits uses this to refund points.
            int usedTraitPointsCount = 0;
            Array traitTypes = Enum.GetValues(typeof(ZTraitType));
            foreach (ZTraitType traitType in traitTypes)
            {
                int traitValue = GetTrait(characterType, traitType);
                usedTraitPointsCount += traitValue;
            }

            return usedTraitPointsCount;
        }

        //======================================================================
        // missions
        //======================================================================
        public ZSection GetOrSetupDailyMissionSection()
        {
            // The "daily_missions" section, which GetMissionSection may have copied from the
            // database object, is created here if absent.
            ZSection dailyMissionSection = _missionSection.GetOrSetupSection("daily_missions");
            return dailyMissionSection;
        }

        //======================================================================
        // leagues
        //======================================================================
        ZSection GetOrSetupLeagueActiveSection()
        {
            // League data sits in the core section, not in the league tree loaded by
            // GetLeagueSection.
            ZSection leagueActiveSection = _coreSection.GetOrSetupSection("league");
            return leagueActiveSection;
        }

        //======================================================================
        // promotions
        //======================================================================
        public ZSection GetOrSetupPromotionsSection()
        {
            ZSection promotionsSection = _coreSection.GetOrSetupSection("promotions");
            return promotionsSection;
        }

        /// <summary>
        /// Holds "bundle_rejected" and "bundle_chain_accepted" for the bundle properties and update
        /// methods.
        /// </summary>
        public ZSection GetOrSetupBundleStatisticSection()
        {
            ZSection bundleStatisticSection = _coreSection.GetOrSetupSection("bundle_statistic");
            return bundleStatisticSection;
        }

        //======================================================================
        public bool hasPuschase { get { return _coreSection.GetValue<bool>("has_purchase"); } set { _coreSection.SetupValue(value, "has_purchase"); } }
        #region Helpers
        //======================================================================
        public int GetLevel(ZCharacterType characterType)
        {
            // Characters with no stored level read as level 1.
            int characterLevel = TryGetValue<int>(
                TryGetCharacterSection(characterType), 1,
                "level");
            return characterLevel;
        }
        //======================================================================
        public void ChangeLevel(ZCharacterType characterType, int newValue)
        {
            // Writes only the level; LevelUp adds the trait point and reward around this call.
            GetOrSetupCharacterSection(characterType).
                SetupValue(newValue, "level");
        }
        //======================================================================
        public int GetXp(ZCharacterType characterType)
        {
            // Returns XP within the current level; 0 when none is stored.
            int characterLevel = TryGetValue<int>(
                TryGetCharacterSection(characterType), 0,
                "xp");
            return characterLevel;
        }
        //======================================================================
        public void ChangeXp(ZCharacterType characterType, int newValue)
        {
            // Overwrites XP; AddXp computes the value to store.
            GetOrSetupCharacterSection(characterType).
                SetupValue(newValue, "xp");
        }

        //======================================================================
        // process
        //======================================================================
        public bool IsProcessDailyMissionExist()
        {
            // Tests only that the key exists; the key is written by SetProfileNewMissionData and
            // its mutator is built with the same name.
            bool isProcessDailyMissionExist = (_coreSection.HasKey("processs_daily_mission_activated") == true);
            return isProcessDailyMissionExist;
        }

        public bool IsProcessEnergyAccumExist()
        {
            bool isProcessEnergyAccumExist = (_coreSection.HasKey("processs_energy_accum") == true);
            return isProcessEnergyAccumExist;
        }

        public bool IsProcessLeagueActivatedExist()
        {
            bool isProcessLeagueActivatedExist = (_coreSection.HasKey("processs_league_activated") == true);
            return isProcessLeagueActivatedExist;
        }

        public bool IsProcessPromotionActivatedExist()
        {
            bool isProcessPromotionActivatedExist = (_coreSection.HasKey("processs_promotion_activated") == true);
            return isProcessPromotionActivatedExist;
        }

        #region Arena counters
        //======================================================================
        public bool IsBoostUsed(string boostId)
        {
            // Used boost ids are kept in the mission tree at counter_boosts_used/boost_array.
            return IsArrayIdUsed(boostId, "counter_boosts_used", "boost_array");
        }
        //======================================================================
        public void AddBoostUsed(string boostId)
        {
            // Appends and saves; see AddArrayIdUsed.
            AddArrayIdUsed(boostId, "counter_boosts_used", "boost_array");
        }
        //======================================================================
        public bool IsBoostsAllUsed()
        {
            // All used means the array length equals the number of boosts in the boost data's menu
            // order.
            return IsArrayKeysAllUsed("counter_boosts_used", "boost_array", GetBoostsCount());
        }

        //======================================================================
        public bool IsAttackUsed(string attackId)
        {
            return IsArrayIdUsed(attackId, "counter_attacks_used", "attack_array");
        }
        //======================================================================
        public void AddAttackUsed(string attackId)
        {
            AddArrayIdUsed(attackId, "counter_attacks_used", "attack_array");
        }
        //======================================================================
        public bool IsAttacksUsedAll()
        {
            // Attacks use a fixed count of 4 where boosts read their count from data.
            return IsArrayKeysAllUsed("counter_attacks_used", "attack_array", 4);
        }

        //======================================================================
        public int GetArenaCounter(string arenaCounterKey, string arenaId)
        {
            // Counter sections are keyed by arenaCounterKey, e.g. "counter_arenas_played", each
            // holding one integer per arena id, 0 when absent.
            ZSection arenaCountersSection = _missionSection.GetOrSetupSection(arenaCounterKey);
            int counterValue = arenaCountersSection.TryGetValue<int>(0, arenaId);
            return counterValue;
        }
        //======================================================================
        public void IncArenaCounter(string arenaCounterKey, string arenaId)
        {
            // Reads through GetArenaCounter and writes the value plus one, e.g. 2 becomes 3, then
            // saves.
            ZSection arenaCountersSection = _missionSection.GetOrSetupSection(arenaCounterKey);
            int counterValue = GetArenaCounter(arenaCounterKey, arenaId);
            arenaCountersSection.SetupValue(counterValue + 1, arenaId);
            ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();
        }
        //======================================================================
        public void IncCounterMatchFinishedOnline()
        {
            // The property increment reads, adds one and stores back through the setter before
            // saving.
            ++counterMatchFinishedOnline;
            ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();
        }

        public void ChangeCounterMatchLooseOnlineSeq(bool isLoose)
        {
            // A loss extends the streak, anything else ends it: after three losses and a win the
            // value is 0.
            if (isLoose)
            {
                ++counterMatchLooseSeqOnline;
            }
            else
            {
                counterMatchLooseSeqOnline = 0;
            }

            ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();
        }
        #endregion Arena counters

        #region Energy accumulating
        /// <summary>
        /// Starts the timer for the next energy step, storing end time, duration and a start time
        /// derived from the step length.
        /// </summary>
        public void EnableProfileEnergyAccum(int secondsCount)
        {
            ZProfileProcess energyAccumProcess = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.
                curProfile.TryGetProcess("processs_energy_accum");

            DateTime nowUtc = ZScriptEgoist<ZTimeManager>.sharedInstance.nowUtc;
            // Example: if ZConst.energyAccumTimeDelta were 600 and secondsCount 200, the end is
            // now + 200 and the start is now - 400.
            DateTime endTimeUtc = nowUtc.AddSeconds(secondsCount);
            // The step under way began one full step before its end, so a shorter first timer
            // keeps the part of the step already elapsed.
            energyAccumStartTime = endTimeUtc.AddSeconds(-ZConst.energyAccumTimeDelta);
            // Duration is the time left in the step, not the full step length.
            TimeSpan duration = TimeSpan.FromSeconds(secondsCount);

            //-- save data
            _coreSection.SetupValue(endTimeUtc.ToString(), "processs_energy_accum", "end_time");
            _coreSection.SetupValue(duration.ToString(), "processs_energy_accum", "duration");

            //-- schedule
            ScheduleEnergyAccumProcess(endTimeUtc, duration);
        }
        #endregion Energy accumulating

        #region League
        //======================================================================
        public void SetProfileNewLeagueData(ZGDfiLeagueNum leagueNum, int secondsCount, DateTime startTime)
        {
            // Sets the league Active, stores its number and start time, and resets valor to 0 for
            // the new league.
            leagueStateNum = ZGDfiLeagueStateNum.Active;

            leagueActiveNum = leagueNum;
            leagueStartTime = startTime;

            ResetValor();

            ZProfileProcess leagueActivatedProcess = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.
                curProfile.TryGetProcess("processs_league_activated");

            // The end is computed from now and secondsCount, independent of the startTime
            // argument.
            DateTime nowUtc = ZScriptEgoist<ZTimeManager>.sharedInstance.nowUtc;
            DateTime endTimeUtc = nowUtc.AddSeconds(secondsCount);
            TimeSpan duration = TimeSpan.FromSeconds(secondsCount);

            _coreSection.SetupValue(endTimeUtc.ToString(), "processs_league_activated", "end_time");
            _coreSection.SetupValue(duration.ToString(), "processs_league_activated", "duration");

            // Scheduling saves too, and this method saves once more after it.
            ScheduleLeagueActivatedProcess(endTimeUtc, duration);
            ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();
        }
        //======================================================================
        public void CompleteLeague()
        {
            // Begin also calls this when the stored league end time has passed.
            leagueStateNum = ZGDfiLeagueStateNum.Complete;
            ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();
        }
        //======================================================================
        public void CloseLeague()
        {
            // Moves the state to Closed and saves.
            leagueStateNum = ZGDfiLeagueStateNum.Closed;
            ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();
        }
        #endregion League

        #region Promotion
        //======================================================================
        public void EnableProfilePromotion(
            ZGDfiPromotionNum promotionNum, DateTime promotionStartTime,
            int secondsCount)
        {
            // The parameter promotionStartTime hides the property of the same name, so this. is
            // needed to write the property.
            curPromotionNum = promotionNum;
            this.promotionStartTime = promotionStartTime;
            promotionIsCompleteAheadTime = false;

            ZProfileProcess promotionActivatedProcess = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.
                curProfile.TryGetProcess("processs_promotion_activated");

            // End time and duration are stored under "processs_promotion_activated" so Begin can
            // reschedule or expire the promotion.
            DateTime nowUtc = ZScriptEgoist<ZTimeManager>.sharedInstance.nowUtc;
            DateTime endTimeUtc = nowUtc.AddSeconds(secondsCount);
            TimeSpan duration = TimeSpan.FromSeconds(secondsCount);

            _coreSection.SetupValue(endTimeUtc.ToString(), "processs_promotion_activated", "end_time");
            _coreSection.SetupValue(duration.ToString(), "processs_promotion_activated", "duration");

            SchedulePromotionActivatedProcess(endTimeUtc, duration);
            ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();
        }
        //======================================================================
        public void DisableProfilePromotion()
        {
            // Keeps the ending promotion as the previous one before clearing the current one.
            prevPromotionNum = curPromotionNum;
            curPromotionNum = ZGDfiPromotionNum.None;

            ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();
        }
        #endregion Promotion

        /// <summary>
        /// Clears both database objects when present and drops the references; the section trees
        /// built from them are kept.
        /// </summary>
        public void DestroyProfileDbObject()
        {
            if (_profileMissionDbObject != null)
            {
                _profileMissionDbObject.Clear();
            }
            _profileMissionDbObject = null;

            if (_profileLeagueDbObject != null)
            {
                _profileLeagueDbObject.Clear();
            }
            _profileLeagueDbObject = null;
        }
        #endregion Helpers
        //======================================================================

        #region Internals
        //======================================================================
        ZSection TryGetCharacterSection(ZCharacterType characterType)
        {
            // Returns null when "characters/<character id>" is absent without creating it, so
            // reads do not add sections.
            ZSection characterSection = _coreSection.TryGetValue<ZSection>(
                null,
                "characters", ZEnumUtility.ToEnumId(characterType));
            return characterSection;
        }
        //======================================================================
        ZSection GetOrSetupCharacterSection(ZCharacterType characterType)
        {
            // Creates "characters" and the character's section when absent; used by every writer.
            ZSection characterSection = _coreSection.GetOrSetupSection(
                "characters", ZEnumUtility.ToEnumId(characterType));
            return characterSection;
        }
        //======================================================================
        string GetTraitPathHead()
        {
            return "characters";
        }
        //======================================================================
        string[] GetTraitPathTail(ZCharacterType characterType, ZTraitType traitType)
        {
            // Joined with the head "characters", the path is characters/<character
            // id>/trait_values/<trait id>.
            string[] pathTail = new string[] 
            {
                ZEnumUtility.ToEnumId(characterType),
                "trait_values",
                ZEnumUtility.ToEnumId(traitType)
            };

            return pathTail;
        }
        //======================================================================
        TValue TryGetValue<TValue>(ZSection rootSection, TValue defaultValue,
            string pathHead, params string[] pathTail)
        {
            // Lets callers pass the possibly null result of TryGetCharacterSection: a null root
            // gives the default.
            TValue value = defaultValue;
            if (rootSection != null)
            {
                value = rootSection.TryGetValue<TValue>(defaultValue, pathHead, pathTail);
            }

            return value;
        }
        #region Process
        //======================================================================
        void ScheduleProcess(ZProfileProcess process)
        {
            // Handlers are attached before Begin so that an end or cancel raised during Begin
            // still removes the entry.
            process.eventEnd += this.OnProcessEnd;
            process.eventCancel += this.OnProcessCancel;

            // The indexer replaces any entry with the same processId.
            _dictProcesses[process.processId] = process;
            process.Begin();
        }
        //======================================================================
        void RemoveProcess(string processId)
        {
            // Unsubscribes the two handlers before removing the entry; the Dictionary indexer
            // throws KeyNotFoundException if the id is absent.
            _dictProcesses[processId].eventEnd -= OnProcessEnd;
            _dictProcesses[processId].eventCancel -= OnProcessCancel;

            _dictProcesses.Remove(processId);
        }
        #endregion Process

        #region Profile process
        //======================================================================
        void OnProcessEnd(ZProfileProcess process)
        {
            // Both end and cancel remove the process, so a finished process is no longer found by
            // TryGetProcess.
            RemoveProcess(process.processId);
        }
        //======================================================================
        void OnProcessCancel(ZProfileProcess process)
        {
            RemoveProcess(process.processId);
        }
        //======================================================================
        ZProfileProcess ScheduleBoostingProcess(DateTime endTimeUtc, TimeSpan duration)
        {
            // The mutator gets the core key that holds this process's stored data, "bosting_xp",
            // though the process id is "boosting_xp".
            ZIProfileMutator mutator = new ZProfileMutatorTryRemoveValue("bosting_xp");
            ZProfileProcess process = new ZProfileProcess("boosting_xp", this, endTimeUtc, duration, mutator);
            ScheduleProcess(process);
            return process;
        }
        //======================================================================
        ZProfileProcess ScheduleOuyaFreeGameProcess(DateTime endTimeUtc, TimeSpan duration)
        {
            ZIProfileMutator mutator = new ZProfileMutatorTryRemoveValue("ouya_trial_game");
            // Returned so EnableOuyaTrialGameProcess can attach its time-update and end handlers.
            ZProfileProcess process = new ZProfileProcess("process_ouya_trial_game", this, endTimeUtc, duration, mutator);
            ScheduleProcess(process);
            return process;
        }
        //======================================================================
        ZProfileProcess ScheduleDailyMissionActivatedProcess(DateTime endTimeUtc, TimeSpan duration)
        {
            // Process id and mutator key are the same string, so TryGetProcess,
            // IsProcessDailyMissionExist and the stored data share one name.
            ZIProfileMutator mutator = new ZProfileMutatorTryRemoveValue("processs_daily_mission_activated");
            ZProfileProcess process = new ZProfileProcess("processs_daily_mission_activated", this, endTimeUtc, duration, mutator);
            ScheduleProcess(process);
            // This extra end handler is attached after ScheduleProcess has called Begin and
            // forwards the end to the dispatcher.
            process.eventEnd += delegate(ZProfileProcess zProfileProcess)
            {
                ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventDailyMissionActivatedProcessEnd();
            };

            // Every scheduler here saves, so rescheduling in Begin also saves once per restored
            // process.
            ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();
            return process;
        }
        //======================================================================
        ZProfileProcess ScheduleEnergyAccumProcess(DateTime endTimeUtc, TimeSpan duration)
        {
            ZIProfileMutator mutator = new ZProfileMutatorTryRemoveValue("processs_energy_accum");
            // Key and id match, as FillEnergy and AddEnergy expect when they look the process up
            // to end it.
            ZProfileProcess process = new ZProfileProcess("processs_energy_accum", this, endTimeUtc, duration, mutator);
            ScheduleProcess(process);
            process.eventEnd += delegate(ZProfileProcess zProfileProcess)
            {
                ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventEnergyAccumProcessEnd();
            };

            ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();
            return process;
        }
        //======================================================================
        ZProfileProcess ScheduleLeagueActivatedProcess(DateTime endTimeUtc, TimeSpan duration)
        {
            ZIProfileMutator mutator = new ZProfileMutatorTryRemoveValue("processs_league_activated");
            // Same layout as the other schedulers; the dispatcher event tells listeners the league
            // period ended.
            ZProfileProcess process = new ZProfileProcess("processs_league_activated", this, endTimeUtc, duration, mutator);
            ScheduleProcess(process);
            process.eventEnd += delegate(ZProfileProcess zProfileProcess)
            {
                ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventLeagueActivatedProcessEnd();
            };

            ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();
            return process;
        }
        //======================================================================
        ZProfileProcess SchedulePromotionActivatedProcess(DateTime endTimeUtc, TimeSpan duration)
        {
            ZIProfileMutator mutator = new ZProfileMutatorTryRemoveValue("processs_promotion_activated");
            // Same layout; the end event lets listeners react to the promotion period ending.
            ZProfileProcess process = new ZProfileProcess("processs_promotion_activated", this, endTimeUtc, duration, mutator);
            ScheduleProcess(process);
            process.eventEnd += delegate(ZProfileProcess zProfileProcess)
            {
                ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventPromotionActivatedProcessEnd();
            };

            ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();
            return process;
        }
        #endregion Profile process

        //======================================================================
        void LevelUp(ZCharacterType characterType)
        {
            // Raises the level by one and grants one trait point; the premium reward is looked up
            // with the new level.
            int curLevel = GetLevel(characterType);
            int newLevel = curLevel + 1;
            ChangeLevel(characterType, newLevel);
            ChangeTraitPoints(characterType, GetTraitPoints(characterType) + 1);

            int curProfileLevel = GetLevel(characterType);
            int rewardPremium = ZConst.GetPremiumPerLevelReward(curProfileLevel);
            // The reward goes through the manager's current profile, so it raises the premium
            // change event as well.
            ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.AddPremium(rewardPremium);

            ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.
                eventProfileCharacterLevelUp(characterType, curProfileLevel);
            ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();
        }
        //======================================================================
        void OnTraitUpgradeProcessEnd(ZProfileProcess zProfileProcess)
        {
            // Saves and then announces a trait upgrade.
            ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();
            ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventTraitUpgraded();
        }
        //======================================================================
        int GenerateProtectionToken()
        {
            // Ticks modulo int.MaxValue keeps the value within int range; the OR then sets fixed
            // bits, so the token is never 0.
            int token = (int)(DateTime.Now.Ticks % int.MaxValue);
            token |= 33554448;
            return token;
        }
        //======================================================================
        void OnTimeRestUpdate(ZProfileProcess process, TimeSpan timeSpan)
        {
            // Called as the trial countdown runs; copies the remaining seconds into the profile.
            double timeSpanSecondsCount = timeSpan.TotalSeconds;
            int profileSecondsCount = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.
                curProfile.ouyaTrialTimeGameLeftSeconds;
            // Writes only when the stored value is more than 15 seconds above the remaining time,
            // which limits saves: stored 600 with 590 left does nothing, while 584 left stores 584
            // and saves.
            if (profileSecondsCount > timeSpanSecondsCount + 15d)
            {
                ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.
                    ouyaTrialTimeGameLeftSeconds = (int)timeSpan.TotalSeconds;
                ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();
            }
        }
        //======================================================================
        void OnOuyaFreeGameProcessEnd(ZProfileProcess process)
        {
            // Nothing happens once the full game is unlocked.
            if (ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.isOuyaFullGameUnlocked == false)
            {
                // Treated as expired only when the remaining time truncates to 0 seconds; any
                // other end leaves the stored time as it is.
                if ((int)process.timeRest.TotalSeconds == 0)
                {
                    // Storing 0 makes isOuyaFreeGameTimeExpired true, so Begin will not restart
                    // the countdown.
                    _coreSection.SetupValue(0, "ouya_trial_game_time_left");
                    ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventOuyaTrialGameTimeExpired();
                    ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();
                }
            }
        }
        #region Arena IDs
        //======================================================================
        static int GetBoostsCount()
        {
            // Boost count is the length of the boost menu order array in the boost data.
            ZSection dataBoostsSection = ZDataUtility.GetData(ZDataKey.dataBoosts);
            int boostsCount = dataBoostsSection.GetArrayLength(ZDataKey.boostMenuOrder);
            return boostsCount;
        }
        //======================================================================
        bool IsArrayIdUsed(string boostId, string counterKey, string counterArrayKey)
        {
            // Looks up the id in the counter's array; the counter section is created if missing.
            ZSection boostsCounterSection = _missionSection.GetOrSetupSection(counterKey);
            bool isUsed = boostsCounterSection.HasArrayValue<string>(boostId, counterArrayKey);
            return isUsed;
        }
        //======================================================================
        void AddArrayIdUsed(string boostId, string counterKey, string counterArrayKey)
        {
            ZSection boostsCounterSection = _missionSection.GetOrSetupSection(counterKey);
            // Appends the id at the end of the array and saves; no duplicate check is made here.
            boostsCounterSection.SetupNextArrayValue(boostId, counterArrayKey);
            ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();
        }
        //======================================================================
        bool IsArrayKeysAllUsed(string counterKey, string counterArrayKey, int requiredCount)
        {
            // False when the array is missing; otherwise true only when the entry count equals
            // requiredCount exactly, counting entries rather than distinct ids.
            bool isAllUsed = false;

            ZSection boostsCounterSection = _missionSection.GetOrSetupSection(counterKey);
            if (boostsCounterSection.HasArray(counterArrayKey))
            {
                int arrayLength = boostsCounterSection.GetArrayLength(counterArrayKey);
                isAllUsed = (arrayLength == requiredCount);
            }

            return isAllUsed;
        }

        #endregion Arena IDs

        //======================================================================
        public void UpdateMissionHistory()
        {
            // Builds the new history from the stored one plus the active mission id when one is
            // set.
            List<string> history = new List<string>();
            history.AddRange(dailyMissionHistory);
            if (!string.IsNullOrEmpty(dailyMissionActiveId))
            {
                history.Add(dailyMissionActiveId);
            }

            // At most one entry is dropped per call, the oldest at index 0, so 12 stored plus a
            // new id stays at 12.
            if (history.Count > 12)
            {
                history.RemoveAt(0);
            }

            //-- save history
            ZSection dailyMissionSection = GetOrSetupDailyMissionSection();
            // Clears the stored array from the last index down so that each removal leaves the
            // lower indices in place.
            if (dailyMissionSection.HasArray("history"))
            {
                int historyArrCount = dailyMissionSection.GetArrayLength("history");
                for (int itemIndex = historyArrCount - 1; itemIndex >= 0; --itemIndex)
                {
                    dailyMissionSection.RemoveArrayValue(itemIndex, "history");
                }
            }

            ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();

            // Re-adds every entry in order, oldest first, and saves again.
            foreach (string itemValue in history)
            {
                dailyMissionSection.SetupNextArrayValue(itemValue, "history");
            }

            ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();
        }
        //======================================================================
        public void UpdateBundleChainsAccepted(ZGDfiBundleNum bundleNum)
        {
            ZSection bundleStatisticSection = GetOrSetupBundleStatisticSection();
            string strBundleNum = ZEnumUtility.ToEnumId(bundleNum);

            // The chain type is read from the bundle's data entry, not from the bundle id.
            ZSection dataBundleSection = ZDataUtility.GetData(ZDataKey.dataBundle);
            ZSection bundleCurSection = dataBundleSection.GetValue<ZSection>(strBundleNum);
            string bundleChainType = bundleCurSection.GetValue<string>(ZDataKey.bundleChainType);
            bool _isSectionValueExist = false;
            // Scans the accepted list for that chain type so each type is recorded once.
            if (bundleStatisticSection.HasArray("bundle_chain_accepted"))
            {
                int bundleChainsAcceptedCount = bundleStatisticSection.GetArrayLength("bundle_chain_accepted");
                for (int bundleChainAcceptedInd = 0; bundleChainAcceptedInd < bundleChainsAcceptedCount; ++bundleChainAcceptedInd)
                {
                    string bundleChainAcceptedType = bundleStatisticSection.GetArrayValue<string>(bundleChainAcceptedInd, "bundle_chain_accepted");
                    if (bundleChainAcceptedType == bundleChainType)
                    {
                        _isSectionValueExist = true;
                        break;
                    }
                }
            }

            // Only a chain type that is not yet in the list is appended.
            if (_isSectionValueExist == false)
            {
                int valueIndex = 0;
                if (bundleStatisticSection.HasArray("bundle_chain_accepted"))
                {
                    valueIndex = bundleStatisticSection.GetArrayLength("bundle_chain_accepted");
                }

                bundleStatisticSection.SetupNextArrayValue(bundleChainType, "bundle_chain_accepted");
            }

            ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();
        }
        //======================================================================
        public void UpdateBundlesRejected(ZGDfiBundleNum bundleNum)
        {
            // Stores the current UTC time under the bundle's enum id, replacing any earlier time
            // for the same bundle, then saves.
            ZSection bundleStatisticSection = GetOrSetupBundleStatisticSection();
            ZSection bundleRejectedSection = bundleStatisticSection.GetOrSetupSection("bundle_rejected");

            string strBundleNum = ZEnumUtility.ToEnumId(bundleNum);
            string strDate = ZScriptEgoist<ZTimeManager>.sharedInstance.nowUtc.ToString();
            bundleRejectedSection.SetupValue(strDate, strBundleNum);
            ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();
        }
        //======================================================================
        #endregion Internals
        //======================================================================
    }
}
