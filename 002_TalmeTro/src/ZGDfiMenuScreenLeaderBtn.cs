/*
 * Typed button whose BtnType has a single value, Back.
 */
using TalmeTro;

/// 排行屏幕中的按钮
internal class ZGDfiMenuScreenLeaderBtn : ZGDfiButtonT<ZGDfiMenuScreenLeaderBtn.BtnType>
{
	/// 按键类型
	public enum BtnType
	{
		Back
	}
}
