/// <summary>
/// Implemented by panels that let the player pick which kind of upgrade to browse.
/// </summary>
internal interface SyviLiaIMenuPanelUpgradeTypeSelectDelegate
{
 void HandleUpgradeTypeSelect(SyviLiaMenuUpgradeType opponentType);
}
