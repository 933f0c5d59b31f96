/*
 * Creates league rows on demand. Each call instantiates a fresh copy of the matching prefab, reads
 * its cell component and sets its parity from the index, with even meaning index % 2 == 0.
 */
using UnityEngine;

[AddComponentMenu("Dragon Flow/ZGDfiMenu/ZGDfiMenuPanelLeagueViewBulderCell")]
internal class ZGDfiMenuPanelLeagueViewBulderCell : MonoBehaviour
{
    public GameObject prefabLeagueDataCell;
    public GameObject prefabLeagueEmptyCell;

    public void Start()
    {

    }

    public ZGDfiTableViewCell GetLeagueEmptyCell(int index, ZGDfiMenuPanelLeagueGenericCell.CellData data)
    {
        GameObject obj = (GameObject)Instantiate(prefabLeagueEmptyCell);
        ZGDfiMenuPanelLeagueEmptyCell Cell = obj.GetComponent<ZGDfiMenuPanelLeagueEmptyCell>();

        Cell.SetData(index % 2 == 0);

        return Cell;
    }

    public ZGDfiTableViewCell GetLeagueDataCell(int index, ZGDfiMenuPanelLeagueGenericCell.CellData data)
    {
        GameObject obj = (GameObject)Instantiate(prefabLeagueDataCell);
        ZGDfiMenuPanelLeagueViewCell Cell = obj.GetComponent<ZGDfiMenuPanelLeagueViewCell>();

        // Data rows must carry a DataLeaguePlayer as content, or this cast throws
        // InvalidCastException.
        Cell.SetData((DataLeaguePlayer)data.content, index % 2 == 0);

        return Cell;
    }
}
