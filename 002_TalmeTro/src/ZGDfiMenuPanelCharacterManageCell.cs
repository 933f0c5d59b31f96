/*
 * A table cell for one character with three visual states: not activated (no data), locked, and
 * unlocked. It switches between them by toggling the named child containers, and it shows the
 * character's icon, name, and premium and coin prices. The state is recomputed on every
 * SetDataCharacter call, but the containers are only re-toggled when the state changes. Purchase
 * controls appear only when the cell is selected and its character is locked. The selection frame
 * changes one frame later through a coroutine. Character-unlock events from the shared dispatcher
 * are handled between DoStart and DoOnDestroy.
 */
using System.Collections;
using JalriNor;
using JalriNor.Skeleton;
using JalriNor.Unity3d;
using UnityEngine;

internal class ZGDfiMenuPanelCharacterManageCell : ZGDfiTableViewCell {
    private const string containerCharacterName = "container_character";
    private const string containerCharacterLockedName = "container_character_locked";
    private const string containerPriceName = "container_price";
    private ZGDfiMenuDataStorageCharacter.DataCharacter _dataCharacter;
    private UISprite _sptCharacter;
    private UISprite _sptCharacterLocked;
    private ZGDfiLabel _lblCharacter;
    private ZGDfiLabel _lblPremium;
    private ZGDfiLabel _lblCoin;
    private ZGDfiButton _btnPurchase;
    private Transform _trContainerPrice;
    private ZGDfiIMenuPanelCharacterPurchaseDelegate _characterPurchaseDelegate;
    private CellState _state;
    private ZGDfiMenuDataStoragePurchase _dataStoragePurchase;
    /// <summary>
    /// Holds the icon sprite name captured in DoAwake; it is restored when the cell has no data.
    /// </summary>
    private string _spriteNameCharacterDefault = string.Empty;

    /// <summary>
    /// Gives None while no character data has been set.
    /// </summary>
    public ZGDfiMenuCharacterType characterType {
        get {
            var type = _dataCharacter != null ? _dataCharacter.characterType : ZGDfiMenuCharacterType.None;
            return type;
        }
    }

    protected override void DoAwake() {
        var trSptCharacter = transform.Find(string.Format("{0}/spt_icon", containerCharacterName));
        _sptCharacter = trSptCharacter.GetComponent<UISprite>();
        var trSptCharacterLocked = transform.Find(string.Format("{0}/spt_icon", containerCharacterLockedName));
        _sptCharacterLocked = trSptCharacterLocked.GetComponent<UISprite>();
        _spriteNameCharacterDefault = _sptCharacter.spriteName;
        var trLblCharacter = transform.Find("lbl_character");
        _lblCharacter = trLblCharacter.GetComponent<ZGDfiLabel>();
        var trLblPremium = transform.Find(string.Format("{0}/lbl_premium", containerPriceName));
        _lblPremium = trLblPremium.GetComponent<ZGDfiLabel>();
        var trLblCoin = transform.Find(string.Format("{0}/lbl_coin", containerPriceName));
        _lblCoin = trLblCoin.GetComponent<ZGDfiLabel>();
        var trBtnPurchase = transform.Find("btn_purchase");
        _btnPurchase = trBtnPurchase.GetComponent<ZGDfiButton>();
        _trContainerPrice = transform.Find(containerPriceName);
        _dataStoragePurchase = GameObject.Find("!context").GetComponent<ZGDfiMenuDataStoragePurchase>();
    }

    #region own

    /// <summary>
    /// A null dataCharacter puts the cell in NotActivated.
    /// </summary>
    public void SetDataCharacter(ZGDfiMenuDataStorageCharacter.DataCharacter dataCharacter, bool isSelected) {
        _dataCharacter = dataCharacter;
        var state = (_dataCharacter != null
                ? (_dataCharacter.isLocked ? CellState.Locked : CellState.Unlocked)
                : CellState.NotActivated);

        // _state starts at Idle, the enum's default, so the first call always switches state. For
        // example, a locked character goes Idle to Locked.
        if (state != _state) {
            SwitchToState(state);
        }

        if (_dataCharacter != null) {
            _sptCharacter.spriteName = _dataCharacter.GetValue<string>(TalmeTro.ZDataKey.characterIconLarge1);
            _sptCharacterLocked.spriteName = _dataCharacter.GetValue<string>(TalmeTro.ZDataKey.characterIconLarge1);
            _lblPremium.text = string.Format("{0}", _dataCharacter.GetValue<int>(TalmeTro.ZDataKey.characterPricePremium));
            _lblCoin.text = string.Format("{0}", _dataCharacter.GetValue<int>(TalmeTro.ZDataKey.characterPriceCoin));
            _lblCharacter.text = _dataCharacter.name;
        }
        else {
            // Only the main icon is reset. The labels keep their earlier text, but the purchase
            // controls are already hidden by the NotActivated switch.
            _sptCharacter.spriteName = _spriteNameCharacterDefault;
        }

        ChangeSelectFrameState(isSelected);
    }

    /// <summary>
    /// Every state hides the purchase controls. Only DoSelect turns them on again.
    /// </summary>
    private void SwitchToState(CellState state) {
        switch (state) {
            case CellState.NotActivated: {
                gameObject.SetChildActiveRecursively(containerCharacterName, false);
                gameObject.SetChildActiveRecursively(containerCharacterLockedName, false);
                ChangePurchaseControlsState(false);
                break;
            }
            case CellState.Locked: {
                gameObject.SetChildActiveRecursively(containerCharacterName, false);
                gameObject.SetChildActiveRecursively(containerCharacterLockedName, true);
                ChangePurchaseControlsState(false);
                break;
            }
            case CellState.Unlocked: {
                gameObject.SetChildActiveRecursively(containerCharacterName, true);
                gameObject.SetChildActiveRecursively(containerCharacterLockedName, false);
                ChangePurchaseControlsState(false);
                break;
            }
            default: {
                break;
            }
        }
        _state = state;
    }

    private void ChangePurchaseControlsState(bool isActive) {
        _btnPurchase.isLocked = !isActive;
        _btnPurchase.gameObject.SetActive(isActive);
        // The price container is hidden by scaling it to zero, not by deactivating it.
        _trContainerPrice.localScale = (isActive ? Vector3.one : Vector3.zero);
    }

    private void ChangeSelectFrameState(bool isActive) {
        StartCoroutine(CoChangeSelectFrameState(isActive));
    }

    /// <summary>
    /// Waits one frame before toggling the "spt_frame" child.
    /// </summary>
    private IEnumerator CoChangeSelectFrameState(bool isActive) {
        yield return null;
        gameObject.SetChildActiveRecursively(name: "spt_frame", value: isActive);
    }

    public void SetPlayerName(string playerName) {
        _lblCharacter.text = playerName;
    }

    #endregion

    #region event handles

    /// <summary>
    /// Only moves a Locked cell to Unlocked. _dataCharacter is not replaced, so its isLocked flag
    /// keeps whatever value the data object holds.
    /// </summary>
    private void OnCharacterUnlock(NorroRel.ZCharacterType gpCharacterType) {
        if (gpCharacterType.ToMenuCharacterType() == characterType && _state == CellState.Locked) {
            SwitchToState(CellState.Unlocked);
        }
    }

    #endregion

    #region implement ZGDfiTableViewCell

    protected override void DoDeselect() {
        ChangeSelectFrameState(false);
        ChangePurchaseControlsState(false);
    }

    /// <summary>
    /// isLockedMatched is always true, so the purchase controls are active exactly when the
    /// selected character is locked.
    /// </summary>
    protected override void DoSelect() {
        var isLockedMatched = (1 == 1);
        ChangeSelectFrameState(true);
        var isPurchaseActive = (_dataCharacter.isLocked == isLockedMatched);
        ChangePurchaseControlsState(isPurchaseActive);
    }

    /// <summary>
    /// The frame is shown at start.
    /// </summary>
    protected override void DoStart() {
        ChangeSelectFrameState(true);
        ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventCharacterUnlock += OnCharacterUnlock;
    }

    protected override void DoOnDestroy() {
        ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventCharacterUnlock -= OnCharacterUnlock;
    }

    #endregion

    private enum CellState {
        Idle,
        NotActivated,
        Locked,
        Unlocked
    }
};
