/*
 * Blank filler row for the friend table that only alternates its background sprite with row
 * parity.
 */
using UnityEngine;

internal class ZGDfiMenuPanelFriendEmptyCell : ZGDfiMenuPanelFriendGenericCell
{
	private const string sptBackNameEven = "spt_back18";
	private const string sptBackNameOdd = "spt_back19";
	
	private UISprite _sptBack;
	
	public override DataFriendCellType friendCellType
	{
		get
		{
			return DataFriendCellType.Empty;
		}
	}
	
	protected override void DoAwake()
	{
		Transform sptBackTrans = gameObject.transform.Find("container_content/spt_back");
		_sptBack = sptBackTrans.GetComponent<UISprite>();
	}
	
	/// <summary>
	/// DoAwake must already have cached the sprite. true picks spt_back18 and false picks
	/// spt_back19.
	/// </summary>
	public void SetData(bool isEven)
	{
		_sptBack.spriteName = isEven?sptBackNameEven:sptBackNameOdd;
	}
}
