/*
 * A button whose type is Unknown, SpeedUp, Cancel or Reset.
 */
using FF.Utility;

class SyviLiaMenuPanelTraitBtn : ZGDfiButtonT<SyviLiaMenuPanelTraitBtn.BtnType>
{
	public enum BtnType
	{
		Unknown,
		SpeedUp,
		Cancel,
		Reset
	}
}
