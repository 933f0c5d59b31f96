/*
 * Shows one league data row. DoAwake looks up the place, name, valor and reward labels and the
 * background sprite by child path, and SetData writes a player's values into them. The logged-in
 * player's row gets its own background sprite; other rows alternate two sprites by parity,
 * matching the Empty rows.
 */
using UnityEngine;
using JalriNor.Skeleton;

[AddComponentMenu("Dragon Flow/ZGDfiMenu/ZGDfiMenuPanelLeagueViewCell")]
internal class ZGDfiMenuPanelLeagueViewCell : ZGDfiMenuPanelLeagueGenericCell
{
    private const string sptBackNameEven = "spt_back18";
    private const string sptBackNameOdd = "spt_back19";
    private const string sptBackNameCurrent = "spt_back36";

    private ZGDfiLabel _lblName;
    private ZGDfiLabel _lblValor;
    private ZGDfiLabel _lblReward;
    private ZGDfiLabel _lblPlace;

    private UISprite _sptBack;

    public override DataCellType cellType
    {
        get
        {
            return DataCellType.Data;
        }
    }

    #region ZGDfiMenuWidget
    /// <summary>
    /// These child paths must match the prefab hierarchy, because SetData uses every field found
    /// here.
    /// </summary>
    protected override void DoAwake()
    {
        {
            var tr = gameObject.transform.Find("container_content/lbl_place");
            _lblPlace = tr.GetComponent<ZGDfiLabel>();
        }
        {
            var tr = gameObject.transform.Find("container_content/lbl_name");
            _lblName = tr.GetComponent<ZGDfiLabel>();
        }
        {
            var tr = gameObject.transform.Find("container_content/container_valor/lbl_valor");
            _lblValor = tr.GetComponent<ZGDfiLabel>();
        }
        {
            var tr = gameObject.transform.Find("container_content/container_reward/lbl_reward");
            _lblReward = tr.GetComponent<ZGDfiLabel>();
        }
        {
            var tr = gameObject.transform.Find("container_content/spt_back");
            _sptBack = tr.GetComponent<UISprite>();
        }
    }
    #endregion

    public void SetData(DataLeaguePlayer dataLeaguePlayer, bool isEven)
    {
        // Numbers are shown as plain integers, e.g. position 3 becomes "3".
        _lblPlace.text = string.Format("{0}", dataLeaguePlayer.position);
        _lblName.text = dataLeaguePlayer.playerName;
        _lblReward.text = string.Format("{0}", dataLeaguePlayer.rewardPremium);
        _lblValor.text = string.Format("{0}", dataLeaguePlayer.valor);

        // The player id, not the name, decides the highlight, and a match overrides the even/odd
        // choice.
        if (ZScriptEgoist<ZGDfiLoginManager>.sharedInstance.playerId == dataLeaguePlayer.playerId)
        {
            _sptBack.spriteName = sptBackNameCurrent;
        }
        else
        {
            _sptBack.spriteName = isEven ? sptBackNameEven : sptBackNameOdd;
        }
    }
}
