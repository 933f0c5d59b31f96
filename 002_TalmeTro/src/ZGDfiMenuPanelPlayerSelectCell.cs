/// scroll row cell representing player selection

using JalriNor;
using JalriNor.Skeleton;
using JalriNor.Unity3d;
using UnityEngine;

/// <summary>
/// Base for every slot cell; the panel's switches and casts branch on menuPlayerCellType and read
/// playerType to locate slots.
/// </summary>
internal abstract class ZGDfiMenuPanelPlayerSelectCell : ZGDfiTableViewCell
{
    internal enum MenuPlayerCellType
    {
        CharacterIcon,
        OpponentSelect,
        InviteWaitingAccept,
        InviteAccepted,
        InviteFailed,
        JoistickIco,
    }

    public ZGDfiMenuPlayerType playerType;
    ZGDfiMenuPanelPlayerSelectCell.MenuPlayerCellType _menuPlayerCellType;

    /// <summary>
    /// Immutable pair of cell type and player data, read by SetupCellInitialStates; waiting-invite
    /// entries need a DateTime in the data's context.
    /// </summary>
    internal class MenuPlayerCellData
    {
        readonly ZGDfiMenuPanelPlayerSelectCell.MenuPlayerCellType _cellType;
        readonly ZGDfiMenuDataPlayer _dataPlayer;
        internal MenuPlayerCellData(ZGDfiMenuPanelPlayerSelectCell.MenuPlayerCellType cellType, ZGDfiMenuDataPlayer dataPlayer)
        {
            this._cellType = cellType;
            this._dataPlayer = dataPlayer;
        }
        public ZGDfiMenuPanelPlayerSelectCell.MenuPlayerCellType cellType { get { return _cellType; } }
        public ZGDfiMenuDataPlayer dataPlayer { get { return _dataPlayer; } }
    }

    /// <summary>
    /// Gives CharacterIcon unless a subclass overrides it.
    /// </summary>
    public virtual ZGDfiMenuPanelPlayerSelectCell.MenuPlayerCellType menuPlayerCellType { get { return ZGDfiMenuPanelPlayerSelectCell.MenuPlayerCellType.CharacterIcon; } }
}
