/*
 * Alert that keeps a selected Photon server region in sync with its panel. On start it takes the
 * last server stored by the app variables manager. Later choices arrive through the panel delegate
 * and are exposed through serverRegion.
 */
using UnityEngine;
using TalmeTro;
using JalriNor.Photon;
using JalriNor.Skeleton;

internal class ZGDfiAlertViewServerSelect : ZGDfiAlertView, ZGDfiIMenuPanelServerSelectDelegate
{
    public ZGDfiMenuPanelServerSelect panelServerSelect;

    private ZPhotonServerRegion _serverRegion;

    public ZPhotonServerRegion serverRegion { get { return _serverRegion; } }

    protected override void DoStart()
    {
        _serverRegion = ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.lastServer;
        panelServerSelect.SelectServer(_serverRegion);
    }

    public void HandleServerSelect(ZPhotonServerRegion serverRegion)
    {
        // Choosing the region that is already selected does not call SelectServer again.
        if (_serverRegion != serverRegion)
        {
            _serverRegion = serverRegion;
            panelServerSelect.SelectServer(_serverRegion);
        }
    }
}
