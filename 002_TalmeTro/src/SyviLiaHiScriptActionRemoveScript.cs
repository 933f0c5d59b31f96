using UnityEngine;
using JalriNor.Skeleton;

internal class SyviLiaHiScriptActionRemoveScript : ZGDfiActionSimple
{
  [SerializeField]
  private string _scriptName = string.Empty;

  protected override void DoBegin()
  {
    // End is never called here, so the action does not finish by itself.
    ZScriptEgoist<ZGDfiHiScriptManager>.sharedInstance.RemoveScript(_scriptName);
  }
}
