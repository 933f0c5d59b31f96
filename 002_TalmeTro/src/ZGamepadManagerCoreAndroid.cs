/*
 * Reads gamepads through the current Android activity. The constructor fetches currentActivity
 * from UnityPlayer and passes it gameObjectName together with the handler names UpdateDevicesList
 * and DropAllPlayers. Each query then calls a Java method on that activity, stores the returned
 * array in a field and returns it, so each field holds only the latest result.
 */
using UnityEngine;

public class ZGamepadManagerCoreAndroid : ZGDfiGamepadManager.ZIGamepadManagerCore
{
	// DATA
	private AndroidJavaClass _javaClass;
	private AndroidJavaObject _javaObject;
	private int[] _devicesIds;
	private int[] _buttonStates;
	private float[] _axesStates;

	// METHODS
	public ZGamepadManagerCoreAndroid(string gameObjectName)
	{
		_javaClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		_javaObject = _javaClass.GetStatic<AndroidJavaObject> ("currentActivity");
		_javaObject.Call("setHandlersName", gameObjectName, "UpdateDevicesList", "DropAllPlayers");
	}

	public int[] GetGamepadsIdsNative()
	{
		_devicesIds = _javaObject.Call<int[]>("GetDevicesIds");
		return _devicesIds;
	}

	public int[] GetButtonStates(int deviceId)
	{
		_buttonStates = _javaObject.Call<int[]>("GetButtonsState", deviceId);
		return _buttonStates;
	}

	public  float[] GetAxesStates(int deviceId)
	{
		_axesStates = _javaObject.Call<float[]>("GetAxesState", deviceId);
		return _axesStates;
	}

	public void CleanDevicesList()
	{
		_javaObject.Call("CleanDevicesList");
	}
}
