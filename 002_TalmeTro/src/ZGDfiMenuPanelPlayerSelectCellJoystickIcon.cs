/*
 * Player-select cell with no setup of its own that reports the JoistickIco cell type.
 */
using JalriNor.Unity3d;

internal class ZGDfiMenuPanelPlayerSelectCellJoystickIcon : ZGDfiMenuPanelPlayerSelectCell
{
  public override MenuPlayerCellType menuPlayerCellType
  {
    get
    {
      return MenuPlayerCellType.JoistickIco;
    }
  }

  protected override void DoAwake()
  {
  }
}
