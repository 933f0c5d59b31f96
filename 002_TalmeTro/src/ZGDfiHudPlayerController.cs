/*
 * Creates one ZGDfiHudPlayerView per connected player, keyed by slot index. Each view is placed at
 * a fixed position chosen by its slot. Start publishes this instance as sharedInstance, adds views
 * for players already connected, then follows connect and disconnect events. Each view is told
 * whether its player is local, and SetViewVisible lets callers show or hide a slot's view later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using JalriNor.Skeleton;
using JalriNor.Unity3d;

internal class ZGDfiHudPlayerController : MonoBehaviour
{
	public static ZGDfiHudPlayerController sharedInstance = null;

	public ZGDfiHudPlayerView prefabPlayerView;

	private ZGDfiGpModuleStaff _moduleStaff;

	public bool shouldShowViewOnAdd = true;

	private Dictionary<int, ZGDfiHudPlayerView> _dictPlayerViews = new Dictionary<int, ZGDfiHudPlayerView>();

	/// <summary>
	/// There are four fixed slot positions, ordered left to right. A slot index outside 0 to 3
	/// throws IndexOutOfRangeException in PositionForSlotIndex.
	/// </summary>
	private static Vector2[] _viewPositions = new Vector2[4]
	{
		new Vector2(-380f, -40f),
		new Vector2(-160f, -40f),
		new Vector2(160f, -40f),
		new Vector2(380f, -40f)
	};

	private void Start()
	{
		sharedInstance = this;
		_moduleStaff = ZScriptController<ZGDfiGpController>.Find().GetModule<ZGDfiGpModuleStaff>();
		foreach (ZGDfiPlayer value in _moduleStaff.players.Values)
		{
			if (value.isConnected)
			{
				bool isLocalPlayer = _moduleStaff.GetIsPlayerLocal(value);
				PlayerViewAdd(value, isLocalPlayer);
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

	public void SetViewVisible(int playerSlotIndex, bool isVisible)
	{
		// Throws KeyNotFoundException for a slot that never had a view added.
		ZGDfiHudPlayerView playerView = _dictPlayerViews[playerSlotIndex];
		playerView.gameObject.SetActive(isVisible);
	}

	private void PlayerViewAdd(ZGDfiPlayer player, bool isLocalPlayer)
	{
		ZGDfiHudPlayerView playerView = UnityEngine.Object.Instantiate(prefabPlayerView) as ZGDfiHudPlayerView;
		playerView.SetupWithPlayer(player, isLocalPlayer);
		// The indexer assignment overwrites any entry already stored for this slot instead of
		// throwing.
		_dictPlayerViews[player.slotIndex] = playerView;
		playerView.transform.parent = base.transform;
		playerView.transform.LocalReset();
		playerView.transform.localPosition = PositionForSlotIndex(player.slotIndex);
		// The view is created active first and then deactivated when shouldShowViewOnAdd is false,
		// so its position is set either way.
		if (!shouldShowViewOnAdd)
		{
			playerView.gameObject.SetActive(false);
		}
	}

	private void PlayerViewRemove(ZGDfiPlayer player)
	{
		UnityEngine.Object.Destroy(_dictPlayerViews[player.slotIndex].gameObject);
	}

	private void OnPlayerConnect(ZGDfiPlayer player)
	{
		bool isLocalPlayer = _moduleStaff.GetIsPlayerLocal(player);
		PlayerViewAdd(player, isLocalPlayer);
	}

	private void OnPlayerDisconnect(ZGDfiPlayer player)
	{
		PlayerViewRemove(player);
	}

	private Vector2 PositionForSlotIndex(int slotIndex)
	{
		Vector2 result = _viewPositions[slotIndex];
		return result;
	}
}
