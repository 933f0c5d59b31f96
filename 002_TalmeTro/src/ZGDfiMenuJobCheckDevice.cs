/*
 * Asks the login service whether this player may use this device, and wraps the returned status in
 * an answer that succeeds only for Ok.
 */
using UnityEngine;
using System.Collections;

using JalriNor;
using JalriNor.Skeleton;
using JalriNor.Global;
using JalriNor.Model;
using JalriNor.Unity3d;
using JalriNor.Unity3d.ObjectModel;

using TalmeTro;
using TalmeTro.PlayerIo;

class ZGDfiMenuJobCheckDevice : JalriNor.ZJob<ZGDfiMenuJobCheckDevice.Ans>
{
	private string _playerId;

	private string _deviceId;

	public ZGDfiMenuJobCheckDevice ()
	{
	}

	protected override void DoBegin()
	{
		// The player and device ids are read when the job begins, not when it is constructed.
		_playerId=ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.playerId;
		_deviceId=ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.appUniqueId;
		
		ZScriptEgoist<ZScheduleManager>.sharedInstance.StartCoroutine(CoDoBegin());
	}
	
	private IEnumerator CoDoBegin()
	{
		ZJobLoginCheckDevice quCheckDevice=new ZJobLoginCheckDevice(_playerId, _deviceId);
		quCheckDevice.Begin();
		
		while (!quCheckDevice.isFetched)
		{
			yield return null;
		}
	
		// The status is passed through unchanged, so callers can tell the failure statuses apart.
		Fetch(new Ans(quCheckDevice.ans.status));
	}

	public class Ans : ZAns
	{
		/// <summary>
		/// Defaults to Unavailable, but the constructor always overwrites it.
		/// </summary>
		private ZJobLoginCheckDevice.Status _status=ZJobLoginCheckDevice.Status.Unavailable;

		public Ans(ZJobLoginCheckDevice.Status status)
		{
			_status=status;
		}

		public ZJobLoginCheckDevice.Status status
		{
			get
			{
				return _status;
			}
		}

		public override bool isSuccessful
		{
			get
			{
				// Every status except Ok counts as failure.
				return status==ZJobLoginCheckDevice.Status.Ok;
			}
		}
	}
}
