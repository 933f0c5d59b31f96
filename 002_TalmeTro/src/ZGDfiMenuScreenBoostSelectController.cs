/*
 * Controls the boost-select menu screen. On show it reloads the boost panel and preselects a
 * boost. It first tries the boost already held by the match master's boost module. Failing that,
 * it uses the last boost id in the scene manager's menu config, but only if the module accepts
 * that boost. Picking a boost in the panel updates both the selected-boost display and the module.
 * Back and Next navigate the menu controller, and the banner is shown and hidden along with the
 * screen.
 */
using JalriNor.Skeleton;
using JalriNor.Unity3d;
using UnityEngine;

internal class ZGDfiMenuScreenBoostSelectController : ZGDfiMenuScreenBaseController, ZGDfiIMenuPanelBoostSelectDelegate, ZGDfiIButtonDelegate<ZGDfiMenuScreenBoostSelectBtn.BtnType> {
    public GameObject goPanelBoostSelect;
    public GameObject goBoostSelected;
    public ZGDfiMenuBannerController menuBannerController;

    private ZGDfiMenuPanelBoostSelect _panelBoostSelect;
    private ZGDfiMenuBoostSelected _boostSelected;


    /// <summary>
    /// The match master is found again on every access.
    /// </summary>
    private ZGDfiMatchMasterModuleBoost matchMasterModuleBoost {
        get { return ZGDfiMatchMaster.Find().GetModule<ZGDfiMatchMasterModuleBoost>(); }
    }

    protected override void DoStart() {
        var context = GameObject.Find("!context");
        _panelBoostSelect = goPanelBoostSelect.TryGetScriptOfType<ZGDfiMenuPanelBoostSelect>();
        _boostSelected = goBoostSelected.TryGetScriptOfType<ZGDfiMenuBoostSelected>();
        // The screen starts with an empty selected-boost display.
        _boostSelected.SetBoost(null);
    }

    protected override void DoShow(object context) {
        var boost = matchMasterModuleBoost.dataBoost;
        _panelBoostSelect.ReloadData();
        // A boost already in the module takes priority over the remembered menu config.
        if (boost != null) {
            _panelBoostSelect.SelectBoost(boost.boostId);
        }
        else if(!string.IsNullOrEmpty(ZScriptEgoist<ZGDfiSceneManager>.sharedInstance.menuLastConfig.boostId)) {
            var dataStorageBoost = GameObject.Find("!context").GetComponent<ZGDfiMenuDataStorageBoost>();
            // The last boost is fetched from data storage by its saved id.
            var lastBoost = dataStorageBoost[ZScriptEgoist<ZGDfiSceneManager>.sharedInstance.menuLastConfig.boostId];
            // The remembered boost is only preselected if the module allows it; otherwise nothing
            // is selected.
            if (matchMasterModuleBoost.ShouldSelectBoost(lastBoost)) {
                _panelBoostSelect.SelectBoost(lastBoost.boostId);
            }
        }
        
        menuBannerController.Show();
    }

    protected override void DoHide() {
        menuBannerController.Hide();
    }

    #region override ZGDfiMenuScreenBaseController

    public override ZGDfiMenuScreenType screenType {
        get { return ZGDfiMenuScreenType.BoostSelect; }
    }

    #endregion

    #region implement ZGDfiIButtonDelegate<ZGDfiMenuScreenBoostSelectBtn.BtnType>

    public void OnClick(ZGDfiMenuScreenBoostSelectBtn.BtnType buttonType, object buttonTag) {
        switch (buttonType)
        {
            case ZGDfiMenuScreenBoostSelectBtn.BtnType.Back:
                {
                    menuController.NavigateWeak(JalriNor.Model.ZDirWay.Backward);
                    break;
                }
            case ZGDfiMenuScreenBoostSelectBtn.BtnType.Next:
                {
                    menuController.NavigateWeak(JalriNor.Model.ZDirWay.Forward);
                    break;
                }
        }
    }

    public void OnPress(ZGDfiMenuScreenBoostSelectBtn.BtnType buttonType, bool isPressed) {
    }

     #endregion

    #region implement ZGDfiIMenuPanelBoostSelectDelegate

    /// <summary>
    /// The display is updated before the module records the choice.
    /// </summary>
    public void HandleBoostSelect(ZGDfiMenuDataStorageBoost.DataBoost dataBoost) {
        _boostSelected.SetBoost(dataBoost);
        matchMasterModuleBoost.SelectBoost(dataBoost);
    }

    #endregion
}
