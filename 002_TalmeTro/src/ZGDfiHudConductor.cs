/*
 * Gives the HUD's UIRoot object a shared home for HUD parts. Find locates it by object name, and
 * AddModule reparents module objects under the "modules" child. hudCamera exposes the "camera"
 * child, and uiSize gives the screen size in the modules container's units. That size is computed
 * once in Awake, so later reads return the value from startup.
 */
using UnityEngine;
using System;
using JalriNor.Unity3d;

[RequireComponent(typeof(UIRoot))]
class ZGDfiHudConductor : MonoBehaviour {
	[Serializable]
	public class Context {
		public ZGDfiHudIndicatorController	prefabIndicatorController;
		public ZGDfiHudMessageController	prefabMessageController;
		public ZGDfiHudPlayerController	prefabPlayerController;
		public ZGDfiHudTimerController		prefabTimerController;
		public ZGDfiHudCursorController		prefabCursorController;
	}

	public Context	context;

	private Camera	_hudCamera;
	private Transform	_trContainerModules;
	private UIRoot	_uiRoot;
	private Vector2	_uiSize;

	private void Awake() {
		_hudCamera = gameObject.FindChildRecursively<Camera>("camera");
		_trContainerModules = gameObject.FindChildRecursively<Transform>("modules");
		_uiRoot = GetComponent<UIRoot>();
		// Runs last because ComputeUiSize reads both _uiRoot and _trContainerModules.
		_uiSize = ComputeUiSize();
	}

	public Camera hudCamera {
		get {
			return _hudCamera;
		}
	}

	public Vector2 uiSize {
		get {
			return _uiSize;
		}
	}

	public static ZGDfiHudConductor Find() {
		// GameObject.Find returns null when no active object named "!hud" exists, and the
		// GetComponent call on it then throws.
		GameObject goHudConductor = GameObject.Find("!hud");
		ZGDfiHudConductor hudConductor = goHudConductor.GetComponent<ZGDfiHudConductor>();
		return hudConductor;
	}

	public void AddModule(GameObject goModule) {
		goModule.transform.parent = _trContainerModules;
		goModule.transform.LocalReset();
	}

	private Vector2 ComputeUiSize() {
		Vector2 uiSize = Vector2.zero;
		// Example: activeHeight 720 on a 1920x1080 screen gives a rate of 0.667 and a size of
		// 1280x720 before scaling.
		float rateScreenHeight = (float)_uiRoot.activeHeight / (float)Screen.height; 
		uiSize.x = (float)Screen.width * rateScreenHeight;
		uiSize.y = (float)Screen.height * rateScreenHeight;

		Vector3 mult = Vector3.zero;
		// Converts from root units to container units; with equal lossy scales every factor is 1
		// and the size is unchanged.
		mult.x = _uiRoot.transform.lossyScale.x / _trContainerModules.lossyScale.x;
		mult.y = _uiRoot.transform.lossyScale.y / _trContainerModules.lossyScale.y;
		mult.z = _uiRoot.transform.lossyScale.z / _trContainerModules.lossyScale.z;

		uiSize = Vector2.Scale(uiSize, mult);
		
		uiSize.x = Mathf.Round(uiSize.x);
		uiSize.y = Mathf.Round(uiSize.y);
		
		return uiSize;
	}
}
