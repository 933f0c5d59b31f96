/*
 * Tracks connected gamepads, maps each device id to a player slot, and turns raw button and axis
 * readings into key-down events. Each Update rebuilds the slot map from the platform core's id
 * list. Vanished devices raise eventGamepadRemove, and new ones get the lowest free slot and raise
 * eventGamepadAdd. It then polls the button and axis arrays of each listed device into its
 * GamepadPlayer. GamepadPlayer objects come from the listener's add and remove events, not from
 * the id list. Each player compares new readings with stored ones, so a held input fires
 * eventGamepadKeyDown only once.
 */
using System.Linq;
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime;
using JalriNor.Model;
using Debug = UnityEngine.Debug;
using JalriNor.Skeleton;
using JalriNor.Helper;

/// <summary>
/// Last seen state of one device: 17 button slots indexed by KeyCodes and 8 axis slots indexed by
/// AxesCodes, all starting at 0.
/// </summary>
public class GamepadPlayer
{
	public int id;
	public int[] _buttonStates = new int[17];
	public float[] _axesStates = new float[8];

	public GamepadPlayer(int playerId)
	{
		id = playerId;

		for (int i = 0; i < _buttonStates.Length; i++)
		{
			_buttonStates[i] = 0;
		}

		for (int i = 0; i < _axesStates.Length; i++)
		{
			_axesStates [i] = 0f;
		}
	}

	/// <summary>
	/// Fires on a 0-to-1 change only. The device id must already be in the manager's slot map,
	/// because GetPlayerIndex throws otherwise. The loop runs over the incoming array, which must
	/// not be longer than 17. On a Shield device the four DPAD buttons are not forwarded, though
	/// direction events still come from the axes in ConvertAxisToButtons.
	/// </summary>
	public void UpdateButtonStates(int[] buttonsStatesUpdated)
	{
		for (int i = 0; i < buttonsStatesUpdated.Length; i++)
		{
			if(_buttonStates[i] == 0 && buttonsStatesUpdated[i] == 1)
			{
				int playerIndex = ZGDfiGamepadManager.sharedInstance.GetPlayerIndex(id);

				Debug.Log("Player Index " + playerIndex + " i = " + i);
			
				if(ZGDfiDeviceManager.sharedInstance.IsShield())
				{
					if(i == (int)ZGDfiGamepadManager.KeyCodes.DPAD_LEFT
					|| i == (int)ZGDfiGamepadManager.KeyCodes.DPAD_RIGHT
					|| i == (int)ZGDfiGamepadManager.KeyCodes.DPAD_UP
					|| i == (int)ZGDfiGamepadManager.KeyCodes.DPAD_DOWN)
						Debug.Log("Ignore DPAD buttons from Shield");
					else
						ZGDfiGamepadManager.sharedInstance.eventGamepadKeyDown(playerIndex, i);
				}else
					ZGDfiGamepadManager.sharedInstance.eventGamepadKeyDown(playerIndex, i);
			}
			// Stored after the check, so the next frame compares against this reading.
			_buttonStates[i] = buttonsStatesUpdated[i];
		}
	}

	public void UpdateAxesStates(float[] axesStates)
	{
		for(int i = 0; i < _axesStates.Length; i++)
		{
			// Must run before the store below, because it compares the old value with the new one.
			ConvertAxisToButtons(i, axesStates);

			_axesStates[i] = axesStates[i];
		}
	}

	/// <summary>
	/// D-pad axes fire only on a change from exactly 0 to exactly -1 or 1. Stick axes fire when the
	/// old value lies inside (-0.1, 0.1) and the new one goes past 0.1 either way. Negative X maps
	/// to DPAD_LEFT and negative Y to DPAD_UP. Example: left stick X moves 0.05 to -0.4 and fires
	/// DPAD_LEFT. Holding at -0.4 fires nothing more, because the old value is no longer near rest.
	/// Both sticks map to the same DPAD codes, and the triggers raise nothing.
	/// </summary>
	private void ConvertAxisToButtons(int i, float[] newStates)
	{
		if(i == (int)ZGDfiGamepadManager.AxesCodes.DPAD_AXIS_X)
		{
			if(_axesStates[i] == 0 && newStates[i] == -1f)
			{
				ZGDfiGamepadManager.sharedInstance.eventGamepadKeyDown(ZGDfiGamepadManager.sharedInstance.GetPlayerIndex(id), (int)ZGDfiGamepadManager.KeyCodes.DPAD_LEFT);
			}
			
			if(_axesStates[i] == 0 && newStates[i] == 1f)
			{
				ZGDfiGamepadManager.sharedInstance.eventGamepadKeyDown(ZGDfiGamepadManager.sharedInstance.GetPlayerIndex(id), (int)ZGDfiGamepadManager.KeyCodes.DPAD_RIGHT);
			}
		}

		if(i == (int)ZGDfiGamepadManager.AxesCodes.DPAD_AXIS_Y)
		{
			if(_axesStates[i] == 0 && newStates[i] == -1f)
			{
				ZGDfiGamepadManager.sharedInstance.eventGamepadKeyDown(ZGDfiGamepadManager.sharedInstance.GetPlayerIndex(id), (int)ZGDfiGamepadManager.KeyCodes.DPAD_UP);
			}
			
			if(_axesStates[i] == 0 && newStates[i] == 1f)
			{
				ZGDfiGamepadManager.sharedInstance.eventGamepadKeyDown(ZGDfiGamepadManager.sharedInstance.GetPlayerIndex(id), (int)ZGDfiGamepadManager.KeyCodes.DPAD_DOWN);
			}
		}

		if(i == (int)ZGDfiGamepadManager.AxesCodes.JOYSTICK_LEFT_X)
		{
			if(_axesStates[i] < 0.1f && _axesStates[i] > -0.1f && newStates[i] < -0.1f)
			{
				ZGDfiGamepadManager.sharedInstance.eventGamepadKeyDown(ZGDfiGamepadManager.sharedInstance.GetPlayerIndex(id), (int)ZGDfiGamepadManager.KeyCodes.DPAD_LEFT);
			}
			
			if(_axesStates[i] < 0.1f && _axesStates[i] > -0.1f && newStates[i] > 0.1f)
			{
				ZGDfiGamepadManager.sharedInstance.eventGamepadKeyDown(ZGDfiGamepadManager.sharedInstance.GetPlayerIndex(id), (int)ZGDfiGamepadManager.KeyCodes.DPAD_RIGHT);
			}
		}

		if(i == (int)ZGDfiGamepadManager.AxesCodes.JOYSTICK_LEFT_Y)
		{
			if(_axesStates[i] < 0.1f && _axesStates[i] > -0.1f && newStates[i] < -0.1f)
			{
				ZGDfiGamepadManager.sharedInstance.eventGamepadKeyDown(ZGDfiGamepadManager.sharedInstance.GetPlayerIndex(id), (int)ZGDfiGamepadManager.KeyCodes.DPAD_UP);
			}
			
			if(_axesStates[i] < 0.1f && _axesStates[i] > -0.1f && newStates[i] > 0.1f)
			{
				ZGDfiGamepadManager.sharedInstance.eventGamepadKeyDown(ZGDfiGamepadManager.sharedInstance.GetPlayerIndex(id), (int)ZGDfiGamepadManager.KeyCodes.DPAD_DOWN);
			}
		}

		if(i == (int)ZGDfiGamepadManager.AxesCodes.JOYSTICK_RIGHT_X)
		{
			if(_axesStates[i] < 0.1f && _axesStates[i] > -0.1f && newStates[i] < -0.1f)
			{
				ZGDfiGamepadManager.sharedInstance.eventGamepadKeyDown(ZGDfiGamepadManager.sharedInstance.GetPlayerIndex(id), (int)ZGDfiGamepadManager.KeyCodes.DPAD_LEFT);
			}
			
			if(_axesStates[i] < 0.1f && _axesStates[i] > -0.1f && newStates[i] > 0.1f)
			{
				ZGDfiGamepadManager.sharedInstance.eventGamepadKeyDown(ZGDfiGamepadManager.sharedInstance.GetPlayerIndex(id), (int)ZGDfiGamepadManager.KeyCodes.DPAD_RIGHT);
			}
		}

		if(i == (int)ZGDfiGamepadManager.AxesCodes.JOYSTICK_RIGHT_Y)
		{
			if(_axesStates[i] < 0.1f && _axesStates[i] > -0.1f && newStates[i] < -0.1f)
			{
				ZGDfiGamepadManager.sharedInstance.eventGamepadKeyDown(ZGDfiGamepadManager.sharedInstance.GetPlayerIndex(id), (int)ZGDfiGamepadManager.KeyCodes.DPAD_UP);
			}
			
			if(_axesStates[i] < 0.1f && _axesStates[i] > -0.1f && newStates[i] > 0.1f)
			{
				ZGDfiGamepadManager.sharedInstance.eventGamepadKeyDown(ZGDfiGamepadManager.sharedInstance.GetPlayerIndex(id), (int)ZGDfiGamepadManager.KeyCodes.DPAD_DOWN);
			}
		}
	}
}

public class ZGDfiGamepadManager : JalriNor.Skeleton.ZScriptGlob<ZGDfiGamepadManager>, ZGDfiIUiGamepadModule
{
	#region Private members	
	private int[]     _devicesIds;
	private GamepadPlayer _playerToUpdate;
	private int[]     _buttonsStateLocal;
	private float[]   _axesStateLocal;
	/// <summary>
	/// Threshold used by IsSameDirection, separate from the 0.1 band GamepadPlayer uses for
	/// key-down events.
	/// </summary>
	private float     _deadZone = 0.2f;
	private bool      _isEnabled;

	private ZIGamepadManagerCore _gamepadManagerCore;

	/// <summary>
	/// Keyed by device id. Kept apart from _deviceIdsToPlayerIndeces, so a device can appear in one
	/// but not the other.
	/// </summary>
	private Dictionary<int, GamepadPlayer> _playersDict = new Dictionary<int, GamepadPlayer>();
	private List<int> notMathcedIds = new List<int>();

	private HashSet<int> hash = new HashSet<int>();
	public readonly Dictionary<int, int> _deviceIdsToPlayerIndeces = new Dictionary<int, int>(); 

	private DateTime _dtGetDeviceId = DateTime.Now;
	private DateTime _dtUpdatePlayerIndecesMapping = DateTime.Now;

	#endregion

	#region Constructors	
	
	/// <summary>
	/// Uses the Android core outside the editor and the default core inside it. The device list is
	/// cleared before the listener events are hooked up.
	/// </summary>
	private ZGDfiGamepadManager()  : base()
	{
		if(!Application.isEditor)
			_gamepadManagerCore = new ZGamepadManagerCoreAndroid("GamepadListener");
		else
			_gamepadManagerCore = new ZGamepadManagerCoreDefault();

		_gamepadManagerCore.CleanDevicesList();

		ZGDfiGamepadListener.OnBackSimulate += new Action(OnBackSimulate);
		ZGDfiGamepadListener.OnGamepadAdd 	+= new Action<int>(AddDevice);
		ZGDfiGamepadListener.OnGamepadRemove += new Action<int>(RemoveDevice);	
	}

	#endregion

	#region Messages

	private void Update()
	{
		// The map is refreshed first, so UpdateStates polls only the ids just read.
		UpdateDevicesList();
		UpdateStates();
	}

	#endregion
	
	#region Public Properties

	public struct KeyCodes
	{
		public const int A = 0;
		public const int B = 1;
		public const int X = 2;
		public const int Y = 3;
		public const int SHIELD_LEFT = 4;
		public const int SHIELD_RIGHT = 5;
		public const int STICK_LEFT = 6;
		public const int STICK_RIGHT = 7;
		public const int BACK = 8;
		public const int MIDDLE = 9;
		public const int START = 10;
		public const int DPAD_UP = 11;
		public const int DPAD_DOWN = 12;
		public const int DPAD_LEFT = 13;
		public const int DPAD_RIGHT = 14;
		public const int BACK_ALT = 15;
		public const int DPAD_CENTER = 16;
	}

	public struct AxesCodes
	{  
		public const int JOYSTICK_LEFT_X = 0;
		public const int JOYSTICK_LEFT_Y = 1;
		public const int JOYSTICK_RIGHT_X = 2;
		public const int JOYSTICK_RIGHT_Y = 3;
		public const int TRIGGER_RIGHT = 4;
		public const int TRIGGER_LEFT = 5;
		public const int DPAD_AXIS_X = 6;
		public const int DPAD_AXIS_Y = 7;
	}

	#endregion

	#region Public Functions
	public int GetPlayerIndex(int deviceId)
	{
		// Throws KeyNotFoundException for a device id that has no slot.
		int res = _deviceIdsToPlayerIndeces[deviceId];

		return res;
	}

	/// <summary>
	/// Linear search by slot. It returns 0 when no device holds the slot, and that result cannot be
	/// told apart from device id 0, so callers check HasDeviceId first.
	/// </summary>
	public int GetDeviceId(int playerIndex)
	{
		int res = 0;
		foreach(KeyValuePair<int, int> pair in _deviceIdsToPlayerIndeces)
		{
			if(pair.Value == playerIndex)
			{
				res = pair.Key;
				break;
			}
		}

		if(_dtGetDeviceId.AddSeconds(10).Ticks < DateTime.Now.Ticks)
		{
			_dtGetDeviceId = DateTime.Now;
		}

		return res;
	}

	public bool HasDeviceId(int playerIndex)
	{
		bool res = false;
		foreach(KeyValuePair<int, int> pair in _deviceIdsToPlayerIndeces)
		{
			if(pair.Value == playerIndex)
			{
				res = true;
				break;
			}
		}

		return res;
	}

	/// <summary>
	/// A duplicate id keeps the existing GamepadPlayer and its stored state.
	/// </summary>
	public void AddDevice(int id)
	{
		GamepadPlayer player = new GamepadPlayer(id);

		if(!_playersDict.ContainsKey(id))
			_playersDict.Add(id, player);

		UpdatePlayerIndecesMapping();
	}

	public void RemoveDevice(int id)
	{
		if(_playersDict.ContainsKey(id))
			_playersDict.Remove(id);

		UpdatePlayerIndecesMapping();
	}

	public void UpdateDevicesList()
	{
		UpdatePlayerIndecesMapping();
	}
	
	public void OnBackSimulate()
	{
		Debug.Log ("SimulateBack " + _deviceIdsToPlayerIndeces.Count());
	}

	/// <summary>
	/// Removals run before additions, so a slot freed in this pass can go to a new device. Example:
	/// slots 0 and 2 are taken, and the next new device gets slot 1.
	/// </summary>
	private void UpdatePlayerIndecesMapping()
	{
		_devicesIds = _gamepadManagerCore.GetGamepadsIdsNative();

		// Copied with ToList so entries can be removed while looping. If the core returns null,
		// every mapped device is removed.
		List<int> list = _deviceIdsToPlayerIndeces.Keys.Where(item => _devicesIds == null || !_devicesIds.Contains(item)).ToList();
		foreach(int devId in list)
		{
			// The slot is read before the entry is deleted, because GetPlayerIndex needs the entry
			// to exist.
			ZGDfiGamepadManager.sharedInstance.eventGamepadRemove(GetPlayerIndex(devId));
			_deviceIdsToPlayerIndeces.Remove(devId);
		}

		if(_devicesIds != null)
		foreach (int deviceId in _devicesIds)
		{
			if (!_deviceIdsToPlayerIndeces.ContainsKey (deviceId)) {
				int newPlayerId = GetFirstUnusedPlayerId();
				_deviceIdsToPlayerIndeces.Add (deviceId, newPlayerId);

				ZGDfiGamepadManager.sharedInstance.eventGamepadAdd(newPlayerId);
			}
		}

		if(_dtUpdatePlayerIndecesMapping.AddSeconds(10).Ticks < DateTime.Now.Ticks)
		{
			_dtUpdatePlayerIndecesMapping = DateTime.Now;
		}
	}
	
	/// <summary>
	/// Scans 0 to maxSlotsCount-1. If every slot is taken it returns 0, so two devices would share
	/// slot 0.
	/// </summary>
	private int GetFirstUnusedPlayerId()
	{
		int res = 0;

		for(int i = 0; i < TalmeTro.ZConst.maxSlotsCount; i++)
		{
			if(!_deviceIdsToPlayerIndeces.ContainsValue(i))
			{
				res = i;
				break;
			}
		}

		return res;
	}

	public bool GetButtonState(int playerId, int buttonCode)
	{
		bool res = false;
		// A missing slot or missing GamepadPlayer yields false. buttonCode must be a KeyCodes
		// value from 0 to 16.
		if(HasDeviceId(playerId) && _playersDict.ContainsKey(GetDeviceId(playerId)))
		{
			int deviceId = GetDeviceId(playerId);
			res = _playersDict[deviceId]._buttonStates[buttonCode] == 1;
		}

		return res;
	}

	public float GetAxisValue(int playerId, int axisCode)
	{
		float res = 0f;
		// Returns 0 for a missing slot or GamepadPlayer. axisCode must be an AxesCodes value from
		// 0 to 7.
		if(HasDeviceId(playerId) && _playersDict.ContainsKey(GetDeviceId(playerId)))
		{
			int deviceId = GetDeviceId(playerId);
			res = _playersDict[deviceId]._axesStates[axisCode];
		}

		return res;
	}

	/// <summary>
	/// Left and Up need a value below -0.2, and Right and Down need one above 0.2. Left, Right and
	/// Up accept only the left stick and D-pad axes, while Down also accepts either trigger.
	/// Example: a right trigger at 0.5 with Down gives true, and right-stick axes always give
	/// false.
	/// </summary>
	public bool IsSameDirection(int axisCode, ZDirQuad direction, int playerId)
	{
		int deviceId = -1;

		if(HasDeviceId(playerId) && _playersDict.ContainsKey(GetDeviceId(playerId)))
			deviceId = GetDeviceId(playerId);
		else
			return false;

		if(direction == ZDirQuad.Left)
		{
			if(axisCode == (int)AxesCodes.JOYSTICK_LEFT_X || axisCode == (int)AxesCodes.DPAD_AXIS_X)
			{
				if(_playersDict[deviceId]._axesStates[axisCode] < -_deadZone)
					return true;
			}

			return false;
		}

		if(direction == ZDirQuad.Right)
		{
			if(axisCode == (int)AxesCodes.JOYSTICK_LEFT_X || axisCode == (int)AxesCodes.DPAD_AXIS_X)
			{
				if(_playersDict[deviceId]._axesStates[axisCode] > _deadZone)
					return true;
			}
			
			return false;
		}

		if(direction == ZDirQuad.Up)
		{
			if(axisCode == (int)AxesCodes.JOYSTICK_LEFT_Y || axisCode == (int)AxesCodes.DPAD_AXIS_Y)
			{
				if(_playersDict[deviceId]._axesStates[axisCode] < -_deadZone)
					return true;
			}

			return false;
		}

		if(direction == ZDirQuad.Down)
		{
			bool joyStickAndDpadTrigCodes = false;

			if(axisCode == (int)AxesCodes.TRIGGER_RIGHT  ||
			   axisCode == (int)AxesCodes.TRIGGER_LEFT   ||
			   axisCode == (int)AxesCodes.JOYSTICK_LEFT_Y ||
			   axisCode == (int)AxesCodes.DPAD_AXIS_Y)
			{
				joyStickAndDpadTrigCodes = true;
			}

			if(joyStickAndDpadTrigCodes && _playersDict[deviceId]._axesStates[axisCode] > _deadZone)
				return true;
			else
				return false;
		}

		return false;
	}

	#endregion

	#region Private Mehtods

	private void UpdateStates()
	{
		// Polls only devices that are in both the id list and _playersDict. The scratch fields
		// hold the most recently polled device's arrays.
		if(_devicesIds != null)
		for(int i = 0; i < _devicesIds.Length; i++)
		{
			int device = _devicesIds[i];

			if(_playersDict.ContainsKey(device))
			{
				_playerToUpdate = _playersDict[_devicesIds[i]];
				_buttonsStateLocal = _gamepadManagerCore.GetButtonStates(device);
				_axesStateLocal	  =_gamepadManagerCore.GetAxesStates(device);

				_playerToUpdate.UpdateButtonStates(_buttonsStateLocal);
				_playerToUpdate.UpdateAxesStates(_axesStateLocal);
			}
		}
	}

	#endregion

	/// <summary>
	/// Occupied slots in ascending order, for example {0, 1, 3} after the device in slot 2 is
	/// removed.
	/// </summary>
	public int[] playersIndeces
	{
		get	
		{
			List<int> devs = new List<int>(_deviceIdsToPlayerIndeces.Values);
			devs.Sort();

			return devs.ToArray();
		}
	}
	#region Interface ZGDfiIUiGamepadModule

	/// <summary>
	/// Empty delegates let the events be invoked without a null check even when nothing has
	/// subscribed.
	/// </summary>
	private System.Action<int, int> _eventGamepadKeyDown = (a, b) => {};
	private System.Action<int> _eventGamepadAdd = (a) => {};
	private System.Action<int> _eventGamepadRemove = (a) => {};
	private System.Action _eventBackSimulate = () => {};

	public System.Action<int, int> eventGamepadKeyDown 
	{ 
		get 
		{ 
			return _eventGamepadKeyDown; 
		} 
		set 
		{ 
			_eventGamepadKeyDown = value; 
		} 
	}

	public System.Action<int> eventGamepadAdd
	{ 
		get 
		{ 
			return _eventGamepadAdd; 
		} 
		set 
		{ 
			_eventGamepadAdd = value; 
		} 
	}

	public System.Action<int> eventGamepadRemove 
	{ 
		get 
		{ 
			return _eventGamepadRemove; 
		} 
		set 
		{ 
			_eventGamepadRemove = value; 
		} 
	}

	public System.Action eventBackSimulate 
	{ 
		get 
		{ 
			return _eventBackSimulate; 
		} 
		set 
		{ 
			_eventBackSimulate = value; 
		} 
	}

	public void Activate()
	{
		_isEnabled = true;
	}

	public void Deactivate()
	{
		_isEnabled = false;
	}

	#endregion Interface ZGDfiIUiGamepadModule
	
	#region Interfaces

	/// <summary>
	/// Platform layer that supplies the id list and the per-device arrays. The arrays are indexed
	/// as KeyCodes and AxesCodes, as GamepadPlayer reads them.
	/// </summary>
	public interface ZIGamepadManagerCore
	{
		int[] GetGamepadsIdsNative();
		int[] GetButtonStates(int deviceId);
		float[] GetAxesStates(int deviceId);
		void CleanDevicesList();
	}

	#endregion
}
