/*
 * Maps gamepad buttons and axes to motion producers, with one set per connected player. On start
 * it maps every gamepad the manager already lists, sets up contexts, and subscribes to add and
 * remove events, which map or unmap one gamepad and then rebuild contexts. Each mapping is a
 * lockable control item: once per frame it reads its button or axis for its player and feeds the
 * result to its producer. Locking ends any running motion and stops that feed. A shared player
 * counter caps mapping at four players, and when it is zero all polling stops.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using JalriNor.Skeleton;
using JalriNor.Model;

class SyviLiaControlGamepad : ZGDfiControl {
	#region Gamepad Mapping	
	/// <summary>
	/// Control item for one digital button. While unlocked, it passes the manager's button state
	/// for its player and key code to the producer each frame.
	/// </summary>
	private class GamepadMappingButtons : JalriNor.Skeleton.ZILockable, ZGDfiControl.IControlItem {
		private int	_keyCode;
		private int _playerId;
		private ZGDfiMotionProducer _motionProducer;
		private ZLocker _locker		= new ZLockerSemaphore();
		
		public GamepadMappingButtons(int keyCode, ZGDfiMotionProducer motionProducer) {
			_keyCode			= keyCode;
			_motionProducer	= motionProducer;
			// The player id is copied from the producer only once, so the producer's playerId must
			// be set before this item is built, as MapGamepadButton does.
			_playerId			= motionProducer.playerId;
		}

		/// <summary>
		/// Runs through the locker on Lock. Ending the motion here stops a held input from
		/// continuing while the item is locked and receives no updates.
		/// </summary>
		void DoLock() {
			_motionProducer.TryEndMotion();
		}

		void DoUnlock() {
		}

		public bool isLocked { get { return _locker.isLocked; } }

		public void Lock() {
			_locker.Lock(DoLock);
		}

		public void Unlock() {
			_locker.Unlock(DoUnlock);
		}
		
		public void Update() {
			if (!isLocked) _motionProducer.Update(ZScriptEgoist<ZGDfiGamepadManager>.sharedInstance.GetButtonState(_playerId, _keyCode));
		}
		
		public bool IsProducibleMotion(ZGDfiMotion.Type motionType) {
			return _motionProducer.motionType == motionType;
		}
		
		public int GetPlayerId()
		{
			return _playerId;
		}
	}

	/// <summary>
	/// Works like the button item, but its input is whether the given axis for this player points
	/// in _direction.
	/// </summary>
	private class GamepadMappingAxis : JalriNor.Skeleton.ZILockable, ZGDfiControl.IControlItem {
		private int	_axisCode;
		public int _playerId;
		private ZGDfiMotionProducer _motionProducer;
		private ZDirQuad	_direction;
		private ZLocker _locker		= new ZLockerSemaphore();

		public GamepadMappingAxis(int axisCode, ZGDfiMotionProducer motionProducer, ZDirQuad direction) {
			_axisCode			= axisCode;
			_motionProducer	= motionProducer;
			_playerId			= motionProducer.playerId;
			_direction			= direction;
		}

		void DoLock() {
			_motionProducer.TryEndMotion();
		}

		void DoUnlock() {
		}

		public bool isLocked { get { return _locker.isLocked; } }

		public void Lock() {
			_locker.Lock(DoLock);
		}

		public void Unlock() {
			_locker.Unlock(DoUnlock);
		}
		
		public void Update() {
			if (!isLocked) _motionProducer.Update(ZScriptEgoist<ZGDfiGamepadManager>.sharedInstance.IsSameDirection(_axisCode, _direction, _playerId));
		}
		
		public bool IsProducibleMotion(ZGDfiMotion.Type motionType) {
			return _motionProducer.motionType == motionType;
		}
		
		public int GetPlayerId()
		{
			return _playerId;
		}
	}
	
	#endregion

	private IList<IControlItem> _controlItems				= new List<IControlItem>();
	/// <summary>
	/// Number of gamepads currently mapped. MapControls raises it when mapping finishes, and
	/// UnMapControls lowers it.
	/// </summary>
	private int	_playerCounter							= 0;
	
	protected override void DoStart() {
		InitControls();
		SetupContexts(false);
		ZScriptEgoist<ZGDfiGamepadManager>.sharedInstance.eventGamepadAdd		+= OnGamepadAdd;
		ZScriptEgoist<ZGDfiGamepadManager>.sharedInstance.eventGamepadRemove	+= OnGamepadRemove;
	}

	void OnDestroy() {
		// Checks hasInstance first, so unsubscribing does not go through sharedInstance when no
		// manager exists.
		if (ZScriptEgoist<ZGDfiGamepadManager>.hasInstance) {
			ZScriptEgoist<ZGDfiGamepadManager>.sharedInstance.eventGamepadAdd		-= OnGamepadAdd;
			ZScriptEgoist<ZGDfiGamepadManager>.sharedInstance.eventGamepadRemove	-= OnGamepadRemove;
		}
	}

	void Update () {
		// Skips all polling while no gamepad is mapped.
		if (_playerCounter != 0) {
			foreach (IControlItem item in _controlItems) {
				item.Update();
			}
		}
	}
	
	protected override IEnumerable<IControlItem> GetControlItems() {
		return _controlItems;
	}

	public void OnGamepadAdd(int newGamepadId)
	{
		MapControls(newGamepadId);
		// Contexts are rebuilt after the item list changes, so they include the new items.
		ResetupContexts(false);
	}

	public void OnGamepadRemove(int oldGamepadId)
	{
		UnMapControls(oldGamepadId);
		ResetupContexts(false);
	}

	private void MapGamepadAxis(ZGDfiMotion.Type motionType, int controlCode, ZGDfiMotionProducer.ProducerType producerType, ZDirQuad direction, int playerId, SyviLiaIMotionContainer motionContainer)
	{
		ZGDfiMotionProducer producer	= ZGDfiMotionProducer.Create(producerType, motionContainer, motionType);
		producer.playerId	= playerId;
		IControlItem item	= new GamepadMappingAxis(controlCode, producer, direction);
		_controlItems.Add(item);
	}

	private void MapGamepadButton(ZGDfiMotion.Type motionType, int controlCode, ZGDfiMotionProducer.ProducerType producerType, int playerId, SyviLiaIMotionContainer motionContainer)
	{
		ZGDfiMotionProducer producer	= ZGDfiMotionProducer.Create(producerType, motionContainer, motionType);
		producer.playerId	= playerId;
		IControlItem item	= new GamepadMappingButtons(controlCode, producer);
		_controlItems.Add(item);
	}

	private void InitControls()
	{
		_playerCounter	= 0;
		// The counter is reset first, so the four-player cap in MapControls counts only the
		// gamepads mapped here.
		int[] gamepadsIndeces	= ZScriptEgoist<ZGDfiGamepadManager>.sharedInstance.playersIndeces;
		for (int i = 0; i < gamepadsIndeces.Length; i++) {
			MapControls(gamepadsIndeces[i]);
		}
	}

	private void MapControls(int playerIndex)
	{
		// A player is mapped only while the counter is between 0 and 3. A fifth call, with the
		// counter at 4, returns without mapping anything.
		if (_playerCounter > 3) return;
		// Without the gameplay controller nothing is mapped and the counter is left unchanged.
		if (!ZScriptController<ZGDfiGpController>.isExist) return;
		ZGDfiMotionPool motionPool				= ZScriptController<ZGDfiGpController>.TryFind().GetModule<ZGDfiGpModuleControl>().motionPool;
		// Each player index selects its own motion block, so separate gamepads drive separate
		// blocks.
		ZGDfiMotionBlock motionBlock			= motionPool.GetMotionBlock(playerIndex);
		
		// A, B버튼으로 공격
		MapGamepadButton(ZGDfiMotion.Type.Attack, 1, ZGDfiMotionProducer.ProducerType.Press, playerIndex, motionBlock);
		MapGamepadButton(ZGDfiMotion.Type.Attack, 2, ZGDfiMotionProducer.ProducerType.Press, playerIndex, motionBlock);
		
		// 십자키 위로, 숫자 3 으로 Up
		MapGamepadButton(ZGDfiMotion.Type.JumpUp, 0, ZGDfiMotionProducer.ProducerType.ClickOnDown, playerIndex, motionBlock);
		MapGamepadButton(ZGDfiMotion.Type.JumpUp, 3, ZGDfiMotionProducer.ProducerType.ClickOnDown, playerIndex, motionBlock);

		// 십자키 아래로 Down
		MapGamepadButton(ZGDfiMotion.Type.JumpDown, 12, ZGDfiMotionProducer.ProducerType.ClickOnDown, playerIndex, motionBlock);

		// LB, RB로 Dash
		MapGamepadButton(ZGDfiMotion.Type.DashLeft, 4, ZGDfiMotionProducer.ProducerType.ClickOnDown, playerIndex, motionBlock);
		MapGamepadButton(ZGDfiMotion.Type.DashRight, 5, ZGDfiMotionProducer.ProducerType.ClickOnDown, playerIndex, motionBlock);
		
		// 십자키 좌우, 좌우 스틱으로 이동
		MapGamepadButton(ZGDfiMotion.Type.MoveLeft, 13, ZGDfiMotionProducer.ProducerType.Press, playerIndex, motionBlock);
		MapGamepadButton(ZGDfiMotion.Type.MoveRight, 14, ZGDfiMotionProducer.ProducerType.Press, playerIndex, motionBlock);
		
		// When this device check is true, no menu-toggle button is mapped. Otherwise button 10
		// toggles the menu on the pool shared by all players, not on the player's block.
		if (ZScriptEgoist<ZGDfiDeviceManager>.sharedInstance.IsOuya()) {
		}
		else {
			MapGamepadButton(ZGDfiMotion.Type.ToggleIgm, 10, ZGDfiMotionProducer.ProducerType.ClickOnDown, playerIndex, motionPool);
		}
		
		// Each of the two axes is mapped twice with opposite directions, so one axis feeds both
		// the MoveLeft and MoveRight producers.
		MapGamepadAxis(ZGDfiMotion.Type.MoveLeft, 0, ZGDfiMotionProducer.ProducerType.Press, ZDirQuad.Left, playerIndex, motionBlock);
		MapGamepadAxis(ZGDfiMotion.Type.MoveLeft, 6, ZGDfiMotionProducer.ProducerType.Press, ZDirQuad.Left, playerIndex, motionBlock);
		MapGamepadAxis(ZGDfiMotion.Type.MoveRight, 0, ZGDfiMotionProducer.ProducerType.Press, ZDirQuad.Right, playerIndex, motionBlock);
		MapGamepadAxis(ZGDfiMotion.Type.MoveRight, 6, ZGDfiMotionProducer.ProducerType.Press, ZDirQuad.Right, playerIndex, motionBlock);

		// LT, RT로 Shield
		MapGamepadAxis(ZGDfiMotion.Type.Shield, 4, ZGDfiMotionProducer.ProducerType.Press, ZDirQuad.Down, playerIndex, motionBlock);
		MapGamepadAxis(ZGDfiMotion.Type.Shield, 5, ZGDfiMotionProducer.ProducerType.Press, ZDirQuad.Down, playerIndex, motionBlock);

		// JumpDown fires once per press on a downward push of either axis, in addition to button
		// 12.
		MapGamepadAxis(ZGDfiMotion.Type.JumpDown, 1, ZGDfiMotionProducer.ProducerType.ClickOnDown, JalriNor.Model.ZDirQuad.Down, playerIndex, motionBlock);
		MapGamepadAxis(ZGDfiMotion.Type.JumpDown, 7, ZGDfiMotionProducer.ProducerType.ClickOnDown, JalriNor.Model.ZDirQuad.Down, playerIndex, motionBlock);
		_playerCounter	= _playerCounter + 1;
	}
	
	private void UnMapControls(int gamepadId)
	{
		// The counter drops by one per call, however many items match.
		--_playerCounter;
		// Matching items are collected first and removed in a second pass, because removing from
		// _controlItems while enumerating it would throw.
		List<IControlItem> removeTarget		= new List<IControlItem>();
		foreach (IControlItem item in _controlItems) {
			if (item.GetPlayerId() == gamepadId) {
				removeTarget.Add(item);		
			}
		}
		
		foreach (IControlItem item in removeTarget) {
			if (item.GetPlayerId() == gamepadId) _controlItems.Remove(item);
		}
	}
}
