using UnityEngine;
using JalriNor.Skeleton;

internal class SyviLiaHiScriptActionRemoveScript : ZGDfiActionSimple
{
  [SerializeField]
  private string _scriptName = string.Empty;

  protected override void DoBegin()
  {
    // Removing the script that holds this action has already ended it.
    ZScriptEgoist<ZGDfiHiScriptManager>.sharedInstance.RemoveScript(_scriptName);
    TryEnd();
  }
}
