/*
 * Adds DHUD switches for the developer log: one to show or hide the log when a log controller is
 * assigned, and one per ZDebug log stream, including streams registered later, each turning that
 * stream's display on or off.
 */
using UnityEngine;
using JalriNor;

/// <summary>
/// Module exposing log settings to DHUD.
/// </summary>
internal class ZGDfiDhudModuleLog : ZGDfiDhudModule
{
	public ZGDfiDevLogController logController;
	
	protected override void DoSetup ()
	{
		if (logController != null)
        {
			dhudController.AddSwitch("Log/Show log", (xVal, xContext) => { logController.ChangeIsShown(xVal); },
				logController.isShown, null);
		}
		
		foreach (string logStream in ZDebug.logStreams)
        {
			AddLogStream(logStream);
		}
		
		ZDebug.eventLogStreamAdd += OnLogStreamAdd;
	}
	
	void OnDestroy ()
	{
		ZDebug.eventLogStreamAdd -= OnLogStreamAdd;
	}
	
	private void OnLogStreamAdd (string logStream)
	{
		// Late streams are added only once the root menu exists, since item paths are resolved
		// from it.
		if (dhudController.isDhudMenuExist)
        {
			AddLogStream(logStream);
		}
	}
	
	private void OnLogStreamSwitch (bool isDisplayed, object context)
	{
		string logStream = (string) context;
		// The switch context carries the stream name given in AddLogStream.
		ZDebug.LogSetDisplayedStream(logStream, isDisplayed);
	}
	
	private void AddLogStream (string logStream)
	{
		bool isDisplayed = ZDebug.IsLogStreamDisplayed(logStream);
		dhudController.AddSwitch("Log/Streams/" + logStream, OnLogStreamSwitch, isDisplayed, logStream);
	}
}
