/// <summary>
/// Button whose only type is GetReward.
/// </summary>
public class ZGDfiMenuPanelAchViewBtn : ZGDfiButtonT<ZGDfiMenuPanelAchViewBtn.BtnType>
{
	public enum BtnType
    {
        GetReward
    }
}
