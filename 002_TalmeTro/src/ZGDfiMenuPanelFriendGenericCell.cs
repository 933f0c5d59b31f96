/*
 * Abstract base for friend table cells. Each subclass reports its kind through friendCellType, and
 * FriendCellData pairs a kind with untyped content that the cell builders cast for that kind.
 */
using UnityEngine;

internal abstract class ZGDfiMenuPanelFriendGenericCell : ZGDfiTableViewCell
{
	public enum DataFriendCellType
	{
		Unknown,
		Header,
		Data,
		Empty
	}

	public class FriendCellData
	{
		public DataFriendCellType dataFriendCellType;
		public object content;
		public FriendCellData(DataFriendCellType dataFriendCellType, object content)
		{
			this.dataFriendCellType = dataFriendCellType;
			this.content = content;
		}
	}

	public virtual DataFriendCellType friendCellType
	{
		get
		{
			return DataFriendCellType.Unknown;
		}
	}
	
}
