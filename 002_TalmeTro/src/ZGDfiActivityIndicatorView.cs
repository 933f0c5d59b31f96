/*
 * Builds a loading overlay from the "activity_view_indicator" resource prefab. `Create`
 * instantiates it under the popup controller's container, points every child anchor at the popup
 * camera and resets the scale. While shown, `Update` spins the round sprite. `text` reads and
 * writes the static label, and `Show` toggles the object's active state only on change.
 */
using System;
using JalriNor.Unity3d;
using UnityEngine;

public class ZGDfiActivityIndicatorView : MonoBehaviour {
	
	public ZGDfiLabel     lblStaticText;
	public UISlicedSprite sptFace;
	public UISlicedSprite sptRound;

	private bool _isShow   = true;
	private int  _velocity = 200;
	
	// MARK: -
	
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (_isShow) {
			// At the default 200 degrees per second a full turn takes 1.8 seconds.
			sptRound.transform.Rotate(Vector3.back, _velocity * Time.deltaTime);
		}
	}
	
	// MARK: - Properties

	public string text {
		get {
			return lblStaticText.text;
		}
		
		set {
			lblStaticText.text = value;
		}
	}
	
	public int velocity {
		get {
			return _velocity;
		}
		
		set {
			_velocity = value;
		}
	}
	
	// MARK: -
	
	public static ZGDfiActivityIndicatorView Create () {
		GameObject prefab = (GameObject)Resources.Load("activity_view_indicator");
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
		go.name = "activity_view_indicator";
		ZGDfiActivityIndicatorView activityView = go.GetComponent<ZGDfiActivityIndicatorView>();
		// Setting transform.parent keeps world scale, so the local scale is forced back to one
		// afterwards.
		go.transform.parent = ZGDfiPopupViewController.instance.popupViewContainer.transform;
		
		UIAnchor[] anchors = go.GetComponentsInChildren<UIAnchor>();
		foreach (var anchor in anchors) {
			// Every anchor in the prefab is retargeted, so they position against the popup camera.
			anchor.uiCamera     = ZGDfiPopupViewController.instance.popupViewCamera;
		}

		go.transform.localScale = new Vector3(1, 1, 1);
		
		return activityView;
	}

	public void Show (bool show) {
		if (_isShow == show) {
			return;
		}
		
		_isShow = show;
		// Deactivating the object also stops Update from being called, so the spinning halts.
		gameObject.SetActive(show);
	}

}
