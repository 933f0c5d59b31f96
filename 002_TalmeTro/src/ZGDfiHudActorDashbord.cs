/*
 * Shows one player's floating HUD dashboard: health and rage bars, status icons, a player icon and
 * a marker for local players. Start attaches the status row to the player's actor and subscribes
 * to local-player changes. OnDestroy unsubscribes. Each frame, Update feeds the bars and moves the
 * dashboard to follow the actor on screen. Assigning displayMask toggles which parts are shown.
 */
using System;
using UnityEngine;
using JalriNor.Skeleton;
using JalriNor.Unity3d;

internal class ZGDfiHudActorDashbord : MonoBehaviour
{
	[Serializable]
	public class DisplayMask
	{
		public bool showIcon = true;

		public bool showHp = true;

		public bool showRage = true;
	}

	public ZGDfiHudActorIndicator indicatorHealth;

	public ZGDfiHudActorIndicator indicatorRage;

	public ZGDfiHudActorStatus status;

	public UISprite iconPlayer;

	public UISprite iconIsLocal;

	private ZGDfiGpModuleStaff _moduleStaff;

	private bool _isLocal;

	private ZGDfiPlayer _player;

	private Camera _hudCamera;

	private ZGDfiHudConductor _hudConductor;

	private Rect _hudRect;

	public Vector2 dashbordOffset = Vector2.zero;

	public Vector2 pointerScreenPadding = Vector2.zero;

	private DisplayMask _displayMask = new DisplayMask();

	/// <summary>
	/// Start dereferences _player, so the player property must be set before Start runs.
	/// ZGDfiHudIndicatorController does this right after instantiating the prefab.
	/// </summary>
	private void Start()
	{
		status.Attach(_player.actor);
		iconPlayer.spriteName = ZGDfiHudUtility.GetIconNameForPlayer(_player);
		_moduleStaff = ZScriptController<ZGDfiGpController>.Find().GetModule<ZGDfiGpModuleStaff>();
		_isLocal = _moduleStaff.GetIsPlayerLocal(player);
		iconIsLocal.gameObject.SetActive(_isLocal);
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventLocalPlayersChanged += OnLocalPlayersChanged;
		_hudCamera = UGameObjectExt.FindCameraForLayer(gameObject.layer);
		_hudConductor = ZGDfiHudConductor.Find();
		_hudRect = new Rect(0f, 0f, _hudConductor.uiSize.x - pointerScreenPadding.x, _hudConductor.uiSize.y - pointerScreenPadding.y);
	}

	private void OnDestroy()
	{
		_moduleStaff = null;
		if (ZScriptEgoist<ZGDfiEventDispatcher>.hasInstance)
		{
			ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventLocalPlayersChanged -= OnLocalPlayersChanged;
		}
	}

	private void Update()
	{
		// Both ratios are capped at 1, so overflow never widens a bar. Rage is read out of 100, so
		// a rage count of 150 shows as a full bar and 40 shows as 0.4.
		indicatorHealth.value = Mathf.Min(_player.actor.aspectHealth.curHpCount / _player.actor.maxHp, 1f);
		indicatorRage.value = Mathf.Min((float)_player.actor.aspectRage.rageCount / 100f, 1f);
		// The actor's world position is projected to screen space by the main camera, then turned
		// back into world space by the HUD camera. Storing the results in Vector2 drops the z
		// component before the offset is added.
		Vector2 screenPoint = Camera.main.WorldToScreenPoint(_player.actor.transform.position);
		Vector2 hudPoint = _hudCamera.ScreenToWorldPoint(screenPoint);
		base.transform.position = hudPoint + dashbordOffset;
	}

	public ZGDfiPlayer player
	{
		get
		{
			return _player;
		}
		set
		{
			_player = value;
		}
	}

	public DisplayMask displayMask
	{
		get
		{
			return _displayMask;
		}
		set
		{
			_displayMask = value;
			ResetupView();
		}
	}

	private void ResetupView()
	{
		iconIsLocal.gameObject.SetActive(_displayMask.showIcon && _isLocal);
		indicatorHealth.gameObject.SetActive(_displayMask.showHp);
		indicatorRage.gameObject.SetActive(_displayMask.showRage);
		iconPlayer.gameObject.SetActive(_displayMask.showIcon);
	}

	private void OnLocalPlayersChanged()
	{
		bool isPlayerLocal = ZScriptController<ZGDfiGpController>.Find().GetModule<ZGDfiGpModuleStaff>().GetIsPlayerLocal(_player);
		iconIsLocal.gameObject.SetActive(isPlayerLocal);
	}
}
