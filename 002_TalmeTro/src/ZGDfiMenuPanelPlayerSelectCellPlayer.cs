/*
 * Table cell showing a character icon and name for one player. Init caches the sprite and label
 * children and remembers the sprite's starting name, which SetCharacter restores when given null.
 * Selection is shown by turning the spt_frame children on or off.
 */
using UnityEngine;

using JalriNor.Model;
using JalriNor.Unity3d;

using NorroRel;


class ZGDfiMenuPanelPlayerSelectCellPlayer : ZGDfiTableViewCell {
    private UISprite _sptCharacter;
    private UILabel _lblCharacter;

    private string _spriteNameCharacterDefault = string.Empty;
    
    private ZGDfiMenuDataStorageCharacter.DataCharacter _dataCharacter;
    public ZGDfiMenuPlayerType playerType;

    public ZGDfiMenuCharacterType characterType {
        get {
            // With no character set, this reports None.
            ZGDfiMenuCharacterType result = _dataCharacter != null ? _dataCharacter.characterType : ZGDfiMenuCharacterType.None;
            return result;
        }
    }

    #region Parent

    protected override void DoAwake() {
        Init();
    }

    protected override void DoStart() {
        isSelectable = true;
        SetPlayerFrameEnabled(isEnabled: false);
    }

    protected override void DoDeselect() {       
        SetPlayerFrameEnabled(isEnabled: false);
    }

    protected override void DoSelect() {
        SetPlayerFrameEnabled(isEnabled: true);
    }

    protected override void DoOnClick() {
    }

    #endregion

    /// <summary>
    /// Needs Init to have run first, because it writes to the cached sprite and label.
    /// </summary>
    public void SetCharacter(ZGDfiMenuDataStorageCharacter.DataCharacter dataCharacter) {
        _dataCharacter = dataCharacter;
        
        if (_dataCharacter != null) {
            _sptCharacter.spriteName = _dataCharacter.GetValue<string>(TalmeTro.ZDataKey.characterIconLarge1);
            _lblCharacter.text = _dataCharacter.name;
        }
        else {
            _sptCharacter.spriteName = _spriteNameCharacterDefault;
            _lblCharacter.text = string.Empty;
        }
    }

    protected void SetPlayerFrameEnabled(bool isEnabled) {
        // DoSelect and DoDeselect call this, so the frame follows the cell's selection state.
        ZGDfiMenuTools.SetChildActiveRecursively(this.gameObject, "spt_frame", isEnabled);
    }

    protected void Init() {
        _sptCharacter = this.transform.Find("spt_icon_character").GetComponent<UISprite>();
        // Read before any SetCharacter call, so it holds the sprite the prefab was built with.
        _spriteNameCharacterDefault = _sptCharacter.spriteName;

        _lblCharacter = this.transform.Find("lbl_character").GetComponent<UILabel>();
    }
}
