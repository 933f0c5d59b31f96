/*
 * Shows the training player's character icon cell and buys characters. On a purchase request, a
 * coroutine starts a purchase job from the factory on the context object and polls it once per
 * frame until fetched. Only on success does it refresh the cell and tell the update delegate,
 * which lets the screen re-check its Next button. Selecting a character shows it in the same cell
 * with the current profile name.
 */
using System.Collections;
using UnityEngine;

using JalriNor.Skeleton;
using JalriNor.Unity3d;

using TalmeTro;

class ZGDfiMenuTrainingLocalCharacterInfo : MonoBehaviour
, ZGDfiIMenuPanelCharacterPurchaseDelegate
, ZGDfiIMenuPanelCharacterSelectDelegate
{
	public GameObject						goPanelCharacterSelect;
	public AudioSource						soundPurchaseComplete;
	public GameObject						goCharacterInfoUpdateDelegate;

	private ZGDfiMenuDataStorageCharacter	_dataStorageCharacter;
	private ZGDfiMenuJobPurchaseFactory		_jobPurchaseFactory;
	
	private ZGDfiMenuPanelPlayerSelectCellCharacterIcon	_cellCharacterIcon;
	
	private ZGDfiIMenuPanelPlayerSelectDelegate			_playerSelectDelegate;
	private ZGDfiIMenuCharacterInfoUpdateDelegate		_characterInfoUpdateDelegate;

	public void Start()
	{
		// Both lookups need a GameObject named !context in the scene carrying these components.
		_dataStorageCharacter = GameObject.Find("!context").GetComponent<ZGDfiMenuDataStorageCharacter>();
		_jobPurchaseFactory = GameObject.Find("!context").GetComponent<ZGDfiMenuJobPurchaseFactory>();
		
		Transform	t = this.transform.Find("player0_cell_player_icon");
		_cellCharacterIcon = t.GetComponent<ZGDfiMenuPanelPlayerSelectCellCharacterIcon>();
		
		_characterInfoUpdateDelegate = goCharacterInfoUpdateDelegate.TryGetScriptOfType<ZGDfiIMenuCharacterInfoUpdateDelegate>();
	}
	
	public void ChangeCharacterIconPlayerName(string playerName)
	{
		_cellCharacterIcon.SetPlayerName(playerName);
	}
	
	void HandleCellDataUpdate(ZGDfiMenuCharacterType characterType)
	{
	}
	
	void TryPurchase(ZGDfiMenuCharacterType characterType, ZGDfiMenuCurrencyType currencyType)
	{
		StartCoroutine(CoPurchase(characterType, currencyType));
	}
	
	IEnumerator CoPurchase(ZGDfiMenuCharacterType characterType, ZGDfiMenuCurrencyType currencyType)
	{
		JalriNor.ZIJob	jobCharacterPurchase = _jobPurchaseFactory.CreateJobPurchaseCharacter(
			characterType.ToGpCharacterType(), currencyType, string.Empty);
		jobCharacterPurchase.Begin();
		
		// Yields one frame per check until the job reports it has fetched a result.
		while(!jobCharacterPurchase.isFetched)
		{
			yield return null;
		}
		
		// A failed purchase leaves the cell and the delegate untouched.
		if (jobCharacterPurchase.isSuccessful)
		{
			UpdatePlayerCell(characterType);
		}
	}

	void UpdatePlayerCell(ZGDfiMenuCharacterType characterType)
	{
		// Re-reads the character from storage so the cell shows its state after the purchase.
		ZGDfiMenuDataStorageCharacter.DataCharacter	dc = _dataStorageCharacter[characterType];
		
		_cellCharacterIcon.SetDataCharacter(
			dc, true, ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.profileName);
		
		_characterInfoUpdateDelegate.HandleDataUpdate(characterType);
	}
	
	#region ZGDfiIMenuPanelCharacterSelectDelegate
	public void HandleCharacterSelect(ZGDfiMenuCharacterType characterType)
	{
		ZGDfiMenuDataStorageCharacter.DataCharacter	dc = _dataStorageCharacter[characterType];
		
		_cellCharacterIcon.SetDataCharacter(
			dc, true, ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.profileName);
	}
	#endregion

	#region ZGDfiIMenuPanelCharacterPurchaseDelegate
	public void HandleCharacterPurchase(ZGDfiMenuPlayerType playerType, ZGDfiMenuCharacterType characterType, ZGDfiMenuCurrencyType currencyType)
	{
		TryPurchase(characterType, currencyType);
	}
	#endregion
}
