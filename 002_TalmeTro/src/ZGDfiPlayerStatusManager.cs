using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JalriNor;
using JalriNor.Global;
using JalriNor.Skeleton;
using TalmeTro;
using TalmeTro.PlayerIo;

/// <summary>
/// The player's presence for friends: a stack of statuses pushed by their owners (the menu, a
/// match), the last pushed one counting, Offline with none. While a registered player is logged in
/// it is written to the PlayerStatus table every ZConst.playerStatusUpdatePeriod seconds.
/// </summary>
class ZGDfiPlayerStatusManager : ZScriptGlob<ZGDfiPlayerStatusManager>
{
	readonly List<KeyValuePair<object, ZPlayerStatus>> _statuses = new List<KeyValuePair<object, ZPlayerStatus>>();

	/// <summary>
	/// An owner holds one status: pushing again replaces its earlier one.
	/// </summary>
	public void PushPlayerStatus(object owner, ZPlayerStatus status)
	{
		PopPlayerStatus(owner);
		_statuses.Add(new KeyValuePair<object, ZPlayerStatus>(owner, status));
	}

	public void PopPlayerStatus(object owner)
	{
		_statuses.RemoveAll(item => item.Key == owner);
	}

	protected override void DoPostLoad()
	{
		StartCoroutine(CoPublishPeriodically());
	}

	IEnumerator CoPublishPeriodically()
	{
		while (true) {
			ZGDfiLoginManager loginManager = ZScriptEgoist<ZGDfiLoginManager>.sharedInstance;
			if (loginManager.isLogIn && !loginManager.isGuest) {
				ZPlayerStatus status = _statuses.Count > 0 ? _statuses[_statuses.Count - 1].Value : ZPlayerStatus.Offline;
				yield return StartCoroutine(CoPublish(loginManager.playerId, status));
			}
			yield return new WaitForSeconds(ZConst.playerStatusUpdatePeriod);
		}
	}

	IEnumerator CoPublish(string playerId, ZPlayerStatus status)
	{
		ZJobEnsureRegisteredClient jobEnsureClient = new ZJobEnsureRegisteredClient();
		yield return this.BeginAndWaitJob(jobEnsureClient);
		if (jobEnsureClient.isSuccessful) {
			ZPlayerIoJobDbLoadOrCreate jobLoad = new ZPlayerIoJobDbLoadOrCreate(jobEnsureClient.ans.registeredClient, ZPlayerIoKey.tablePlayerStatus, playerId);
			yield return this.BeginAndWaitJob(jobLoad);
			if (jobLoad.isSuccessful) {
				jobLoad.ans.dbObject.Set(ZPlayerIoKey.fieldPlayerStatusPlayerStatus, (int)status);
				jobLoad.ans.dbObject.Set(ZPlayerIoKey.fieldPlayerStatusUpdateTime, ZScriptEgoist<ZTimeManager>.sharedInstance.nowUtc);
				yield return this.BeginAndWaitJob(new ZPlayerIoJobDbSaveObject(jobLoad.ans.dbObject));
			}
		}
	}
}
