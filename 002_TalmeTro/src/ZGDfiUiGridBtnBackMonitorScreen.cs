/*
 * Quits the application on a back input when no popup is open and the screen's grid cell
 * controller is unlocked.
 */
using UnityEngine;
using JalriNor;
using JalriNor.Model;

internal class ZGDfiUiGridBtnBackMonitorScreen : ZGDfiUiGridBtnBackMonitorBase
{
    private ZGDfiUiGridCellController _gridCellController;
    
    protected override void DoStart()
    {
        // Needs a ZGDfiUiGridCellController on this object, or HandleGamepadKeyDown throws when it
        // reads isLocked.
        _gridCellController = GetComponent<ZGDfiUiGridCellController>();
    }

    protected override bool HandleGamepadKeyDown()
    {
		bool isKeyProcessed = true;
		bool isKeyProcessFinalized = false;

		bool isPopupExist = null != ZGDfiPopupViewController.instance &&
							ZGDfiPopupViewController.instance.isPopupExist == isKeyProcessed;

		if (isPopupExist == false &&
			_gridCellController.isLocked == false)
		{
			Application.Quit();
			isKeyProcessFinalized = true;
		}

		// True only when Quit ran, so a blocked press leaves the shared timestamp as it was.
		return isKeyProcessFinalized;
    }
}
