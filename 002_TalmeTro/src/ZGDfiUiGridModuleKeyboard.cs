/*
 * Simulates up to four gamepads on one keyboard and reports their key releases, joins and leaves
 * through delegate events. Each nested Gamepad maps six keys to numeric gamepad key codes, and the
 * module holds four fixed layouts that are all inactive at start. Update does nothing until
 * Activate is called. After that, each frame, Insert, Delete or the keypad digits switch pads on
 * and off and raise the add and remove events. Every released mapped key of an active pad raises
 * the key event with the player index and its code.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using JalriNor.Skeleton;


internal class ZGDfiUiGridModuleKeyboard : ZScriptGlob<ZGDfiUiGridModuleKeyboard>, ZGDfiIUiGamepadModule {
    public class Gamepad {
        private readonly int _playerIndex;
        private bool _isActive;
        private readonly Dictionary<KeyCode, int> _dictionary = new Dictionary<KeyCode, int>();



        /// <summary>
        /// Dictionary.Add throws ArgumentException if two of the six keys are the same.
        /// </summary>
        public Gamepad(int playerIndex, KeyCode keyUp, KeyCode keyRight, KeyCode keyDown, KeyCode keyLeft, KeyCode keySelect, KeyCode keyBack, bool isActive) {
            _playerIndex = playerIndex;

            _dictionary.Add(keyUp, 11);
            _dictionary.Add(keyRight, 14);
            _dictionary.Add(keyDown, 12);
            _dictionary.Add(keyLeft, 13);
            _dictionary.Add(keySelect, 0);
            _dictionary.Add(keyBack, 8);

            _isActive = isActive;
        }

        public int playerIndex {
            get { return _playerIndex; }
        }

        public bool isActive {
            get { return _isActive; }
            set { _isActive = value; }
        }

        public Dictionary<KeyCode, int>.KeyCollection gamepadKeys {
            get { return _dictionary.Keys; }
        }



        /// <summary>
        /// Throws KeyNotFoundException for an unmapped key; Update calls it only with this pad's
        /// own keys.
        /// </summary>
        public int GetGamepadKey(KeyCode keyCode) {
            return _dictionary[keyCode];
        }
    }



    private bool _isActivated;
    /// <summary>
    /// List order decides which pad Insert and Delete pick. KeyCode.N is the back key of all four,
    /// so one release of N raises a key event for each active pad.
    /// </summary>
    private readonly List<Gamepad> _gamepads = new List<Gamepad>() {
        new Gamepad(0, KeyCode.W, KeyCode.D, KeyCode.S, KeyCode.A, KeyCode.LeftControl, KeyCode.N, false),
        new Gamepad(1, KeyCode.UpArrow, KeyCode.RightArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightControl, KeyCode.N, false),
        new Gamepad(2, KeyCode.I, KeyCode.L, KeyCode.K, KeyCode.J, KeyCode.RightShift, KeyCode.N, false),
        new Gamepad(3, KeyCode.T, KeyCode.H, KeyCode.G, KeyCode.F, KeyCode.LeftShift, KeyCode.N, false),
    };

    /// <summary>
    /// These start as no-op lambdas so they can be invoked before anything subscribes; subscribers
    /// add and remove handlers through the property getters and setters.
    /// </summary>
    private Action<int, int> _eventGamepadKeyDown = (int a, int b) => {};
    private Action<ZGDfiCursorMode> _eventCursorModeChange = (ZGDfiCursorMode a) => {};
    private Action<int> _eventGamepadAdd = (int a) => {};
    private Action<int> _eventGamepadRemove = (int a) => {};
    private Action _eventBackSimulate = (() => {});

    private DateTime _dtGetDeviceId = DateTime.Now;



    public void Start() {
    }

    override protected void DoPostLoad() {
        
    }

    public void Update() {
        if(_isActivated) {
            if(Input.GetKeyUp(KeyCode.Insert)) {
                // Insert enables the first inactive pad in list order, and Delete disables the
                // last active one. Both return at once, so no other key is read in that frame.
                var gamepad = _gamepads.Find((item) => {
                    return !item.isActive;
                });

                if(gamepad != null) {
                    gamepad.isActive = true;
                    eventGamepadAdd(gamepad.playerIndex);
                }
                return;
            } else if(Input.GetKeyUp(KeyCode.Delete)) {
                var gamepad = _gamepads.FindLast((item) => {
                    return item.isActive == true;
                });

                if(gamepad != null) {
                    gamepad.isActive = false;
                    eventGamepadRemove(gamepad.playerIndex);
                }
                return;
            }

            // Each keypad digit toggles the pad with that player index. Keypad0 and Keypad1
            // exclude each other within one frame, while Keypad2 and Keypad3 are checked
            // independently.
            if(Input.GetKeyUp(KeyCode.Keypad0)) {
                var gamepad = _gamepads.FindLast((item) => (item.playerIndex == 0));
                ChangeGamepadState(gamepad);
            } else if(Input.GetKeyUp(KeyCode.Keypad1)) {
                var gamepad = _gamepads.FindLast((item) => (item.playerIndex == 1));
                ChangeGamepadState(gamepad);
            }

            if(Input.GetKeyUp(KeyCode.Keypad2)) {
                var gamepad = _gamepads.FindLast((item) => (item.playerIndex == 2));
                ChangeGamepadState(gamepad);
            }

            if(Input.GetKeyUp(KeyCode.Keypad3)) {
                var gamepad = _gamepads.FindLast((item) => (item.playerIndex == 3));
                ChangeGamepadState(gamepad);
            }

            foreach(var gamepad in _gamepads) {
                if(gamepad.isActive) {
                    foreach(KeyCode key in gamepad.gamepadKeys) {
                        // Uses key release, not press, so the key event fires once, when the key
                        // comes up.
                        if(Input.GetKeyUp(key)) {
                            _eventGamepadKeyDown(gamepad.playerIndex, gamepad.GetGamepadKey(key));
                        } 
                    }
                }
            }

            if(_dtGetDeviceId.AddSeconds(10).Ticks < DateTime.Now.Ticks) {
                _dtGetDeviceId = DateTime.Now;
            }
        }
    }

    private void ChangeGamepadState(Gamepad gamepad) {
        if(gamepad.isActive) {
            gamepad.isActive = false;
            eventGamepadRemove(gamepad.playerIndex);
        } else {
            gamepad.isActive = true;
            eventGamepadAdd(gamepad.playerIndex);
        }
    }

    /// <summary>
    /// Builds a new array on each read, in list order; with pads 0 and 2 active it returns {0, 2}.
    /// </summary>
    public int[] playersIndeces {
        get {
            var result = new List<int>();

            foreach(var item in _gamepads) {
                if(item.isActive) {
                    result.Add(item.playerIndex);
                }
            }

            return result.ToArray();
        }
    }

    public Action<int, int> eventGamepadKeyDown {
        get {
            return _eventGamepadKeyDown;
        }

        set {
            _eventGamepadKeyDown = value;
        }
    }

    public Action<int> eventGamepadAdd {
        get {
            return _eventGamepadAdd;
        }

        set {
            _eventGamepadAdd = value;
        }
    }

    public Action<int> eventGamepadRemove {
        get {
            return _eventGamepadRemove;
        }

        set {
            _eventGamepadRemove = value;
        }
    }

    public Action eventBackSimulate {
        get { return _eventBackSimulate; }
        set { _eventBackSimulate = value; }
    }

    /// <summary>
    /// Gates all of Update, so a module that is never activated reports nothing.
    /// </summary>
    public void Activate() {
        _isActivated = true;
    }

    public void Deactivate() {
        _isActivated = false;
    }
}
