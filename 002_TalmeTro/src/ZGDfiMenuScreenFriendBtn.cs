using TalmeTro;

/// 好友屏幕中的按钮
internal class ZGDfiMenuScreenFriendBtn : ZGDfiButtonT<ZGDfiMenuScreenFriendBtn.BtnType>
{
	/// 按键类型
	public enum BtnType
	{
		Back,
		/// 玩家查找
		Find,
		/// 好友查找
		Facebook
	}
}
