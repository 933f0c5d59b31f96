/// <summary>
/// Button whose BtnType tells the info panel which action was clicked.
/// </summary>
public class ZGDfiMenuPanelInfoBtn : ZGDfiButtonT<ZGDfiMenuPanelInfoBtn.BtnType>
{
	public enum BtnType : int
	{
		GoToBank		= 0,
		PlayerRename	= 1,
		EnergyAdd		= 2,
		Options			= 3,
		None			= 4
	}
}
