/*
 * Player-select cell for an opponent slot that also serves as the delegate of an opponent picker
 * panel. Picks made in that panel decide whether the cell can be selected, are stored, and are
 * passed on with the cell's index to another delegate. SelectOpponent goes the other way and
 * drives the panel.
 */
using UnityEngine;

using JalriNor.Unity3d;

using TalmeTro;
using NorroRel;


class ZGDfiMenuPanelPlayerSelectCellOpponent : ZGDfiMenuPanelPlayerSelectCellPlayer, ZGDfiIMenuPanelOpponentSelectDelegate {
    public ZGDfiMenuOpponentType opponentType {
        get { return _opponentType; }
    }

    public GameObject opponentSelectCellDelegate;
    public GameObject goPanelOpponentSelect;

    private ZGDfiMenuPanelPlayerSelectCellOpponentDelegate _opponentSelectCellDelegate;
    private ZGDfiMenuPanelOpponentSelectOld _panelOpponentSelect;
    private ZGDfiMenuOpponentType _opponentType = ZGDfiMenuOpponentType.Unknown;

    public void SelectOpponent(ZGDfiMenuOpponentType opponentType) {
        _panelOpponentSelect.SelectOpponent(opponentType);
    }

    #region Parent implementation

    protected override void DoAwake() {
        // This override replaces the base one, so the base Init is called here to find the icon
        // sprite and label.
        Init();

        _opponentSelectCellDelegate = opponentSelectCellDelegate.TryGetScriptOfType<ZGDfiMenuPanelPlayerSelectCellOpponentDelegate>();

        _panelOpponentSelect = goPanelOpponentSelect.TryGetScriptOfType<ZGDfiMenuPanelOpponentSelectOld>();
    }

    protected override void DoStart() {
        // Starts unselectable, with its frame hidden, until an opponent is picked.
        isSelectable = false;
        SetPlayerFrameEnabled(isEnabled: false);
    }

    #endregion

    public void HandleOpponentSelect(ZGDfiMenuOpponentType opponentType) {
        // Only AI makes the cell selectable; None, Friend and FriendRandom make it unselectable,
        // and any other type leaves the flag as it was.
        switch (opponentType) {
            case ZGDfiMenuOpponentType.None:
                isSelectable = false;
                break;

            case ZGDfiMenuOpponentType.AI:
                isSelectable = true;
                break;

            case ZGDfiMenuOpponentType.Friend:
            case ZGDfiMenuOpponentType.FriendRandom:
                isSelectable = false;
                break;
        }

        _opponentType = opponentType;
        _opponentSelectCellDelegate.HandleOpponentSelect(index, opponentType);
    }
}
