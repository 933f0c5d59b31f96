/*
 * Keyboard emulation of three gamepads. Each Gamepad maps five keys to ZGDfiGamepadKeyCode values.
 * While activated, Insert turns on the first inactive pad and Delete turns off the last active
 * one, raising add or remove events. Otherwise, releases of an active pad's keys raise
 * eventGamepadKeyDown with the pad id and key code. playersIndeces lists the active ids.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using JalriNor.Model;
using JalriNor.Skeleton;

class ZGDfiUiGamepadModuleKeyboard : ZScriptGlob<ZGDfiUiGamepadModuleKeyboard>, ZGDfiIUiGamepadModule
{
	// ++++++++++++++++++++++++++++++++++++++++
	// Fields
	// ++++++++++++++++++++++++++++++++++++++++

	readonly List<Gamepad> _gamepads;
	/// <summary>
	/// Set by Activate and cleared by Deactivate; Update does nothing while it is false.
	/// </summary>
	bool _isActated = false;
	/// <summary>
	/// Events start as empty delegates, so they can be raised without null checks even after every
	/// handler is removed with -=.
	/// </summary>
	Action<int, int> _eventGamepadKeyDown = delegate {};
	Action<ZGDfiCursorMode> _eventCursorModeChange = delegate{};
	Action<int> _eventGamepadAdd = delegate{};
	Action<int> _eventGamepadRemove = delegate{};

	/// <summary>
	/// 
	/// Represents thegamepad instance
	/// 
	/// </summary>
	public class Gamepad
	{
		readonly int _id;
		bool _isActive;
		/// <summary>
		/// Maps a keyboard key to a gamepad key code; Add throws if two of the five keys passed to
		/// the constructor are equal.
		/// </summary>
		readonly Dictionary<KeyCode, int> _dictionary = new Dictionary<KeyCode, int>();

		public Gamepad(int id, KeyCode keyUp, KeyCode keyRight, KeyCode keyDown, KeyCode keyLeft, KeyCode keySelect, bool isActive) 
		{
			_id = id;
			_dictionary.Add(keyUp, (int)ZGDfiGamepadKeyCode.up);
			_dictionary.Add(keyRight, (int)ZGDfiGamepadKeyCode.right);
			_dictionary.Add(keyDown, (int)ZGDfiGamepadKeyCode.down);
			_dictionary.Add(keyLeft, (int)ZGDfiGamepadKeyCode.left);
			_dictionary.Add(keySelect, (int)ZGDfiGamepadKeyCode.select);
			_isActive = isActive;
		}

		public int id
		{
			get { return _id; }
		}

		public bool isActive
		{
			get { return _isActive; }
			set { _isActive = value; }
		}
        
		public Dictionary<KeyCode, int>.KeyCollection gamepadKeys
		{
			get { return _dictionary.Keys; }
		}

		/// <summary>
		/// The indexer throws KeyNotFoundException for a key that is not one of this pad's five.
		/// </summary>
		public int GetGamepadKey(KeyCode keyCode)
		{
			return _dictionary[keyCode];
		}
	}

	public ZGDfiUiGamepadModuleKeyboard()
	{
		// Three pads, ids 0 to 2, all inactive at start: WASD with LeftControl, arrows with
		// RightControl, and IJKL with RightShift as select.
		_gamepads = new List<Gamepad> {
			new Gamepad(0, KeyCode.W, KeyCode.D, KeyCode.S, KeyCode.A, KeyCode.LeftControl, false),
			new Gamepad(1, KeyCode.UpArrow, KeyCode.RightArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightControl, false),
			new Gamepad(2, KeyCode.I, KeyCode.L, KeyCode.K, KeyCode.J, KeyCode.RightShift, false)
		};
	}
	
	public void Start()
	{
	}

	protected override void DoPostLoad()
	{
	}
	
	/// <summary>
	/// 
	/// Update will raise: 
	/// ZGDfiGamepadKeyCode.keyCodes (down, up, left, right, select) events as well as 
	/// eventGamepadAdd/Remove for the active gamepad instances
	/// 
	/// </summary>
	public void Update()
	{
		if (_isActated)
		{
			// Insert and Delete each return early, so no pad keys are read in a frame where either
			// is released.
			if (Input.GetKeyUp(KeyCode.Insert))
			{
				// Find takes the lowest-index inactive pad; with all three active, Insert does
				// nothing.
				var inactiveGamepad = _gamepads.Find(item => !item.isActive);
				if (inactiveGamepad != null)
				{
					inactiveGamepad.isActive = true;
					eventGamepadAdd(inactiveGamepad.id);
				}
				return;
			}

			if (Input.GetKeyUp(KeyCode.Delete))
			{
				// FindLast takes the highest-index active pad, so pads leave in reverse order of
				// list position; for example, with 0, 1 and 2 active, Delete removes 2.
				var activeGamepad = _gamepads.FindLast(item => item.isActive == true);
				if (activeGamepad != null)
				{
					activeGamepad.isActive = false;
					eventGamepadRemove(activeGamepad.id);
				}
				return;
			}
            
			foreach (var gamepad in _gamepads) 
			{
				if (gamepad.isActive)
				{
					foreach (var keyCode in gamepad.gamepadKeys)
					{
						// GetKeyUp reacts on release, though the event is named key down; each
						// released key of each active pad raises one event.
						if (Input.GetKeyUp(keyCode))
						{
							eventGamepadKeyDown(gamepad.id, gamepad.GetGamepadKey(keyCode));
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// 
	/// Represents all the active ids
	/// </summary>
	public int[] playersIndeces
	{
		get 
		{
			// Ids come in list order; for example, pads 0 and 2 active give [0, 2], and none
			// active gives an empty array.
			List<int> list = new List<int>();
			foreach (var items in _gamepads)
			{
				if (items.isActive)
				{
					list.Add(items.id);
				}
			}
			return list.ToArray();
		}
	}
	
	/// <summary>
	/// 
	/// EventGamepadKeyDown
	/// </summary>
	public Action<int, int> eventGamepadKeyDown
	{
		get { return _eventGamepadKeyDown; }
		set { _eventGamepadKeyDown = value; }
	}

	/// <summary>
	/// 
	/// EventGamepadAdd
	/// </summary>
	public Action<int> eventGamepadAdd {
		get { return _eventGamepadAdd; }
		set { _eventGamepadAdd = value; }
	}

	/// <summary>
	/// 
	/// EventGamepadRemove
	/// </summary>
	public Action<int> eventGamepadRemove {
		get { return _eventGamepadRemove; }
		set { _eventGamepadRemove = value; }
	}

	/// <summary>
	/// The keyboard emulation has no back key, so this is never raised.
	/// </summary>
	public Action eventBackSimulate { get; set; }

	/// <summary>
	/// ZGDfiUiGamepadManager calls this after load, on platforms other than Android.
	/// </summary>
	public void Activate()
	{
		_isActated = true;
	}

	public void Deactivate()
	{
		_isActated = false;
	}
}
