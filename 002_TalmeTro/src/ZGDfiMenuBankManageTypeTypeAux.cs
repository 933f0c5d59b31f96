/*
 * Maps each bank manage type to a localization string id and to the menu panel that displays it,
 * using two fixed lookup tables read by extension methods. Trigger views use ToStringId for their
 * labels, and the bank screen uses GetPanelType to decide which panel to open.
 */
using System; 
using UnityEngine; 
using JalriNor;
using JalriNor.Collections;

internal static class ZGDfiMenuBankManageTypeTypeAux {
    #region Private / Protected

    /// <summary>
    /// None maps to an empty id, so a trigger of that type gets no real text key.
    /// </summary>
    private static readonly ZBiDictionary<ZGDfiMenuBankManageType, String> _typeToStringId = new ZBiDictionary<ZGDfiMenuBankManageType, String>() {
        { ZGDfiMenuBankManageType.None, String.Empty },
        { ZGDfiMenuBankManageType.Coin, "menu_bank_coin" },
        { ZGDfiMenuBankManageType.Premium, "menu_bank_premium" },
    };

    /// <summary>
    /// None maps to Unknown, which the bank screen treats as "no panel open".
    /// </summary>
    private static readonly ZBiDictionary<ZGDfiMenuBankManageType, ZGDfiMenuPanelType> _manageTypeToPanelType = new ZBiDictionary<ZGDfiMenuBankManageType, ZGDfiMenuPanelType>() {
        { ZGDfiMenuBankManageType.None, ZGDfiMenuPanelType.Unknown },
        { ZGDfiMenuBankManageType.Coin, ZGDfiMenuPanelType.BankCoin },
        { ZGDfiMenuBankManageType.Premium, ZGDfiMenuPanelType.BankPremium },
    };

    #endregion Private / Protected

    #region Static methods

    public static String ToStringId(this ZGDfiMenuBankManageType manageType) {
        String typeId = _typeToStringId[manageType];
        return (typeId);
    }

    public static ZGDfiMenuPanelType GetPanelType(this ZGDfiMenuBankManageType manageType) {
        ZGDfiMenuPanelType panelType = _manageTypeToPanelType[manageType];
        return panelType;
    }

    #endregion Static methods
}
