/*
 * Reads players' presence from the PlayerIO PlayerStatus table. CoGetStatus runs as a fiber of the
 * schedule manager and waits on a key load of the given ids. It turns each loaded object into a
 * ZPlayerStatusEntry, or returns the load job's code and error if the load failed. Forcing a fetch
 * ends the fiber and answers with no entries. ZPlayerStatusEntry.statusProcessed compares the
 * stored time with the time manager's current UTC time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PlayerIOClient;
using JalriNor;
using JalriNor.Global;
using JalriNor.Skeleton;

namespace TalmeTro.PlayerIo
{
    /// <summary>
    /// One player's presence as last written to the PlayerStatus table.
    /// </summary>
    internal class ZPlayerStatusEntry
    {
        public readonly ZPlayerStatus status;
        public readonly DateTime updateTimeUtc;

        public ZPlayerStatusEntry(ZPlayerStatus status, DateTime updateTimeUtc)
        {
            this.status = status;
            this.updateTimeUtc = updateTimeUtc;
        }

        /// <summary>
        /// A status that was not written again within ZConst.playerStatusInvalidateThreshold seconds
        /// belongs to a player who left without saying so: Offline.
        /// </summary>
        public ZPlayerStatus statusProcessed
        {
            get
            {
                // An entry made with DateTime.MinValue always exceeds the threshold, so it reads
                // as Offline whatever status it holds.
                TimeSpan age = ZScriptEgoist<ZTimeManager>.sharedInstance.nowUtc - updateTimeUtc;
                return age.TotalSeconds > ZConst.playerStatusInvalidateThreshold ? ZPlayerStatus.Offline : status;
            }
        }
    }

    /// <summary>
    /// Loads the PlayerStatus objects of the given players; a player with none gets an Offline entry,
    /// so every requested id has one.
    /// </summary>
    internal class ZJobPlayerStatusGetMultiple : ZPlayerIoJobParallel<ZJobPlayerStatusGetMultiple.Ans>
    {
        readonly string[] _playersId;
        readonly Client _client;

        public ZJobPlayerStatusGetMultiple(string[] playersId, Client client)
        {
            _playersId = playersId;
            _client = client;
        }

        protected override void DoBegin()
        {
            // The fiber is keyed by this method, and DoForceFetch uses the same method to end it.
            ZScriptEgoist<ZScheduleManager>.sharedInstance.BeginFiber(this.CoGetStatus, null);
        }

        protected override void DoForceFetch(ZPlayerIoAnsCode ansCode, out Ans outAns, ref ZIJob restoringJob)
        {
            // Ending the fiber first stops CoGetStatus from calling Fetch after the forced answer.
            ZScriptEgoist<ZScheduleManager>.sharedInstance.TryEndFiber(this.CoGetStatus);

            // A forced answer carries no entries and no error, only the given code.
            outAns = new Ans(null, ansCode, null);
        }

        IEnumerator CoGetStatus(object param)
        {
            ZPlayerIoJobDbLoadKeys loadObjects = new ZPlayerIoJobDbLoadKeys(_client, ZPlayerIoKey.tablePlayerStatus, _playersId);
            yield return BeginAndWaitJob(loadObjects);

            if (loadObjects.isSuccessful)
            {
                Dictionary<string, ZPlayerStatusEntry> statusEntries = new Dictionary<string, ZPlayerStatusEntry>();
                // One entry is produced for each key the load job returns, including keys whose
                // object is null.
                foreach (KeyValuePair<string, DatabaseObject> dbObjectIt in loadObjects.ans.dbObjects)
                {
                    DatabaseObject dbObject = dbObjectIt.Value;
                    // Default for a missing object or missing field: Offline, with the minimum
                    // time.
                    ZPlayerStatusEntry entry = new ZPlayerStatusEntry(ZPlayerStatus.Offline, DateTime.MinValue);
                    // Both the status and its time are needed; an object that has only one of them
                    // keeps the default.
                    if (dbObject != null && dbObject.Contains(ZPlayerIoKey.fieldPlayerStatusPlayerStatus) && dbObject.Contains(ZPlayerIoKey.fieldPlayerStatusUpdateTime))
                    {
                        // The stored integer is cast to ZPlayerStatus without checking its range.
                        entry = new ZPlayerStatusEntry((ZPlayerStatus)dbObject.GetInt(ZPlayerIoKey.fieldPlayerStatusPlayerStatus), dbObject.GetDateTime(ZPlayerIoKey.fieldPlayerStatusUpdateTime));
                    }
                    // Assigning through the indexer means a repeated key overwrites the earlier
                    // entry instead of throwing.
                    statusEntries[dbObjectIt.Key] = entry;
                }
                Fetch(new Ans(statusEntries, ZPlayerIoAnsCode.Ok, null));
            }
            else
            {
                // A failed load passes on the load job's own code and error.
                Fetch(new Ans(null, loadObjects.ans.code, loadObjects.ans.error));
            }
        }

        public class Ans : ZPlayerIoAns
        {
            /// <summary>
            /// Keyed by player id; null when the job failed or was forced.
            /// </summary>
            public Dictionary<string, ZPlayerStatusEntry> statusEntries;

            public Ans(Dictionary<string, ZPlayerStatusEntry> statusEntries, ZPlayerIoAnsCode code, PlayerIOError error) : base(code, error)
            {
                this.statusEntries = statusEntries;
            }
        }
    }
}
