/// <summary>
/// The index is the position of the chosen cell in its list.
/// </summary>
internal interface SyviLiaMenuPanelPlayerSelectCellOpponentDelegate
{
 void HandleOpponentSelect(int index, SyviLiaMenuOpponentType opponentType);
}
