/*
 * One row of the match results table, which fills the player icon, medal, stats and background
 * from a DataResult and decides whether the friend-invite button shows. The owning view creates
 * the cell, sets inviteDelegate and calls SetData. A click on the invite button goes back through
 * that delegate with the cell's index and the player's id, and the view calls
 * SwitchToStatePlayerInvited once the invite succeeds. OnClick reads the stored DataResult, so
 * SetData must come before any click.
 */
using UnityEngine;
using TalmeTro;
using JalriNor.Global;
using JalriNor.Skeleton;
using FF.Utility;

internal class ZGDfiMenuPanelResultCell : ZGDfiTableViewCell, ZGDfiIButtonDelegate<ZGDfiScreenBtnInvite.BtnType>
{
	private const string sptBackNameEven = "spt_back18";
	private const string sptBackNameOdd = "spt_back19";
	private const string sptBackNameCurrent = "spt_back36";
	/// <summary>
	/// Kept from SetData so that OnClick can report the player id.
	/// </summary>
	private ZGDfiScreenControllerMatchResults.DataResult _dataResult;

	public ZGDfiIMenuPanelResultInviteDelegate inviteDelegate;

	public ZGDfiLabel lblPlayerName;
	public ZGDfiLabel lblFrags;
	public ZGDfiLabel lblDeath;
	public ZGDfiLabel lblRating;
	public ZGDfiLabel lblDeltaRaing;
	public ZGDfiLabel lblValor;
	public ZGDfiLabel lblDeltaValor;
	
	public UISprite sptMedalGold;
	public UISprite sptMedalSilver;
	public UISprite sptMedalBronze;
	public UISprite sptMedalWood;

	private ZGDfiButton _btnFriendInvite;
	private ZGDfiLabel _lblPlayerType;
	private UISprite _sptBack;

	/// <summary>
	/// Caches the child label, invite button and background sprite by path, so these children must
	/// exist under these names in the prefab.
	/// </summary>
	protected override void DoAwake()
	{
		Transform tfmPlayerType = transform.Find("lbl_player_type");
		_lblPlayerType = tfmPlayerType.GetComponent<ZGDfiLabel>();
		
		Transform tfmBtnInvite = transform.Find("container_btn/btn_invite");
		_btnFriendInvite = tfmBtnInvite.GetComponent<ZGDfiButton>();

		Transform tfmSptBack = transform.Find("spt_back");
		_sptBack = tfmSptBack.GetComponent<UISprite>();
	}

	public void SetData(ZGDfiScreenControllerMatchResults.DataResult dataResult, bool isEven)
	{
		_dataResult = dataResult;

		string gpCharacterTypeId = ZEnumUtility.ToEnumId(_dataResult.playerOutcome.characterType);
		// The slot index is formatted into the hud icon key, and the icon name is read from the
		// character data under the character type id and that key.
		string slotIndex = string.Format(ZDataKey.characterHudIconFormat, (_dataResult.playerOutcome.slotIndex));
		string iconName = ZDataUtility.GetValue<string>(ZDataKey.dataCharacters, gpCharacterTypeId
			, ZDataKey.characterHudData, slotIndex);
		
		SetPlayerIcon(iconName);

		// At most one medal sprite is enabled, the one matching the outcome's medal; any other
		// medal value enables none.
		sptMedalGold.enabled = 		_dataResult.playerOutcome.medal == ZGDfiEgContext.Medal.Golden;
		sptMedalSilver.enabled = 	_dataResult.playerOutcome.medal == ZGDfiEgContext.Medal.Silver;
		sptMedalBronze.enabled = 	_dataResult.playerOutcome.medal == ZGDfiEgContext.Medal.Bronze;
		sptMedalWood.enabled = 		_dataResult.playerOutcome.medal == ZGDfiEgContext.Medal.Wooden;

		lblPlayerName.text = _dataResult.playerOutcome.playerName;
		lblFrags.text = _dataResult.playerOutcome.frags.ToString();
		lblDeath.text = _dataResult.playerOutcome.deaths.ToString();
		lblValor.text = _dataResult.playerOutcome.valor.ToString();
		// The valor delta always gets a plus sign.
		lblDeltaValor.text = string.Format("+{0}", _dataResult.playerOutcome.deltaValor);
		lblRating.text = _dataResult.playerOutcome.rating.ToString();
		// The rating delta gets a plus sign only when it is non-negative: 0 shows "+0", 12 shows
		// "+12" and -5 shows "-5".
		lblDeltaRaing.text = _dataResult.playerOutcome.deltaRating >= 0 ? string.Format("+{0}", _dataResult.playerOutcome.deltaRating) : string.Format("{0}", _dataResult.playerOutcome.deltaRating);

		// The current player's row uses its own background, and other rows alternate by the isEven
		// flag passed in by the view.
		if (_dataResult.playerType == ZGDfiScreenControllerMatchResults.PlayerType.CurPlayer)
		{
			_sptBack.spriteName = sptBackNameCurrent;
		}
		else
		{
			_sptBack.spriteName = isEven ? sptBackNameEven : sptBackNameOdd;
		}
		
		if (_dataResult.playerType == ZGDfiScreenControllerMatchResults.PlayerType.CurPlayer)
		{
			_lblPlayerType.text = string.Empty;
			ChangeBtnState(false);
		}
		else
		{
			// isGuest holds whether the viewing user is a guest; when it is true, every other row
			// gets the self-guest label and no invite button, whatever its player type.
			if (!_dataResult.isGuest)
			{
				switch (_dataResult.playerType)
				{
					case ZGDfiScreenControllerMatchResults.PlayerType.CurPlayer:
					case ZGDfiScreenControllerMatchResults.PlayerType.CurPlayerSelfOpponent:
						_lblPlayerType.text = string.Empty;
						ChangeBtnState(false);
						break;
					case ZGDfiScreenControllerMatchResults.PlayerType.Guest:
						_lblPlayerType.SetLocalizedText(ZLocUtility.String("menu_result_guest"));
						ChangeBtnState(false);
						break;
					case ZGDfiScreenControllerMatchResults.PlayerType.Friend:
						_lblPlayerType.SetLocalizedText(ZLocUtility.String("menu_result_friend")); 
						ChangeBtnState(false);
						break;
					// Only players who are neither guests nor friends get the invite button.
					case ZGDfiScreenControllerMatchResults.PlayerType.PlayerNotFriend:
						_lblPlayerType.text = string.Empty;
						ChangeBtnState(true);
						break;
				}
			}
			else
			{
				_lblPlayerType.SetLocalizedText(ZLocUtility.String("menu_result_self_guest"));
				ChangeBtnState(false);
			}			
		}
	}

	/// <summary>
	/// The view calls this after a successful invite: it hides the button so the invite can't be
	/// sent again, and it relabels the row.
	/// </summary>
	public void SwitchToStatePlayerInvited()
	{
		ChangeBtnState(false);
		
		_lblPlayerType.SetLocalizedText(ZLocUtility.String("menu_result_invited"));
	}

	/// <summary>
	/// Only the child whose name matches iconName stays active. The container itself is among the
	/// results and stays active too.
	/// </summary>
	private void SetPlayerIcon(string iconName)
	{
		GameObject goIconContainer = transform.FindChild("icons_container").gameObject;

		// We need to get all childs, not only direct. Thats why GetComponentInChildren
		Transform[] iconsInContainer = goIconContainer.GetComponentsInChildren<Transform>();
		for (int i = 0; i < iconsInContainer.Length; i++)
		{
			GameObject icon = iconsInContainer[i].gameObject;
			// Children nested under a matching icon are deactivated unless they carry the same
			// name.
			icon.SetActive(icon == goIconContainer || icon.name.Equals(iconName));
		}

	}
	
	/// <summary>
	/// Locking and hiding move together, so a hidden button is also locked.
	/// </summary>
	private void ChangeBtnState(bool isActive)
	{
		_btnFriendInvite.isLocked = !isActive;
		_btnFriendInvite.gameObject.SetActive(isActive);
	}

#region ZGDfiIButtonDelegate
	
	public void OnClick(ZGDfiScreenBtnInvite.BtnType buttonType, object buttonTag)
	{
		// index is inherited from the table cell, and the view uses it to find this same row
		// again.
		inviteDelegate.HandleInvite(index, _dataResult.playerOutcome.playerId);
	}

	public void OnPress(ZGDfiScreenBtnInvite.BtnType buttonType, bool isPressed)
	{
	}

#endregion ZGDfiIButtonDelegate
}
