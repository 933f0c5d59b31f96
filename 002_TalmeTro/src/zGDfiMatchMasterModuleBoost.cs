/*
 * Module that tracks the selected boost and keeps the coin balance in step with it. Selecting a
 * boost charges or refunds only the price difference from the previous one. Cancel refunds the
 * whole price and clears the selection, End reports any nonzero coin spend, and both save the
 * profile. SetupGpConfig puts the boost prefab on the first local player's slot and records the
 * boost id in the last menu config.
 */
using UnityEngine;
using NorroRel;
using TalmeTro;
using JalriNor.Skeleton;

internal class ZGDfiMatchMasterModuleBoost : ZGDfiMatchMasterModule
{
	[SerializeField]
	private ZGDfiMenuDataStorageBoost.DataBoost _dataBoost;

	public ZGDfiMatchMasterModuleBoost()
	{
	}

	protected override void DoBegin()
	{
		base.DoBegin();
		GameObject context = GameObject.Find("!context");
		ZGDfiMenuDataStorageBoost boostStorage = context.GetComponent<ZGDfiMenuDataStorageBoost>();
	}

	protected override void DoEnd()
	{
		if (this.dataBoost != null)
		{
			int boostPrice = this.dataBoost.GetValue<int>(ZDataKey.boostPrice);
			if (boostPrice != 0)
			{
				ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventCoinsSpendForBoost(this.dataBoost.boostId, boostPrice);
			}
		}
		ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();
	}

	protected override void DoCancel()
	{
		// Refunds the full price of the held boost; with none held, the balance changes by zero.
		int boostPrice = (this.dataBoost == null) ? 0 : this.dataBoost.GetValue<int>(ZDataKey.boostPrice);
		ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.ChangeCoins(boostPrice);
		this.dataBoost = null;
		ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();
	}

	public override void SetupGpConfig(ZGpConfig gpConfig)
	{
		if (this.dataBoost != null)
		{
			ZGpConfig.FfaDef ffaDef = (ZGpConfig.FfaDef)gpConfig.modeDef;
			// Only the first local slot index gets the boost, so the FfaDef must already list at
			// least one.
			int playerSlotIndex = ffaDef.localSlotIndexes[0];
			ZGpConfig.Slot slot = ffaDef.GetSlot(playerSlotIndex);
			slot.boost = this.dataBoost.GetValue<string>(ZDataKey.boostPrefab);
		}
		if (this.dataBoost != null)
		{
			ZScriptEgoist<ZGDfiSceneManager>.sharedInstance.menuLastConfig.boostId = this.dataBoost.boostId;
		}
		else
		{
			ZScriptEgoist<ZGDfiSceneManager>.sharedInstance.menuLastConfig.boostId = string.Empty;
		}
	}

	public ZGDfiMenuDataStorageBoost.DataBoost dataBoost
	{
		get
		{
			return this._dataBoost;
		}
		private set
		{
			this._dataBoost = value;
		}
	}

	public bool ShouldSelectBoost(ZGDfiMenuDataStorageBoost.DataBoost newDataBoost)
	{
		int curPrice = (this.dataBoost == null) ? 0 : this.dataBoost.GetValue<int>(ZDataKey.boostPrice);
		int newPrice = (newDataBoost == null) ? 0 : newDataBoost.GetValue<int>(ZDataKey.boostPrice);
		// Positive means coins come back and negative means more are paid: swapping a 50-coin
		// boost for an 80-coin one gives -30, which CouldChangeCoins must allow.
		int changePrice = curPrice - newPrice;
		ZCharacterType characterType = this.GetCharacterType();
		// A boost is also refused while the current character's level is below the level the boost
		// needs; a null choice is never locked.
		bool shouldLockBoost = newDataBoost != null && ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.GetLevel(characterType) < ZGDfiMenuBoostUtility.GetPlayerLevelForBoost(newDataBoost);
		bool shouldSelectBoost = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.CouldChangeCoins(changePrice) && !shouldLockBoost;
		return shouldSelectBoost;
	}

	public void SelectBoost(ZGDfiMenuDataStorageBoost.DataBoost newDataBoost)
	{
		int curPrice = (this.dataBoost == null) ? 0 : this.dataBoost.GetValue<int>(ZDataKey.boostPrice);
		int newPrice = (newDataBoost == null) ? 0 : newDataBoost.GetValue<int>(ZDataKey.boostPrice);
		int changePrice = curPrice - newPrice;
		// Swapping an 80-coin boost for none gives +80, which refunds it; an equal price skips the
		// coin call.
		if (changePrice != 0)
		{
			ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.ChangeCoins(changePrice);
		}
		this.dataBoost = newDataBoost;
	}

	private ZCharacterType GetCharacterType()
	{
		ZGDfiMatchMasterModuleFfa masterModuleFfaLocal = ZGDfiMatchMaster.Find().GetModule<ZGDfiMatchMasterModuleFfa>();
		ZGDfiMatchMasterModuleFfa.PlayerData playerData = masterModuleFfaLocal.localPlayers[0];
		ZGpConfig.Slot slot = masterModuleFfaLocal.GetSlot(playerData.playerType.ToPlayerIndex());
		ZCharacterType characterType = slot.characterType;
		return characterType;
	}
}
