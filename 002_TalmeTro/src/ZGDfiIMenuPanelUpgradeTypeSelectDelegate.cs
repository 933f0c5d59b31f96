/// <summary>
/// Receives the upgrade type that was picked on the upgrade-type panel.
/// </summary>
internal interface ZGDfiIMenuPanelUpgradeTypeSelectDelegate
{
 void HandleUpgradeTypeSelect(ZGDfiMenuUpgradeType opponentType);
}
