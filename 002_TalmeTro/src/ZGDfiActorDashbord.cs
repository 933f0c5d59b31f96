/*
 * Draws a HUD panel that follows one player's actor on screen. Each LateUpdate it sets the health
 * and rage bars, projects the actor's world position through the main camera into the HUD camera's
 * space, and moves itself there plus dashbordOffset. When the projected point falls outside the
 * padded HUD rectangle, a pointer icon is shown instead. The pointer is rotated toward the actor
 * and pinned to the rectangle's edge. Start must run after player is assigned, since it attaches
 * the status strip and picks the icons from that player. Assigning displayMask turns the icon and
 * bars on or off.
 */
using UnityEngine;
using System.Linq;

using JalriNor.Model;
using JalriNor.UnityAux;


internal class ZGDfiActorDashbord : MonoBehaviour {
	private DisplayMask _displayMask = new DisplayMask();
	public ZGDfiActorIndicator indicatorHealth;
	public ZGDfiActorIndicator indicatorRage;
	public ZGDfiActorStatus status;
	public UISprite iconPointer;
	public UISprite iconPlayer;
	private ZGDfiPlayer _player;
	public Vector2 dashbordOffset = Vector2.zero;
	private Camera _hudCamera;
	private ZGDfiHudConductor _hudConductor;
	private Rect _hudRect;
	public Vector2 pointerScreenPadding = Vector2.zero;



	public ZGDfiPlayer player {
		get { return _player; }
		set { _player = value; }
	}



	// From Monobehavior

	private void Start() {
		// player must already be set here, because _player.actor is read with no null check.
		status.Attach(_player.actor);

		iconPointer.spriteName = ZGDfiHudUtility.GetIconNameForPoiner(_player);
		iconPlayer.spriteName = ZGDfiHudUtility.GetIconNameForPlayer(_player);

		_hudCamera = gameObject.layer.FindCameraForLayer();
		_hudConductor = ZGDfiHudConductor.Find();
		// The rectangle runs from the origin to the UI size minus the padding on each axis, so the
		// pointer stays pointerScreenPadding away from the far edges.
		_hudRect = new Rect(
			0f, 
			0f, 
			_hudConductor.uiSize.x - pointerScreenPadding.x, 
			_hudConductor.uiSize.y - pointerScreenPadding.y
		);
	}

	private void LateUpdate() {
		// Bar values are fractions: current hit points over the actor's maximum, and rage over a
		// fixed 100.
		indicatorHealth.value = _player.actor.aspectHealth.curHpCount / _player.actor.maxHp;
		indicatorRage.value = _player.actor.aspectRage.rageCount / 100f;

		Vector2 screenPointPosition = Camera.mainCamera.WorldToScreenPoint(_player.actor.transform.position);
		// Converts the main camera's screen point into the HUD camera's world space so the panel
		// can be placed in the HUD scene.
		Vector2 screenPointPosition2d = _hudCamera.ScreenToWorldPoint(screenPointPosition);

		Vector2 localScreenPointPosition = 
			_hudConductor.transform.InverseTransformPoint(screenPointPosition2d);
		// The in-bounds test and the clipping below use this shifted point, while the rotation
		// uses the unshifted local point.
		var localScreenPointPosition2 = localScreenPointPosition + _hudRect.CC();

		transform.position = screenPointPosition2d + dashbordOffset;

		// Actor on screen: only the pointer is hidden; the panel itself was already moved to the
		// actor.
		if(_hudRect.Contains(localScreenPointPosition2)) { 
			// Reads the active flag first so SetActiveRecursively runs only when the state
			// actually changes, not every frame.
			if(iconPointer.gameObject.active) { 
				iconPointer.gameObject.SetActiveRecursively(false);
			}
		} else { 
			if(!iconPointer.gameObject.active) { 
				iconPointer.gameObject.SetActiveRecursively(true);
			}

			// Angle from the conductor's local origin to the actor, turned into degrees about Z; a
			// point at (0, 10) gives 90.
			float atanRes = Mathf.Atan2(localScreenPointPosition.y, localScreenPointPosition.x);
			float fixedAtanRes = atanRes * Mathf.Rad2Deg;
			iconPointer.transform.localEulerAngles = new Vector3(0, 0, fixedAtanRes);

			// Clips the shifted point into the rectangle, takes back the same shift, and converts
			// it to world space, so the pointer sits on the edge in the actor's direction.
			var clippedLocalScreenPointPosition = _hudRect.ClipPoint(localScreenPointPosition2);
			var newLocalScreenPointPosition = clippedLocalScreenPointPosition - _hudRect.CC();
			iconPointer.transform.position = 
				_hudConductor.transform.TransformPoint(newLocalScreenPointPosition);
		}
	}



	// Presentation

	[System.Serializable]
	public class DisplayMask {
		public bool showIcon = true;
		public bool showHp = true;
		public bool showRage = true;
	}

	/// <summary>
	/// Runs only from the displayMask setter, so the default all-true mask is never applied until a
	/// mask is assigned.
	/// </summary>
	private void ResetupView() {
		indicatorHealth.gameObject.SetActiveRecursively(displayMask.showHp);
		indicatorRage.gameObject.SetActiveRecursively(displayMask.showRage);
		iconPlayer.gameObject.SetActiveRecursively(displayMask.showIcon);
	}

	public DisplayMask displayMask {
		get { return _displayMask; }
		set { 
			_displayMask = value; 
			ResetupView();
		}
	}
}
