/*
 * Global owner of gamepad UI navigation. After load it picks an input module by platform and
 * pushes a base ZGDfiUiGamepadState under a null context. PushUiState locks the current state
 * before adding a new one. PopUiState hands control back to the state left on top. Cells look up
 * their state by context through GetUiState.
 */
using UnityEngine;

using System.Text;


using JalriNor.Skeleton;
using JalriNor.Model;
using JalriNor.UnityAux;
using JalriNor.Collections;

using NorroRel;

class ZGDfiUiGamepadManager : ZScriptGlob<ZGDfiUiGamepadManager>
{
	// ++++++++++++++++++++++++++++++++++++++++
	// Fields
	// ++++++++++++++++++++++++++++++++++++++++

	ZGDfiIUiGamepadModule _gamepadModule;
	readonly NorroRel.ZValuePile<ZGDfiUiGamepadState> _uiStates = new ZValuePile<ZGDfiUiGamepadState>();

	public bool devDumpCurState = false;

	// ++++++++++++++++++++++++++++++++++++++++
	// Init Methods
	// ++++++++++++++++++++++++++++++++++++++++

	void Update()
	{
		// Inspector toggle that resets itself, so the dump of the current state's unlocked cells,
		// with positions and name paths, runs once per setting.
		if (devDumpCurState)
		{
			devDumpCurState = false;

			var curUiState = _uiStates.curValue;

			StringBuilder sb = new StringBuilder(10240);

			foreach (var unlockedCell in curUiState.unlockedCells)
			{
				sb.Append(string.Format("({0},{1}) - {2}\n", unlockedCell.gamepadCellPos.x, unlockedCell.gamepadCellPos.y, ZComponentExt.GetNamePath(unlockedCell)));
			}
		}
	}
	
	protected override void DoPostLoad()
	{
		// Android gets ZGDfiGamepadManager; every other platform gets the keyboard emulation.
		if (Application.platform == RuntimePlatform.Android)
		{
			_gamepadModule = ZGDfiGamepadManager.sharedInstance;
		}
		else
		{
			_gamepadModule = ZGDfiUiGamepadModuleKeyboard.sharedInstance;
		}

		_gamepadModule.Activate();

		ZGDfiUiGamepadState uiState = new ZGDfiUiGamepadState(_gamepadModule);

		_uiStates.Push(null, uiState);
	}

	// ++++++++++++++++++++++++++++++++++++++++
	// Public Methods
	// ++++++++++++++++++++++++++++++++++++++++

	public ZGDfiUiGamepadState GetUiState(object context)
	{
		var uiState = _uiStates.Find(context);

		return uiState;
	}

	public void PushUiState(object newContext)
	{
		var newUiState = new ZGDfiUiGamepadState(_gamepadModule);

		// The old state is locked first, which detaches it from gamepad events and locks its
		// cells, so only the new state reacts to input.
		_uiStates.curValue.Lock();
		_uiStates.Push(newContext, newUiState);
	}

	public void PopUiState(object context)
	{
		var oldUiState = _uiStates.curValue;
		var theUiState = _uiStates.Pop(context);

		// Focus is handed back only when Pop returned the state that was current; the popped state
		// is then locked and the one now current is unlocked.
		if (oldUiState == theUiState)
		{
			theUiState.Lock();
			_uiStates.curValue.Unlock();
		}
	}

	public void TryResetupCursor()
	{
		_uiStates.curValue.TryResetupCursor();
	}
}
