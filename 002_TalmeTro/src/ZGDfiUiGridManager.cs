/*
 * Keeps a stack of grid UI states keyed by context and forwards cursor queries and move rules to
 * the state on top. After load it picks the input module by platform, activates it and pushes a
 * base state with a null context, so every top-state property needs that to have run first.
 * Pushing locks the old top, and popping the top unlocks the one beneath.
 */
using System;
using System.Collections.Generic;
using NorroRel;
using UnityEngine;
using JalriNor.Model;
using JalriNor.Skeleton;


internal class ZGDfiUiGridManager : ZScriptGlob<ZGDfiUiGridManager> {
    public static int playerIndexNone = -1;
    [SerializeField]
    private readonly ZValuePile<ZGDfiUiGridState> _uiStates = new ZValuePile<ZGDfiUiGridState>();
    private ZGDfiIUiGamepadModule _gamepadModule;
    public bool devDumpCurState = false;
    /// <summary>
    /// Raised by a grid state after it has created the cursor for a newly added gamepad.
    /// </summary>
    public Action<int> eventGamepadAdd = (a) => {};
    public Action<int> eventGamepadRemove = (a) => {};

    public int messageSenderIndex {
        get { return _uiStates.topValue.messageSenderIndex; }
    }

    public List<int> activeCursorsIndeces {
        get { return _uiStates.topValue.GetActiveCursorsIndeces(); }
    }

    public bool hasGamepads {
        get { return _uiStates.topValue.hasGamepads; }
    }

    public int[] playersIndeces {
        get { return _uiStates.topValue.playersIndeces; }
    }

    public ZGDfiIUiGamepadModule uiGamepadModule {
        get { return _gamepadModule; }
    }



    void Update() {
        if(this.devDumpCurState) {
            this.devDumpCurState = false;
        }
    }

    protected override void DoPostLoad() {
        if(Application.platform == RuntimePlatform.Android) {
            _gamepadModule = ZGDfiGamepadManager.sharedInstance;
        } else {
            _gamepadModule = ZGDfiUiGridModuleKeyboard.sharedInstance;
        }
        _gamepadModule.Activate();
        var state = new ZGDfiUiGridState(_gamepadModule);
        _uiStates.Push(null, state);
    }

    public ZGDfiUiGridState GetUiState(object context) {
        var state = _uiStates.Find(context);
        return state;
    }

    public void PushUiState(object newContext) {
        var newState = new ZGDfiUiGridState(_gamepadModule);

        _uiStates.topValue.Lock();
        _uiStates.Push(newContext, newState);
    }

    public void PopUiState(object context) {
        var prevState = _uiStates.topValue;
        var state = _uiStates.Pop(context);

        // When the popped state was on top, it is locked, which drops its gamepad handlers, and
        // the new top is unlocked so it reattaches them.
        if(prevState == state) {
            state.Lock();
            _uiStates.topValue.Unlock();
        }

        // Adds cursors for players who joined while this state was locked and therefore ignoring
        // gamepad add events.
        _uiStates.topValue.SyncCursorsStates();
    }

    public void AddMoveRule(ZDirQuad dirQuad, Func<Vector2, bool> moveRestiction) {
        _uiStates.topValue.AddMoveRestriction(dirQuad, moveRestiction);
    }

    public void RemoveMoveRule(ZDirQuad dirQuad) {
        _uiStates.topValue.RemoveMoveRestriction(dirQuad);
    }

    public ZGDfiCursorNum GetCursorNum(int cursorId) {
        return _uiStates.topValue.GetCursorNum(cursorId);
    }

    public void UnparentCursors() {
        // Walks every stacked state, not just the top, since each state owns its own cursor
        // objects.
        foreach(var state in _uiStates.values) {
            state.UnparentCursors();
        }
    }
}
