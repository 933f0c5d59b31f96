/*
 * Scene-wide holder for popups: Awake publishes itself in the static instance, finds the
 * popup_view_container child, and resolves the camera whose layer popups use.
 */
using UnityEngine;
using JalriNor.Skeleton;

internal class ZGDfiPopupViewController : MonoBehaviour {
    public Camera popupViewCamera;
	public static ZGDfiPopupViewController instance;

	private Transform _popupViewContainer;

	public void Awake() {
		// The last instance to run Awake holds the static slot.
		instance = this;

		_popupViewContainer = transform.Find("popup_view_container");

		InitCamera();
	}

	private void InitCamera() {
		if (popupViewCamera == null) {
			// An inspector-assigned camera is kept; otherwise the nearest Camera on this object or
			// an ancestor is used.
			popupViewCamera = GetCamera(transform);
		}
	}

	public int popupViewLayer {
		get {
			return popupViewCamera.gameObject.layer;
		}
	}
	
	public Transform popupViewContainer {
		get {
			return _popupViewContainer;
		}
	}

	public bool isPopupExist {
		get {
			// Any child under the container counts as an open popup.
			return _popupViewContainer.childCount > 0;
		}
	}

    #region private
    private Camera GetCamera(Transform tr) {
		// Stays null when the climb passes the root without finding a Camera.
		Camera camera = null;

		if (tr != null) {
    	    var cameraComponent = tr.GetComponent<Camera>();
			camera = cameraComponent == null 
                     ? 
                     GetCamera(tr.transform.parent) 
                     : 
                     cameraComponent;
		}

		return camera;
	}
    #endregion
}
