using UnityEngine;
using JalriNor.Unity3d;
using TalmeTro;

/// <summary>
///   Отображает сообщение HiScript
/// </summary>
internal class SyviLiaHiScriptActionMessageShow : SyviLiaActionSimple
{
  public Vector3 messagePosition = Vector3.zero;
  public string messageId = "Empty title id";

  protected override void DoBegin()
  {
    // The message id is also the localization key, formatted with a limit of 64.
    SyviLiaLocalizedString locString = ZLocUtility.StringFormat(messageId, 64);
    var alertView = SyviLiaAlertView.CreateAndShowHiScriptMessage(locString);
    alertView.transform.localPosition = messagePosition;

    // Tags the alert with its message id so the hide action can find it.
    var hiScriptItem = alertView.gameObject.AddComponent<SyviLiaHiScriptItem>();
    hiScriptItem.itemId = messageId;

    End();
  }
}
