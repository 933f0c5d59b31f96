/*
 * Gives the current UTC time from one server sync plus the Unity real time passed since it,
 * falling back to the device clock while unsynced. From DoPostLoad on, CoGlobalSyncLoop calls
 * TryStartSync every 10 seconds, which starts CoSyncTime only while neither synced nor syncing.
 * Resuming from pause or toggling dev sync drops the sync and starts again. With dev sync enabled
 * the device clock is accepted at once.
 */
using System;
using System.Collections;
using UnityEngine;
using JalriNor;
using JalriNor.Global;
using JalriNor.Skeleton;

namespace JalriNor.Global;

public class ZTimeManager : ZScriptGlob<ZTimeManager>
{
    //
    // constants
    
    private const float _timeSyncThreshold = 3;
    private const float _globalSyncInterval = 10;
    /// <summary>
    /// A quarter of the request duration is added to the server time: a 2 s request adds 0.5 s.
    /// </summary>
    private const float _delayCorrectionFactor = 0.25f;


    //
    // state
    
    private bool _isSynced;
    private bool _isSyncing;
    private bool _isDevSyncEnabled;

    //
    // params

    private DateTime _syncInetDateTimeUtc;
    private float _syncUnityTime;

    //
    // MonoBehaviour

    private void OnApplicationPause(bool isPaused)
    {
        if (isPaused == false)  // resuming
        {
            // if resuming before global sync then the sync must be stopped and retriggered
            TryStopSync();
            // Cleared so TryStartSync does start a new sync; nowUtc uses the device clock
            // meanwhile.
            _isSynced = false;
            TryStartSync();
        }
    }

    //
    // MonoBehaviour

    protected override void DoPostLoad()
    {
        StartCoroutine(CoGlobalSyncLoop());
    }

    //
    // public API

    public bool isSynced { get { return _isSynced; } }

    public bool isSyncing { get { return _isSyncing; } }

    public bool isDevSyncEnabled { get { return _isDevSyncEnabled; } }
    
    public DateTime nowUtc
    {
        get
        {
            if (_isSynced == false)
                return DateTime.UtcNow;
            
            // Example: synced to 12:00:00 at real time 100 s and read at 130 s, this gives
            // 12:00:30.
            float dt = Time.realtimeSinceStartup - _syncUnityTime;
            return _syncInetDateTimeUtc.AddSeconds(dt);
        }
    }

    public DateTime now { get { return nowUtc.ToLocalTime(); } }
    
    public void SetIsDevSyncEnabled(bool isEnabled)
    {
        if (_isDevSyncEnabled != isEnabled)
        {
            _isDevSyncEnabled = isEnabled;
            TryStopSync();
            _isSynced = false;
            TryStartSync();
        }
    }

    //
    // private

    /// <summary>
    /// Accepts the synced UTC time
    /// </summary>
    private void AcceptSync(DateTime dateTimeUtc)
    {
        _isSynced = true;

        _syncInetDateTimeUtc = dateTimeUtc;
        _syncUnityTime = Time.realtimeSinceStartup;
    }

    private void TryStopSync()
    {
        if (_isSyncing)
        {
            // Stopping by name matches TryStartSync starting it by name; the flag is reset here
            // because a stopped coroutine never reaches its last line.
            StopCoroutine("CoSyncTime");
            _isSyncing = false;
        }
    }

    private void TryStartSync()
    {
        if (_isSynced == false && _isSyncing == false)
        {
            if (_isDevSyncEnabled)
                AcceptSync(DateTime.UtcNow);
            else
                StartCoroutine("CoSyncTime");
        }
    }


    //
    // coroutines
    
    private IEnumerator CoSyncTime()
    {
        // Set before the first yield, so it is already true when StartCoroutine returns.
        _isSyncing = true;

        while (true)
        {
            // get gmt time from our webserver
            DateTime timeBegin = DateTime.UtcNow;
            ZJobGetRealTime jobGetRealTime = ZJobGetRealTime.CreateForGmt();
            jobGetRealTime.Begin(); while (jobGetRealTime.isFetched == false) yield return null;
            
            // if fails then give up
            if (jobGetRealTime.ans.isSuccessful == false)
                break;

            // if could not sync in accepted time interval then retry
            DateTime timeEnd = DateTime.UtcNow;
            float dtElapsed = (float)((timeEnd - timeBegin).TotalSeconds);
            ZDebug.Warning(dtElapsed <= _timeSyncThreshold, "Sync duration is above threshold: {0}, {1}, {2}", dtElapsed, timeBegin, timeEnd);
            // Over 3 s the answer is dropped and the loop asks again; a failed answer instead ends
            // the coroutine unsynced, and the global loop retries later.
            if (dtElapsed <= _timeSyncThreshold)
            {
                DateTime syncedTime = jobGetRealTime.ans.dateTime;
                DateTime correctedTime = syncedTime.AddSeconds(dtElapsed * _delayCorrectionFactor);
                AcceptSync(correctedTime);
                break;
            }
        }

        _isSyncing = false;
    }

    private IEnumerator CoGlobalSyncLoop()
    {
        while (true)
        {
            TryStartSync();
            yield return new WaitForSeconds(_globalSyncInterval);
        }
    }
}
