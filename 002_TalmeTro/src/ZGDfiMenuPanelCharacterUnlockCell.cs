/*
 * Table cell for one unlockable character. DoAwake caches an icon sprite, a name label and a frame
 * sprite by child path. The frame is the selection highlight: it is hidden at awake and on
 * DoDeselect, and shown on DoSelect. The character type comes from the serialized field, which
 * defaults to None. SetDataCharacter fills the icon and name from the stored data for that type.
 */
using System;
using UnityEngine;

internal class ZGDfiMenuPanelCharacterUnlockCell : ZGDfiTableViewCell
{
    #region Fields

    private UISprite _sptCharacter;
    private ZGDfiLabel _lblCharacter;
    private UISprite _sptFrame;

    [SerializeField]
    private ZGDfiMenuCharacterType _characterType = ZGDfiMenuCharacterType.None;

    #endregion

    #region READ-ONLY properties

    public ZGDfiMenuCharacterType characterType
    {
        get { return _characterType; }
    }

    #endregion

    #region ZGDfiTableViewCell

    protected override void DoAwake()
    {
        // CACHE COMPONENTS
        Transform trContainerCharacter = this.gameObject.transform.Find("container_character/spt_icon");
        this._sptCharacter = trContainerCharacter.GetComponent<UISprite>();

        Transform trContainerDesc = this.transform.Find("lbl_character");
        this._lblCharacter = trContainerDesc.GetComponent<ZGDfiLabel>();

        Transform trContainer = this.transform.Find("spt_frame");
        this._sptFrame = trContainer.GetComponent<UISprite>();
        ChangeSptIconState(false);

    }

    protected override void DoDeselect()
    {
        ChangeSptIconState(false);
    }

    protected override void DoSelect()
    {
        ChangeSptIconState(true);
    }

    #endregion

    #region Public methods

    public void SetDataCharacter(ZGDfiMenuDataStorageCharacter.DataCharacter dataCharacter)
    {
        // The icon is read through dataCharacter.data, while the name uses dataCharacter.GetValue.
        // The name comes from the short name key, not the full name key that the info alert uses.
        this._sptCharacter.spriteName = dataCharacter.data.GetValue<string>(TalmeTro.ZDataKey.characterIconLarge1);
        this._lblCharacter.SetLocalizedText(TalmeTro.ZLocUtility.String(dataCharacter.GetValue<string>(TalmeTro.ZDataKey.characterNameKey)));
    }

    #endregion


    #region Private methods

    private void ChangeSptIconState(bool isEnabled)
    {
        this._sptFrame.gameObject.SetActive(isEnabled);
    }

    #endregion
}
