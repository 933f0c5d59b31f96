/*
 * Info button inside a character unlock cell. On start it takes the cell two parents up and stores
 * that cell's character type as an enum id string in buttonTag, which the panel's OnClick parses
 * back.
 */
using UnityEngine;
using FF.Utility;

internal class ZGDfiMenuPanelCharacterUnlockBtn : ZGDfiButtonT<ZGDfiMenuPanelCharacterUnlockBtn.BtnType>
{
    #region ZGDfiButtonT<ZGDfiMenuPanelCharacterUnlockBtn.BtnType>!implementation

    protected override void DoStart()
    {
        Transform trContainerCharacter = this.transform.parent.parent;
        ZGDfiMenuPanelCharacterUnlockCell _upgradeTypeBtnItem = trContainerCharacter.GetComponent<ZGDfiMenuPanelCharacterUnlockCell>();
        this.buttonTag = ZEnumUtility.ToEnumId(_upgradeTypeBtnItem.characterType);
    }
    #endregion

    public enum BtnType
    {
        Info
    }
}
