/*
 * Base for league rows. Subclasses report their own DataCellType and the base reports Unknown.
 * CellData pairs a type with untyped content: a DataLeaguePlayer for Data rows and null for Empty
 * rows.
 */
using UnityEngine;

[AddComponentMenu("Dragon Flow/ZGDfiMenu/ZGDfiMenuPanelLeagueGenericCell")]
internal abstract class ZGDfiMenuPanelLeagueGenericCell : ZGDfiTableViewCell
{
    public enum DataCellType
    {
        Unknown = 0,
        Data,
        Empty,
    }

    public virtual DataCellType cellType
    {
        get
        {
            return DataCellType.Unknown;
        }
    }

    public class CellData
    {
        public DataCellType cellType;
        public object content;

        public CellData(DataCellType cellType, object content)
        {
            this.cellType = cellType;
            this.content = content;
        }
    }
}
