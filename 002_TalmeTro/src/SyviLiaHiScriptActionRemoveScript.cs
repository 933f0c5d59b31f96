using UnityEngine;
using JalriNor.Skeleton;

internal class SyviLiaHiScriptActionRemoveScript : SyviLiaActionSimple
{
  [SerializeField]
  private string _scriptName = string.Empty;

  protected override void DoBegin()
  {
    // End is never called here, so the action does not finish by itself.
    ZScriptEgoist<SyviLiaHiScriptManager>.sharedInstance.RemoveScript(_scriptName);
  }
}
