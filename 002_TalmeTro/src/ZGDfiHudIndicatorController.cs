/*
 * Keeps one ZGDfiHudActorDashbord per connected player, keyed by slot index. Start publishes this
 * instance as sharedInstance, builds dashboards for players already connected, then follows
 * connect and disconnect events until it is destroyed. New dashboards are parented under this
 * object with their local transform reset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JalriNor.Skeleton;
using JalriNor.Unity3d;

internal class ZGDfiHudIndicatorController : MonoBehaviour
{
	public static ZGDfiHudIndicatorController sharedInstance = null;

	public GameObject prefabActorDashboard;

	public Vector3 dashbordOffset = Vector3.zero;

	private IDictionary<int, ZGDfiHudActorDashbord> _dashboards = new Dictionary<int, ZGDfiHudActorDashbord>();

	private void Start()
	{
		sharedInstance = this;
		ZGDfiGpModuleStaff module = ZScriptController<ZGDfiGpController>.Find().GetModule<ZGDfiGpModuleStaff>();
		foreach (ZGDfiPlayer value in module.players.Values)
		{
			if (value.isConnected)
			{
				AddDashboard(value);
			}
		}
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventPlayerConnect += OnPlayerConnect;
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventPlayerDisconnect += OnPlayerDisconnect;
	}

	private void OnDestroy()
	{
		if (ZScriptEgoist<ZGDfiEventDispatcher>.hasInstance)
		{
			ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventPlayerConnect -= OnPlayerConnect;
			ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventPlayerDisconnect -= OnPlayerDisconnect;
		}
	}

	public ZGDfiHudActorDashbord GetDashboard(int slotIndex)
	{
		// An indexer read, so asking for a slot that has no dashboard throws KeyNotFoundException.
		ZGDfiHudActorDashbord result = _dashboards[slotIndex];
		return result;
	}

	private void AddDashboard(ZGDfiPlayer player)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(prefabActorDashboard) as GameObject;
		ZGDfiHudActorDashbord dashboard = gameObject.GetComponent<ZGDfiHudActorDashbord>();
		// The player is assigned before the new dashboard's Start runs, which that Start requires.
		// Adding a second dashboard for an occupied slot makes Dictionary.Add throw.
		dashboard.player = player;
		_dashboards.Add(player.slotIndex, dashboard);
		gameObject.transform.parent = base.transform;
		gameObject.transform.LocalReset();
	}

	private void RemoveDashboard(ZGDfiPlayer player)
	{
		// Unity's overloaded null check also treats an already destroyed dashboard as null, so a
		// torn-down object is not destroyed twice.
		if (_dashboards[player.slotIndex] != null && _dashboards[player.slotIndex].gameObject != null)
		{
			UnityEngine.Object.Destroy(_dashboards[player.slotIndex].gameObject);
		}
		_dashboards.Remove(player.slotIndex);
	}

	private void OnPlayerConnect(ZGDfiPlayer player)
	{
		AddDashboard(player);
	}

	private void OnPlayerDisconnect(ZGDfiPlayer player)
	{
		RemoveDashboard(player);
	}
}
