/// <summary>
/// The NGUI table on the "table" child of the table, picker and 2D table views: lays out the
/// cells in columns (0: one row) with padding, downwards or upwards.
/// </summary>
public class ZGDfiTableLayout : UITable
{
}
