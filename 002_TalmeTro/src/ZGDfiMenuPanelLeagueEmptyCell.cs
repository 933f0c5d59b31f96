/*
 * Draws an Empty league row that only paints its background. DoAwake finds the back sprite under
 * container_content, and SetData picks between two sprite names by row parity.
 */
using UnityEngine;

[AddComponentMenu("Dragon Flow/ZGDfiMenu/ZGDfiMenuPanelLeagueEmptyCell")]
internal class ZGDfiMenuPanelLeagueEmptyCell : ZGDfiMenuPanelLeagueGenericCell
{
    private const string sptBackNameEven = "spt_back18";
    private const string sptBackNameOdd = "spt_back19";

    private UISprite _sptBack;

    public override DataCellType cellType
    {
        get
        {
            return DataCellType.Empty;
        }
    }

    #region ZGDfiMenuWidget
    protected override void DoAwake()
    {
        {
            var tr = gameObject.transform.Find("container_content/spt_back");
            _sptBack = tr.GetComponent<UISprite>();
        }
    }
    #endregion

    /// <summary>
    /// isEven comes from the row index, so the top Empty row at index 0 uses the even sprite.
    /// </summary>
    public void SetData(bool isEven)
    {
        _sptBack.spriteName = isEven ? sptBackNameEven : sptBackNameOdd;
    }
}
