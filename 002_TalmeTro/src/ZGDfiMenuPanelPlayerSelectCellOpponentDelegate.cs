/// <summary>
/// Receives the opponent type picked for the cell at an index.
/// </summary>
internal interface ZGDfiMenuPanelPlayerSelectCellOpponentDelegate
{
 void HandleOpponentSelect(int index, ZGDfiMenuOpponentType opponentType);
}
