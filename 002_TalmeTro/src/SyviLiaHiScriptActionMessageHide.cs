/*
 * Finds the HiScript item tagged with messageId, hides its alert view, destroys it and ends.
 */
using UnityEngine;
using JalriNor.Unity3d;
using Object = UnityEngine.Object;
using JalriNor.Skeleton;

/// <summary>
///   Скрывает сообщение
/// </summary>
internal class SyviLiaHiScriptActionMessageHide : ZGDfiActionSimple
{
  public string messageId;

  protected override void DoBegin()
  {
    var item = ZGDfiHiScriptItem.FindItemById(messageId);
    var alertView = item.GetComponent<ZGDfiAlertView>();
    alertView.HideAndDestroy();

    End();
  }
}
