/*
 * Leaderboard screen: on show it selects the global leader type and shows the leader panel, and on
 * hide it clears the selection and hides that panel. _panelShown tracks the one panel this screen
 * has turned on, so ShowPanel can turn the previous one off first. Picking a type in the selector
 * reloads the leader panel for that type.
 */
using UnityEngine;
using TalmeTro;
using JalriNor.Global;
using JalriNor.Model;
using JalriNor.Unity3d;

internal class ZGDfiMenuScreenLeaderController : ZGDfiMenuScreenBaseController, ZGDfiIMenuPanelLeaderTypeSelectDelegate, ZGDfiIButtonDelegate<ZGDfiMenuScreenLeaderBtn.BtnType>
{
    public GameObject goPanelLeaderTypeSelect;
    public ZGDfiMenuPanelLeaderController panelLeaderController;

    private ZGDfiMenuPanelLeaderTypeSelect _panelLeaderTypeSelect;
    /// <summary>
    /// Unknown means this screen has no panel turned on.
    /// </summary>
    private ZGDfiMenuPanelType _panelShown;

    #region Screen

    public override ZGDfiMenuScreenType screenType
    {
        get { return ZGDfiMenuScreenType.Leader; }
    }

    protected override void DoStart()
    {
        _panelLeaderTypeSelect = goPanelLeaderTypeSelect.TryGetScriptOfType<ZGDfiMenuPanelLeaderTypeSelect>();
    }
    
    
#endregion Screen

    protected override void DoShow(object context)
    {
        _panelLeaderTypeSelect.SelectLeaderType(ZGDfiMenuLeaderType.Global);
        ShowPanel(ZGDfiMenuPanelType.Leader);
    }

    protected override void DoHide()
    {
        base.DoHide();

        // Runs after the base hide.
        ResetLeaderType();
    }

    private void ShowPanel(ZGDfiMenuPanelType panelToShow)
    {
        // Skips the hide step when no panel is tracked.
        if (_panelShown != ZGDfiMenuPanelType.Unknown)
        {
            menuController.ChangePanelState(_panelShown, false);
        }

        _panelShown = panelToShow;
        menuController.ChangePanelState(_panelShown, true);
    }

    private void ResetLeaderType()
    {
        _panelLeaderTypeSelect.DeselectAll();
        // Resetting to Unknown after hiding lets the next ShowPanel skip its hide step.
        menuController.ChangePanelState(_panelShown, false);
        _panelShown = ZGDfiMenuPanelType.Unknown;
    }

#region ZGDfiIButtonDelegate

    public void OnClick(ZGDfiMenuScreenLeaderBtn.BtnType buttonType, object buttonTag)
    {
        switch (buttonType)
        {
            case ZGDfiMenuScreenLeaderBtn.BtnType.Back:
                // Back returns to the previous screen with no context.
                menuController.NavigateWeak(ZDirWay.Backward, null);
                break;
        }
    }

    public void OnPress(ZGDfiMenuScreenLeaderBtn.BtnType buttonType, bool isPressed)
    {
    }

#endregion ZGDfiIButtonDelegate

#region ZGDfiIMenuPanelLeaderTypeSelect

    public void HandleLeaderTypeSelect(ZGDfiMenuLeaderType leaderType)
    {
        // The selector calls this with the chosen type.
        panelLeaderController.ReloadData(leaderType);
    }

#endregion
}
