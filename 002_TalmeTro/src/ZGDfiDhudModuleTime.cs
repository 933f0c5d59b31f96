/*
 * Adds a Time submenu for the ZTimeManager: a switch for dev sync, a switch that runs a
 * once-per-second clock comparison coroutine, and a button that shows the manager's sync state and
 * its current time beside the device's UTC time in an alert.
 */
using UnityEngine;
using System.Collections;
using JalriNor.Skeleton;
using JalriNor.UnityAux;
using TalmeTro;
using System;

internal class ZGDfiDhudModuleTime : ZGDfiDhudModule
{
    protected override void DoSetup()
    {
        dhudController.AddSwitch("Time/Dev sync", SetIsDevSyncEnabled, JalriNor.Global.ZTimeManager.sharedInstance.isDevSyncEnabled, null);
        dhudController.AddSwitch("Time/Time test", SetTimeTestEnabled, false, null);
        dhudController.AddButton("Time/Show state", ShowTimeStateAlert, null);
    }

    private void SetIsDevSyncEnabled(bool isEnabled, object context)
    {
        JalriNor.Global.ZTimeManager.sharedInstance.SetIsDevSyncEnabled(isEnabled);
    }

    private void SetTimeTestEnabled(bool isEnabled, object context)
    {
        // The coroutine is started and stopped by name, because StopCoroutine with a string only
        // stops coroutines started with that same string.
        if (isEnabled) { base.StartCoroutine("CoTimeTest"); }
        else { base.StopCoroutine("CoTimeTest"); }
    }

    private void ShowTimeStateAlert(object context)
    {
        bool isSynced = JalriNor.Global.ZTimeManager.sharedInstance.isSynced;
        bool isSyncing = JalriNor.Global.ZTimeManager.sharedInstance.isSyncing;
        bool isDevSyncEnabled = JalriNor.Global.ZTimeManager.sharedInstance.isDevSyncEnabled;
        DateTime tt = JalriNor.Global.ZTimeManager.sharedInstance.nowUtc;
        DateTime ll = DateTime.UtcNow;
        string formatDate = "yyyy-MM-dd";
        string formatTime = "hh:mm:ss.fff";
        // Flags print as 1 or 0, e.g. snc=1,sncing=0,dev=1; dates and then times follow in synced,
        // local order, and hh is the 12-hour clock, so 14:05 reads 02:05.
        string devInfo = string.Format("snc={0},sncing={1},dev={2}\nsnc={3}\nlcl={4}\nsnc={5}\nlcl={6}", 
            Convert.ToInt32(isSynced), Convert.ToInt32(isSyncing), Convert.ToInt32(isDevSyncEnabled), 
            tt.ToString(formatDate), ll.ToString(formatDate), tt.ToString(formatTime), ll.ToString(formatTime));

        var job = new ZGDfiJobShowAlert(ZLocUtility.DevString("TimeManager state"), ZLocUtility.DevString(devInfo), -1, false,
            ZLocUtility.DevString("Ok"));
        job.Begin();
    }

    private IEnumerator CoTimeTest()
    {
        float unityTimeStart = Time.realtimeSinceStartup;
        DateTime systemTimeStart = DateTime.Now;
        while (true)
        {
            yield return new WaitForSeconds(1);
            float unityTimeCur = Time.realtimeSinceStartup;
            DateTime systemTimeCur = DateTime.Now;
            // Elapsed time on both clocks since the start; e.g. 60.0 s of real time against 60.2 s
            // of system time gives a difference of -0.2.
            float unityDt = unityTimeCur - unityTimeStart;
            float systemDt = (float) (systemTimeCur - systemTimeStart).TotalSeconds;
            float diffDt = unityDt - systemDt;
        }
    }
}
