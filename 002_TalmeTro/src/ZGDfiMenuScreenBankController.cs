/*
 * Runs the bank screen. On show it locks the screen, refreshes the price labels and purchase
 * controls from the profile and purchase storage, and selects the Premium manage type. The select
 * panel then calls HandleBankManageTypeSelect, which maps the type to a panel and opens it through
 * the menu controller, closing the previous one. Purchase buttons start coroutines that run jobs
 * from the purchase factory and raise dispatcher events on success; the screen listens to those
 * events to refresh its controls. Hiding pops the lock, clears the selection and closes the open
 * panel.
 */
using System;
using UnityEngine;
using JalriNor;
using JalriNor.Model;
using JalriNor.Skeleton;
using JalriNor.Unity3d;
using TalmeTro;

internal class ZGDfiMenuScreenBankController : ZGDfiMenuScreenBaseController,
                                               ZGDfiIMenuPanelBankTypeSelectDelegate,
                                               ZGDfiIButtonDelegate <ZGDfiMenuScreenBankBtn.BtnType>
{
    #region Exposed in Editor

    public GameObject goPanelBankManageTypeSelect;

	public ZGDfiMenuPanelBankCoinController panelBankCoinController;

    public ZGDfiLabel lblFullGamePrice;
	public ZGDfiMenuOneTimePurchaseControl doubleCoinControl;
	public ZGDfiMenuOneTimePurchaseControl fullGamePrivilegeControl;
	public ZGDfiButton btnOuyaPurchaseFullGame;
	
	#endregion Exposed in Editor

	#region Properties

	public override ZGDfiMenuScreenType screenType {
		get {
			return ZGDfiMenuScreenType.Bank;
		}
	}

	#endregion Properties

    #region Fields

    private ZGDfiMenuJobPurchaseFactory _jobPurchaseFactory;
    private ZGDfiMenuDataStoragePurchase _dataStoragePurchase;
    
    private ZGDfiMenuPanelBankManageTypeSelect _panelBankManageTypeSelect;
    /// <summary>
    /// Panel currently opened by this screen; Unknown means none. ShowPanel and ResetManageType
    /// keep it in step with the menu controller.
    /// </summary>
    private ZGDfiMenuPanelType _panelShown;

    #endregion Fields

    #region Private / Protected

    protected override void DoStart() {
        GameObject goContext = GameObject.Find("!context");
        _jobPurchaseFactory = goContext.GetComponent<ZGDfiMenuJobPurchaseFactory>();
        _dataStoragePurchase = goContext.GetComponent<ZGDfiMenuDataStoragePurchase>();

		// Each subscription made here is removed in DoOnDestroy.
		ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventOuyaFullGamePurchased += this.OnOuyaFullGamePurchased;

        _panelBankManageTypeSelect = goPanelBankManageTypeSelect.TryGetScriptOfType <ZGDfiMenuPanelBankManageTypeSelect>();

        ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventDoubleCoinPurchase += OnDoubleCoinPurchase;
        ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventFullGamePrivilegePurchase += OnFullGamePrivilegePurchase;

    }

    protected override void DoOnDestroy() {
        if (ZScriptEgoist<ZGDfiEventDispatcher>.hasInstance) {
			ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventOuyaFullGamePurchased -= this.OnOuyaFullGamePurchased;
            ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventDoubleCoinPurchase -= OnDoubleCoinPurchase;
            ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventFullGamePrivilegePurchase -= OnFullGamePrivilegePurchase;
        }
    }

    protected override void DoShow(System.Object context) {
        // Matched by PopScreenLock in DoHide.
        menuController.PushScreenLock(this, true);

        // When IsOuya reports true, the full-game button is shown and unlocked only while the
        // profile has not unlocked the full game.
        if (ZScriptEgoist<ZGDfiDeviceManager>.sharedInstance.IsOuya()) {
            this.ChangeBtnPurchaseFullGameState(!ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.isOuyaFullGameUnlocked);
        }

        InitLblBuyFullGamePrice();
        InitDoubleCoinControl();
        InitFullGamePrivilegePrice();

        // Because hiding deselects the group and resets its stored type to None, this selection
        // counts as a change on every show and can reopen the premium panel.
        _panelBankManageTypeSelect.SelectBankManageType(ZGDfiMenuBankManageType.Premium);
    }

    protected override void DoHide() {
        menuController.PopScreenLock(this);
        ResetManageType();
    }

    private void InitLblBuyFullGamePrice() {
        // On other devices the label gets an empty currency code.
        String currencyCode = ZScriptEgoist<ZGDfiDeviceManager>.sharedInstance.IsOuya() ? ZGDfiMenuUtility.GetPriceLocalCurrency(_dataStoragePurchase, ZDataKey.purchaseFullGame) : String.Empty;
        lblFullGamePrice.SetLocalizedText(ZLocUtility.DevString(currencyCode));
    }

    private void InitDoubleCoinControl() {
        String currencyCode = ZGDfiMenuUtility.GetPriceLocalCurrency(_dataStoragePurchase, ZDataKey.purchaseDoubleCoin);
        doubleCoinControl.SetData(ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.isDoubleCoin, currencyCode);
    }

    private void InitFullGamePrivilegePrice() {
        String currencyCode = ZGDfiMenuUtility.GetPriceLocalCurrency(_dataStoragePurchase, ZDataKey.purchaseFullGamePrivilege);
        fullGamePrivilegeControl.SetData(ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.isFullGamePrivilege, currencyCode);
    }

    private System.Collections.IEnumerator CoAddFreePremium() {
        ZGDfiMenuJobAddFreePremium jobAddFreePremium = new ZGDfiMenuJobAddFreePremium();
        // The coroutine ends when the job it waits on finishes.
        yield return this.BeginAndWaitJob(jobAddFreePremium);
    }

    private System.Collections.IEnumerator CoBuyFullGame() {
        // Waits one frame before starting the purchase.
        yield return null;

        if (ZScriptEgoist<ZGDfiDeviceManager>.sharedInstance.IsOuya()) {
            ZIJob jobPurchaseBuyFullGame = _jobPurchaseFactory.CreateJobPurchaseCurrencyFullGame("Bank");
            jobPurchaseBuyFullGame.Begin();
            while (!jobPurchaseBuyFullGame.isFetched) {
                yield return null;
            }

            if (jobPurchaseBuyFullGame.isSuccessful) {
                // The event reaches OnOuyaFullGamePurchased, which hides the button.
                ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventOuyaFullGamePurchased();
            }
        }
    }

	private void OnOuyaFullGamePurchased() {
		ChangeBtnPurchaseFullGameState(false);
	}

	private void ChangeBtnPurchaseFullGameState(Boolean isActive) {
		// Locking and hiding are set together from one flag.
		btnOuyaPurchaseFullGame.isLocked = !isActive;
		btnOuyaPurchaseFullGame.gameObject.SetActive(isActive);
	}

    private void ResetManageType() {
        _panelBankManageTypeSelect.DeselectAll();
        menuController.ChangePanelState(_panelShown, false);
        _panelShown = ZGDfiMenuPanelType.Unknown;
    }

    private void ShowPanel(ZGDfiMenuPanelType panelToShow) {
        // Closes the old panel only if one is open. For example, switching from Premium to Coin
        // closes BankPremium, then opens BankCoin.
        if (_panelShown != ZGDfiMenuPanelType.Unknown) {
            menuController.ChangePanelState(_panelShown, false);
        }
        _panelShown = panelToShow;
        menuController.ChangePanelState(_panelShown, true);
    }

    private System.Collections.IEnumerator CoBuyDoubleCoin() {
        yield return null;
        ZIJob jobPurchaseDoubleCoin = _jobPurchaseFactory.CreateJobPurchaseDoubleCoin("Bank");
        jobPurchaseDoubleCoin.Begin();
        while (!jobPurchaseDoubleCoin.isFetched) {
            yield return null;
        }
        if (jobPurchaseDoubleCoin.isSuccessful) {
            // The event reaches OnDoubleCoinPurchase, which refreshes the controls.
            ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventDoubleCoinPurchase();
        }
    }

	private System.Collections.IEnumerator CoBuyFullGamePrivilege() {
		yield return null;
        ZIJob jobPurchaseFullGamePrivilege = _jobPurchaseFactory.CreateJobPurchaseFullGamePrivilege("Bank");
		jobPurchaseFullGamePrivilege.Begin();
		while (!jobPurchaseFullGamePrivilege.isFetched) { yield return null; }
		if (jobPurchaseFullGamePrivilege.isSuccessful) {
            ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventFullGamePrivilegePurchase();
		}
	}

    /// <summary>
    /// Both purchase events refresh both one-time purchase controls from the profile.
    /// </summary>
    private void OnFullGamePrivilegePurchase() {
        InitDoubleCoinControl();
        InitFullGamePrivilegePrice();
    }

    private void OnDoubleCoinPurchase() {
        InitDoubleCoinControl();
        InitFullGamePrivilegePrice();
    }

    #endregion Private / Protected

    #region Click, Press

    public void OnClick(ZGDfiMenuScreenBankBtn.BtnType buttonType, System.Object buttonTag) {
		switch (buttonType) {
		case ZGDfiMenuScreenBankBtn.BtnType.Back:
			// Goes back with Unknown as the target screen.
			menuController.NavigateStrong(ZDirWay.Backward, ZGDfiMenuScreenType.Unknown);
			break;

		case ZGDfiMenuScreenBankBtn.BtnType.AddFreePremium:
			StartCoroutine(CoAddFreePremium());
			break;

		case ZGDfiMenuScreenBankBtn.BtnType.BuyFullGame:
			StartCoroutine(CoBuyFullGame());
			break;

		case ZGDfiMenuScreenBankBtn.BtnType.DoubleCoin:
			StartCoroutine(CoBuyDoubleCoin());
			break;

		case ZGDfiMenuScreenBankBtn.BtnType.FullGamePrivilege:
			StartCoroutine(CoBuyFullGamePrivilege());
			break;
		}
	}

	/// <summary>
	/// Presses are ignored; only clicks act.
	/// </summary>
	public void OnPress(ZGDfiMenuScreenBankBtn.BtnType buttonType, Boolean isPressed) {
	}

    #endregion Click, Press

    #region ZGDfiIMenuPanelBankTypeSelectDelegate

    public void HandleBankManageTypeSelect(ZGDfiMenuBankManageType manageType) {
        ZGDfiMenuPanelType panelTypeThatShouldBeShown = manageType.GetPanelType();
        // Skips reopening when the mapped panel is already shown. None maps to Unknown.
        if (_panelShown != panelTypeThatShouldBeShown) {
            ShowPanel(panelTypeThatShouldBeShown);
        }
    }

    #endregion ZGDfiIMenuPanelBankTypeSelectDelegate
}
internal class ZGDfiMenuScreenBankBtn : ZGDfiButtonT<ZGDfiMenuScreenBankBtn.BtnType>
{
    #region ZGDfiButtonT
	public enum BtnType {
		Back,			
		AddFreePremium, 	
		BuyFullGame,	
		DoubleCoin,		
		FullGamePrivilege,
    }
    #endregion ZGDfiButtonT
}
