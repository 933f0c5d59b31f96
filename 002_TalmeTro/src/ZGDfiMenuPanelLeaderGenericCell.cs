/// <summary>
/// Abstract base for leader table cells. Subclasses override leaderCellType, and LeaderCellData
/// pairs a cell kind with untyped content that the leader cell builder casts.
/// </summary>
internal abstract class ZGDfiMenuPanelLeaderGenericCell : ZGDfiTableViewCell
{
	public enum DataLeaderCellType
	{
		Unknown,
		Data,
		Empty
	}

	public class LeaderCellData
	{
		public DataLeaderCellType dataLeaderCellType;
		public object content;
		public LeaderCellData(DataLeaderCellType dataLeaderCellType, object content)
		{
			this.dataLeaderCellType = dataLeaderCellType;
			this.content = content;
		}
	}
	public virtual DataLeaderCellType leaderCellType
	{
		get
		{
			return DataLeaderCellType.Unknown;
		}
	}
	
}
