/*
 * Shows a localized HiScript alert at messagePosition and tags it with messageId, then ends
 * without waiting for it to close.
 */
using UnityEngine;
using JalriNor.Unity3d;
using TalmeTro;

/// <summary>
///   Отображает сообщение HiScript
/// </summary>
internal class SyviLiaHiScriptActionMessageShow : ZGDfiActionSimple
{
  public Vector3 messagePosition = Vector3.zero;
  public string messageId = "Empty title id";

  protected override void DoBegin()
  {
    ZGDfiLocalizedString locString = ZLocUtility.StringFormat(messageId, 64);
    var alertView = ZGDfiAlertView.CreateAndShowHiScriptMessage(locString);
    alertView.transform.localPosition = messagePosition;

    // The tag holds messageId, which lets the hide action find this alert through FindItemById.
    var hiScriptItem = alertView.gameObject.AddComponent<ZGDfiHiScriptItem>();
    hiScriptItem.itemId = messageId;

    End();
  }
}
