/*
 * Off-screen pointer for one target. Each frame it projects the target's world position from the
 * main camera into the HUD camera's world space and then into the HUD conductor's local space.
 * When that point falls inside the padded HUD rectangle, the icon is hidden. Otherwise the icon is
 * shown, turned toward the point and moved to the position that ZRect.ClipPoint returns for the
 * rectangle. Setup assigns the target and its sprite, and Start must run before Update because it
 * caches the camera, the conductor and the rectangle.
 */
using UnityEngine;
using JalriNor.Unity3d;
using JalriNor.Model;

/// <summary>
/// 用于根据 virtual position  来控制 位置指示器
/// </summary>
class ZGDfiHudCursor : MonoBehaviour
{
	/// <summary>
	/// Set by Setup when the controller spawns the cursor; SerializeField lets it also be assigned
	/// in the editor.
	/// </summary>
	[SerializeField]
	ZGDfiHudCursorTarget _target;
	public UISprite icon;
	
	Camera _hudCamera;
	ZGDfiHudConductor _hudConductor;
	Rect _hudRect;
	public Vector2 screenPadding = Vector2.zero;

	public ZGDfiHudCursorTarget target
	{
		get { return _target;}
	}

	void Awake()
	{
	}
	
	// Use this for initialization
	void Start()
	{
		// virtual position 由 camera 吐出 
		_hudCamera = UGameObjectExt.FindCameraForLayer(this.gameObject.layer);

		ZGDfiHudCursorPaddingController padding = GetComponent<ZGDfiHudCursorPaddingController>();
		if (padding != null)
		{
			screenPadding = (Vector2)padding.GetPosition();
		}

		_hudConductor = ZGDfiHudConductor.Find();

		// Width and height are the UI size minus the padding, with the origin at 0; a 960 by 640
		// UI with padding (40, 20) gives a 920 by 620 rectangle.
		_hudRect = new Rect(0f, 0f, _hudConductor.uiSize.x - screenPadding.x, _hudConductor.uiSize.y - screenPadding.y);
	}

	void Update()
	{
		Vector2 screenTarget = (Vector2)Camera.main.WorldToScreenPoint(_target.transform.position);

		// Turns the screen point back into world space through the HUD camera, then into the
		// conductor's local space.
		Vector2 hudCameraPoint = _hudCamera.ScreenToWorldPoint(screenTarget);

		Vector2 hudLocalPoint = (Vector2)_hudConductor.transform.InverseTransformPoint(hudCameraPoint);
		// Shifted by ZRect.CC of the rectangle so it can be tested against _hudRect; the same
		// offset is removed again after clipping.
		Vector2 hudLocalPointInCC = hudLocalPoint + ZRect.CC(_hudRect);
		if (_hudRect.Contains(hudLocalPointInCC))
		{
			// The activeInHierarchy checks avoid calling SetActive every frame with an unchanged
			// state.
			if (icon.gameObject.activeInHierarchy)
			{
				icon.gameObject.SetActive(false);
			}
		}
		else
		{
			if (!icon.gameObject.activeInHierarchy)
			{
				icon.gameObject.SetActive(true);
			}


			// Angle of the local point around the conductor's origin; (0, 5) gives 90 degrees and
			// (-3, 0) gives 180.
			float angle = Mathf.Atan2(hudLocalPoint.y, hudLocalPoint.x);
			float angleInDeg = angle * Mathf.Rad2Deg;
			icon.transform.localEulerAngles = new Vector3(0f, 0f, angleInDeg);


			Vector2 clipPos = ZRect.ClipPoint(_hudRect, hudLocalPointInCC);
			Vector2 clipPosInCC = clipPos - ZRect.CC(_hudRect);
			icon.transform.position = _hudConductor.transform.TransformPoint(clipPosInCC);
		}
	}

	public void Setup(ZGDfiHudCursorTarget target)
	{
		_target = target;

		ZGDfiActor actor = _target.GetComponent<ZGDfiActor>();
		ZGDfiDummy dummy = _target.GetComponent<ZGDfiDummy>();

		// Actors are checked before dummies, and a target with neither component keeps the icon's
		// current sprite.
		if (actor != null)
		{
			if (actor.player != null)
			{
				icon.spriteName = ZGDfiHudUtility.GetIconNameForActorCursor(actor.player);
			}
			else
			{
				icon.spriteName = ZGDfiHudUtility.GetIconNameForActorCursorDefault();
			}
		}
		else if (dummy != null)
		{
			icon.spriteName = ZGDfiHudUtility.GetIconNameForDummyCursor();
		}
		else
		{
		}
	}
}
