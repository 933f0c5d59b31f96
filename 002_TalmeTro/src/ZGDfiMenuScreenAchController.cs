/*
 * Achievement screen controller. Showing the screen opens the achievement panel and fills the
 * statistic label with the closed and total achievement counts, and claiming a reward refreshes
 * that label. Hiding the screen closes the panel and starts a synchronize job on a scheduler
 * fiber. The Back button navigates backward, and ShowAchievements runs a report job behind a
 * please-wait activity, then shows the job's error display if it failed.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using JalriNor.Global;
using JalriNor.Skeleton;

internal class ZGDfiMenuScreenAchBtn : ZGDfiButtonT<ZGDfiMenuScreenAchBtn.BtnType> {
  #region enum: BtnType
  public enum BtnType {
    Back,
    ShowAchievements,
  }
  #endregion
}

internal class ZGDfiMenuScreenAchController : ZGDfiMenuScreenBaseController, ZGDfiIMenuPanelAchViewDelegate, ZGDfiIButtonDelegate<ZGDfiMenuScreenAchBtn.BtnType> {
  //
  public ZGDfiLabel lblAchStatistic;

  //
  private ZGDfiMenuPanelType _panelShown;

  #region ZGDfiMenuScreenBaseController implementation
  public override ZGDfiMenuScreenType screenType {
    get { return ZGDfiMenuScreenType.Ach; }
  }

  protected override void DoStart() {

  }

  protected override void DoShow(object context) {
    this.ShowPanel(ZGDfiMenuPanelType.Ach);
    this.UpdateStatistic();
  }

  protected override void DoHide() {
    // The base hide runs before the panels are closed and the sync starts.
    base.DoHide();

    this.HideAllPanels();

    // synchronize again
    ZScheduleManager.sharedInstance.BeginFiber(this.CoSynchronize, null);
  }
  #endregion

  #region Coroutines
  private IEnumerator CoSynchronize(object param) {
    // Waits one frame before creating the sync job.
    yield return null;

    var quSynchronize = new ZGDfiMenuJobSynchronize(true);
    quSynchronize.Begin();

    // Only waits for the job to be fetched; its result is not read here.
    while (!quSynchronize.isFetched) {
      yield return null;
    }
  }
  #endregion

  #region util methods
  private void ShowPanel(ZGDfiMenuPanelType panelToShow) {
    if (this._panelShown != ZGDfiMenuPanelType.Unknown) {
      this.menuController.ChangePanelState(this._panelShown, false);
    }

    this._panelShown = panelToShow;
    this.menuController.ChangePanelState(this._panelShown, true);
  }

  private void HideAllPanels() {
    // Called even when _panelShown is Unknown, in which case Unknown is passed through to the menu
    // controller.
    this.menuController.ChangePanelState(this._panelShown, false);
    this._panelShown = ZGDfiMenuPanelType.Unknown;
  }

  private void UpdateStatistic() {
    var numAchs = ZGDfiAchManager.sharedInstance.achList.Count;
    // E.g. 10 achievements with 4 closed gives the format arguments 4 and 10.
    var numClosed = ZGDfiAchManager.sharedInstance.achList.FindAll(item => {
      return item.isClosed == true;
    }).Count;

    this.lblAchStatistic.SetLocalizedText(TalmeTro.ZLocUtility.StringFormat("menu_ach_statistic",
                                                                               numClosed, numAchs));
  }
  #endregion

  #region ZGDfiIButtonDelegate implementation
  public void OnClick(ZGDfiMenuScreenAchBtn.BtnType buttonType, object buttonTag) {
    switch (buttonType) {
      case ZGDfiMenuScreenAchBtn.BtnType.Back:
        this.menuController.NavigateWeak(JalriNor.Model.ZDirWay.Backward, null);
        break;

      case ZGDfiMenuScreenAchBtn.BtnType.ShowAchievements:
        var job = ZGDfiAchReportManager.sharedInstance.CreateJobShowAchievements();
        // Runs on this component's own coroutine, unlike the sync, which goes through the schedule
        // manager.
        StartCoroutine(this.CoShowAchievements(job));
        break;
    }
  }

  public void OnPress(ZGDfiMenuScreenAchBtn.BtnType buttonType, bool isPressed) {}
  #endregion

  #region ZGDfiIMenuPanelAchViewDelegate implementation
  public void HandleGetReward(string achId) {
    this.UpdateStatistic();
  }
  #endregion

  #region Coroutines
  private IEnumerator CoShowAchievements(ZAchJob job) {
    // The please-wait activity is begun before the job so it is visible while the job runs.
    var jobAlert = new ZGDfiJobShowActivity(TalmeTro.ZLocUtility.String("activity_view_message_please_wait"), true, null);
    jobAlert.Begin();

    job.Begin();

    // wait until job fetched
    while (!job.isFetched) {
      yield return null;
    }

    // The activity is closed once the job is fetched, whether it succeeded or not.
    jobAlert.ForceFetch(true);
    jobAlert = null;

    // error?
    if (!job.isSuccessful &&
        job.ans.jobErrorDisplay != null
    ) {
      job.ans.jobErrorDisplay.Begin();

      while (!job.ans.jobErrorDisplay.isFetched) {
        yield return null;
      }
    }
  }
  #endregion
}
