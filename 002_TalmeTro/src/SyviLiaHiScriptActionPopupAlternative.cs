/*
 * Shows a yes/no popup built from localized strings and waits for a click. The clicked button's
 * serialized action becomes the inner action, and this action ends when the inner action ends; a
 * button with no action assigned ends it at once. Ending from outside first detaches the inner
 * action and then tries to end it.
 */
using UnityEngine;
using JalriNor.Unity3d;
using TalmeTro;

/// <summary>
///   Действие, показывающее Popup c кнопками выбора дальнейшего действия
/// </summary>
internal class SyviLiaHiScriptActionPopupAlternative : SyviLiaActionContainer
{
  [SerializeField]
  private ZGDfiAction _actionYes;

  [SerializeField]
  private ZGDfiAction _actionNo;

  public string messageId = "empty_message_id";
  public string btnIdYes = "menu_btn_yes";
  public string btnIdNo = "menu_btn_no";

  /// <summary>
  /// Holds the yes or no action that is running, or null before any click and after DoEnd.
  /// </summary>
  private ZGDfiAction _innerAction;
  private ZGDfiAlertView _view;

  protected override void DoBegin()
  {
    var messageStr = ZLocUtility.StringFormat(messageId, 64);
    var btnYesStr = ZLocUtility.StringFormat(btnIdYes, 64);
    var btnNoStr = ZLocUtility.StringFormat(btnIdNo, 64);
    _view = ZGDfiAlertView.CreateAndShowHiScriptPopupAlternative(messageStr, btnYesStr, btnNoStr, OnBtnClickYes,
      OnBtnClickNo);
    _view.transform.localPosition = Vector3.zero;
  }

  protected override void DoEnd()
  {
    // Unsubscribing first keeps the inner action's end from calling OnActionEnd while this action
    // is already ending.
    if (_innerAction != null)
    {
      _innerAction.eventActionEnd -= OnActionEnd;
      _innerAction.TryEnd();
      _innerAction = null;
    }
  }

  private void OnBtnClickNo()
  {
    if (_actionNo != null)
    {
      _innerAction = _actionNo;
      _innerAction.eventActionEnd += OnActionEnd;
      _innerAction.Begin();
    }
    else End();
  }

  private void OnBtnClickYes()
  {
    if (_actionYes != null)
    {
      _innerAction = _actionYes;
      _innerAction.eventActionEnd += OnActionEnd;
      _innerAction.Begin();
    }
    else End();
  }

  private void OnActionEnd(ZGDfiAction action)
  {
    End();
  }
}
