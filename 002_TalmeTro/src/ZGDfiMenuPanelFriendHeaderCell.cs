/*
 * Section header row of the friend table that shows a localized title.
 */
using UnityEngine;
using TalmeTro;

internal class ZGDfiMenuPanelFriendHeaderCell : ZGDfiMenuPanelFriendGenericCell
{
	private ZGDfiLabel _lblTitle;

	public override DataFriendCellType friendCellType
	{
		get
		{
			return DataFriendCellType.Header;
		}
	}
	
	protected override void DoAwake()
	{
		Transform trans = gameObject.transform.Find("container_content/lbl_title");
		_lblTitle = trans.GetComponent<ZGDfiLabel>();
	}

	/// <summary>
	/// stringId is a localization key that ZLocUtility.String resolves before display. DoAwake must
	/// have cached the label first.
	/// </summary>
	public void SetDataTitle(string stringId)
	{
		_lblTitle.SetLocalizedText(ZLocUtility.String(stringId));
	}
}
