/*
 * Shows the server region chooser and, when confirmed, resets the Photon setup to the selected
 * region before fetching. Cancel leaves the setup unchanged and reports failure.
 */
using System.Collections;
using TalmeTro;
using JalriNor;
using JalriNor.Global;
using JalriNor.Photon;
using JalriNor.Skeleton;


class ZGDfiMenuJobShowAlertServerSelect
    : ZJobSimple<ZGDfiJobShowAlert.Ans> {

    private const int buttonIndexServerSelectCancel = 0;
    private const int buttonIndexServerSelectOk = 1;

    public ZGDfiMenuJobShowAlertServerSelect() {
    }

    protected override void DoBegin() {
        ZScriptEgoist<ZScheduleManager>.sharedInstance.StartCoroutine(CoDoBegin());
    }


    /// <summary>
    /// Forced fetches report button index -1, which matches neither button.
    /// </summary>
    protected override ZGDfiJobShowAlert.Ans CreateForceFetchAns(bool ansCode) {
        return new ZGDfiJobShowAlert.Ans(ansCode, -1);
    }


    private IEnumerator CoDoBegin() {
        ZGDfiAlertView.CreateAndShowServerSelect(OnAlertViewButtonClick);
        yield return null;
    }


    private void OnAlertViewButtonClick(ZGDfiAlertView alertView, int btnIndex) {
        bool isSuccess = false;

        switch (btnIndex) {
            case buttonIndexServerSelectCancel:
                break;
            case buttonIndexServerSelectOk:
                // The confirm path reads the region from the alert view passed to the callback,
                // which is expected to be the server select view.
                ZGDfiAlertViewServerSelect alertViewServerSelect = alertView as ZGDfiAlertViewServerSelect;
                ZPhotonServerRegion serverRegion = alertViewServerSelect.serverRegion;
                ZScriptEgoist<JalriNorPhotonManager>.sharedInstance.ServerResetup(serverRegion);
                isSuccess = true;
                break;
        }

        Fetch(new ZGDfiJobShowAlert.Ans(isSuccess, btnIndex));
    }

}
