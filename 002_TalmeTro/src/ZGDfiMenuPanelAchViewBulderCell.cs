/*
 * Builds table cells for the achievement view by instantiating one of three prefabs and returning
 * its cell component. The two data cell kinds are filled from the cell data's content, cast to a
 * mission data record, before they are returned.
 */
using UnityEngine;

class ZGDfiMenuPanelAchViewBulderCell : MonoBehaviour
{
    /// <summary>
    /// Each prefab must carry the component its builder method looks up, otherwise that method
    /// returns null.
    /// </summary>
    public GameObject prefabAchEmptyCell;
    public GameObject prefabAchMaxGrade0Cell;
    public GameObject prefabAchMaxGrade2Cell;

    public void Start()
    {
    }

    /// <summary>
    /// The index path is unused here, and empty cells get no data.
    /// </summary>
    public ZGDfi2DTableViewCell GetAchDataEmptyCell(IndexPath indexPath)
    {
        GameObject goAchEmptyCell = (GameObject) Instantiate(prefabAchEmptyCell);
        ZGDfiMenuPanelAchViewEmptyCell dfiPanelMissionViewEmptyCell = goAchEmptyCell.GetComponent<ZGDfiMenuPanelAchViewEmptyCell>();
        return dfiPanelMissionViewEmptyCell;
    }

    public ZGDfi2DTableViewCell GetAchDataMaxGrade0Cell(IndexPath indexPath, ZGDfiMenuPanelAchViewGenericCell.AchCellData data)
    {
        GameObject goAchCell = (GameObject) Instantiate(prefabAchMaxGrade0Cell);
        ZGDfiMenuPanelAchViewCell dfiPanelAchViewCell = goAchCell.GetComponent<ZGDfiMenuPanelAchViewCell>();

        dfiPanelAchViewCell.SetData((ZGDfiDataMission)data.content);

        return dfiPanelAchViewCell;
    }

    public ZGDfi2DTableViewCell GetAchDataMaxGrade2Cell(IndexPath indexPath, ZGDfiMenuPanelAchViewGenericCell.AchCellData data)
    {
        GameObject goAchCell = (GameObject)Instantiate(prefabAchMaxGrade2Cell);
        ZGDfiMenuPanelAchViewCell dfiPanelAchViewCell = goAchCell.GetComponent<ZGDfiMenuPanelAchViewCell>();

        dfiPanelAchViewCell.SetData((ZGDfiDataMission)data.content);

        return dfiPanelAchViewCell;
    }
}
