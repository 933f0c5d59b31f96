/*
 * Player-select cell that shows one character's icon, lock state, prices and a player name.
 * SetDataCharacter maps the data to a CellState, and SwitchToState toggles the character, locked
 * and price containers to match. The purchase button opens an unlock alert, and
 * DoClickedBtnAtIndex routes the premium or coin choice to the character purchase delegate. An
 * unlock event from the shared event dispatcher turns a Locked cell Unlocked. DoAwake finds its
 * children by path, so those paths must exist under this object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using JalriNor.Skeleton;
using JalriNor.Unity3d;

internal class ZGDfiMenuPanelPlayerSelectCellCharacterIcon : ZGDfiMenuPanelPlayerSelectCell
  , ZGDfiIButtonDelegate<ZGDfiMenuPanelPlayerSelectBtn.BtnType>
{
  /// <summary>
  /// Alert button indices as DoClickedBtnAtIndex receives them: 0 buys with premium currency, 1
  /// buys with coins, 2 cancels.
  /// </summary>
  private const int buttonIndexPurchasePremium = 0;
  private const int buttonIndexPurchaseCoin = 1;
  private const int buttonIndexCancel = 2;

  private const string containerCharacterName = "container_character";
  private const string containerCharacterLockedName = "container_character_locked";
  private const string containerPriceName = "container_price";

  public GameObject goCharacterPurchaseDelegate;

  private ZGDfiMenuDataStorageCharacter.DataCharacter _dataCharacter;

  private UISprite _sptCharacter;
  private UISprite _sptCharacterLocked;
  private ZGDfiLabel _lblPlayer;
  private ZGDfiLabel _lblPremium;
  private ZGDfiLabel _lblCoin;
  private ZGDfiButton _btnPurchase;

  private ZGDfiIMenuPanelCharacterPurchaseDelegate _characterPurchaseDelegate;

  /// <summary>
  /// Icon sprite name captured from the prefab in DoAwake; SetDataCharacter restores it when given
  /// null data.
  /// </summary>
  private string _spriteNameCharacterDefault = string.Empty;

  private enum CellState
  {
    Idle = 0,
    NotActivated = 1,
    Locked,
    Unlocked,
  }

  /// <summary>
  /// Starts as Idle, a state SetDataCharacter never produces, so the first call to SetDataCharacter
  /// always runs SwitchToState.
  /// </summary>
  private CellState _state;

  private ZGDfiMenuDataStoragePurchase _dataStoragePurchase;

  public ZGDfiMenuCharacterType characterType
  {
    get
    {
      // Returns None when no character data has been set.
      var r = (_dataCharacter != null)
        ? _dataCharacter.characterType
        : ZGDfiMenuCharacterType.None;
      return r;
    }
  }

  private ZGDfiIMenuPanelCharacterPurchaseDelegate characterPurchaseDelegate
  {
    get
    {
      // Resolved from goCharacterPurchaseDelegate on first use and then cached; a null result is
      // looked up again on the next access.
      if (_characterPurchaseDelegate == null) {
        _characterPurchaseDelegate = goCharacterPurchaseDelegate.TryGetScriptOfType<ZGDfiIMenuPanelCharacterPurchaseDelegate>();
      }
      return _characterPurchaseDelegate;
    }
  }

  public override MenuPlayerCellType menuPlayerCellType
  {
    get
    {
      return MenuPlayerCellType.CharacterIcon;
    }
  }

  protected override void DoAwake()
  {
    var transSptCharacter = transform.Find(
        string.Format("{0}/spt_icon", containerCharacterName));
    _sptCharacter = transSptCharacter.GetComponent<UISprite>();

    var transSptCharacterLocked = transform.Find(
        string.Format("{0}/spt_icon", containerCharacterLockedName));
    _sptCharacterLocked = transSptCharacterLocked.GetComponent<UISprite>();

    _spriteNameCharacterDefault = _sptCharacter.spriteName;

    var transLblPlayer = transform.Find("lbl_player");
    _lblPlayer = transLblPlayer.GetComponent<ZGDfiLabel>();

    var transLblPremium = transform.Find(
        string.Format("{0}/lbl_premium", containerPriceName));
    _lblPremium = transLblPremium.GetComponent<ZGDfiLabel>();

    var transLblCoin = transform.Find(
        string.Format("{0}/lbl_coin", containerPriceName));
    _lblCoin = transLblCoin.GetComponent<ZGDfiLabel>();

    var transBtnPurchase = transform.Find("btn_purchase");
    _btnPurchase = transBtnPurchase.GetComponent<ZGDfiButton>();

    // Requires a scene GameObject named !context that carries a ZGDfiMenuDataStoragePurchase
    // component.
    _dataStoragePurchase = GameObject.Find("!context").GetComponent<ZGDfiMenuDataStoragePurchase>();
  }

  protected override void DoStart()
  {
    ChangeSelectFrameState(true);
    // DoOnDestroy removes this handler so the shared dispatcher stops calling a destroyed cell.
    ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventCharacterUnlock += OnCharacterUnlock;
  }

  protected override void DoOnDestroy()
  {
    ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventCharacterUnlock -= OnCharacterUnlock;
  }

  protected override void DoDeselect()
  {
  }

  protected override void DoSelect()
  {
  }

  public void SetDataCharacter(ZGDfiMenuDataStorageCharacter.DataCharacter dataCharacter, bool isCurPlayer, string playerName)
  {
    _dataCharacter = dataCharacter;

    // Null data gives NotActivated; otherwise isLocked chooses between Locked and Unlocked.
    var newState = CellState.NotActivated;
    if (_dataCharacter != null) {
      newState = _dataCharacter.isLocked
          ? CellState.Locked
          : CellState.Unlocked;
    }
    if (newState != _state) {
      SwitchToState(newState);
    }

    if (_dataCharacter != null) {
      // Both icons get the same large icon name, so the locked container shows the same art.
      _sptCharacter.spriteName = _dataCharacter.GetValue<string>(TalmeTro.ZDataKey.characterIconLarge1);
      _sptCharacterLocked.spriteName = _dataCharacter.GetValue<string>(TalmeTro.ZDataKey.characterIconLarge1);
      _lblPremium.text = string.Format("{0}", _dataCharacter.GetValue<int>(TalmeTro.ZDataKey.characterPricePremium));
      _lblCoin.text = string.Format("{0}", _dataCharacter.GetValue<int>(TalmeTro.ZDataKey.characterPriceCoin));
    }
    else {
      // With null data only the normal icon is reset; the locked icon and both price labels keep
      // the previous character's values.
      _sptCharacter.spriteName = _spriteNameCharacterDefault;
    }

    ChangeSelectFrameState(isCurPlayer);
    SetPlayerName(playerName);
  }

  /// <summary>
  /// Alert callback. Index 2 and any unknown index do nothing. The purchase branches read
  /// _dataCharacter, which is set here because the purchase button is shown only in the Locked
  /// state, and that state is reached only with data.
  /// </summary>
  private void DoClickedBtnAtIndex(ZGDfiAlertView alertView, int buttonIndex)
  {
    switch (buttonIndex) {
      case buttonIndexCancel:
        break;
      case buttonIndexPurchasePremium:
        characterPurchaseDelegate.HandleCharacterPurchase(playerType, _dataCharacter.characterType,
            ZGDfiMenuCurrencyType.Premium);
        break;
      case buttonIndexPurchaseCoin:
        characterPurchaseDelegate.HandleCharacterPurchase(playerType, _dataCharacter.characterType,
            ZGDfiMenuCurrencyType.Coin);
        break;
      default:
        break;
    }
  }

  /// <summary>
  /// Applies one state's visibility set. Idle hits the default case, so no objects change, but Idle
  /// is still stored in _state.
  /// </summary>
  private void SwitchToState(CellState state)
  {
    switch (state) {
      case CellState.NotActivated: {
        gameObject.SetChildActiveRecursively(containerCharacterName, false);
        gameObject.SetChildActiveRecursively(containerCharacterLockedName, false);
        ChangePurchaseControlsState(false);
      } break;
      case CellState.Locked: {
        gameObject.SetChildActiveRecursively(containerCharacterName, false);
        gameObject.SetChildActiveRecursively(containerCharacterLockedName, true);
        ChangePurchaseControlsState(true);
      } break;
      case CellState.Unlocked: {
        gameObject.SetChildActiveRecursively(containerCharacterName, true);
        gameObject.SetChildActiveRecursively(containerCharacterLockedName, false);
        ChangePurchaseControlsState(false);
      } break;
      default:
        break;
    }
    _state = state;
  }

  private void ChangePurchaseControlsState(bool isActive)
  {
    // The button is locked as well as hidden, and the price container follows the same flag.
    _btnPurchase.isLocked = !isActive;
    _btnPurchase.gameObject.SetActive(isActive);
    gameObject.SetChildActiveRecursively(containerPriceName, isActive);
  }

  private void ChangeSelectFrameState(bool isActive)
  {
    // Deferred by one frame through CoChangeSelectFrameState, so the spt_frame child changes only
    // after that frame.
    StartCoroutine(CoChangeSelectFrameState(isActive));
  }

  private IEnumerator CoChangeSelectFrameState(bool isActive)
  {
    yield return null;
    gameObject.SetChildActiveRecursively("spt_frame", isActive);
  }

  public void SetPlayerName(string playerName)
  {
    _lblPlayer.text = playerName;
  }

  private void OnCharacterUnlock(NorroRel.ZCharacterType gpCharacterType)
  {
    // Only a Locked cell that shows the unlocked character switches; the character data's own
    // isLocked flag is not changed here.
    if (gpCharacterType.ToMenuCharacterType() == characterType
        && _state == CellState.Locked)
    {
      SwitchToState(CellState.Unlocked);
    }
  }

  #region ZGDfiIButtonDelegate implementation

  public void OnClick(ZGDfiMenuPanelPlayerSelectBtn.BtnType buttonType, object buttonTag)
  {
    switch (buttonType) {
      case ZGDfiMenuPanelPlayerSelectBtn.BtnType.Purchase: {
        var pricePremium = _dataCharacter.GetValue<int>(TalmeTro.ZDataKey.characterPricePremium);
        var priceCoin = _dataCharacter.GetValue<int>(TalmeTro.ZDataKey.characterPriceCoin);

        var name = TalmeTro.ZLocUtility.String(_dataCharacter.GetValue<string>(TalmeTro.ZDataKey.characterNameFullKey));
        var desc = TalmeTro.ZLocUtility.String(_dataCharacter.GetValue<string>(TalmeTro.ZDataKey.characterDescriptionKey));

        var assetNameLarge = _dataCharacter.GetValue<string>(TalmeTro.ZDataKey.characterIconLarge2);

        // Opens the unlock alert with the localized name, description and large icon. Both prices
        // are formatted through common_format_string, and DoClickedBtnAtIndex is the button
        // handler.
        ZGDfiAlertView.CreateAlertViewCharacterUnlock(
            name, desc, assetNameLarge,
            DoClickedBtnAtIndex,
            2,
            TalmeTro.ZLocUtility.StringFormat("common_format_string", pricePremium),
            TalmeTro.ZLocUtility.StringFormat("common_format_string", priceCoin)
                );
      } break;
      default:
        break;
    }
  }

  public void OnPress(ZGDfiMenuPanelPlayerSelectBtn.BtnType buttonType, bool isPressed)
  {
  }

  #endregion
}
