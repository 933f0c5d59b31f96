using UnityEngine;
using JalriNor.Unity3d;
using TalmeTro;

/// <summary>
///   Действие для FTUE. Показывает всплывающее окно с кнопкой
///   Дожидается нажатия на кнопку
///   Скрывает окно и по завершении своей работы заверщается
/// </summary>
internal class SyviLiaHiScriptActionPopupShowWaitHide : ZGDfiActionSimple
{
  public Vector3 popupPosition = Vector3.zero;
  public string messageId = "empty_message_id";

  /// <summary>
  /// The popup is not kept, so ending early does not close it.
  /// </summary>
  protected override void DoBegin()
  {
    var messageStr = ZLocUtility.StringFormat(messageId, 64);
    var popup = ZGDfiAlertView.CreateAndShowHiScriptPopup(messageStr, OnBtnClick);
    popup.transform.localPosition = popupPosition;
  }

  protected override void DoEnd()
  {
  }

  /// <summary>
  /// Any button ends the action; its index is ignored.
  /// </summary>
  private void OnBtnClick(ZGDfiAlertView alert, int btnIndex)
  {
    End();
  }
}
