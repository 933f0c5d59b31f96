/*
 * Splitter condition that is true when the device manager's IsOuya check passes.
 */
using JalriNor.Skeleton;

internal class SyviLiaHiScriptActionCheckForOuya : SyviLiaActionSplitter
{
  protected override bool CheckCondition()
  {
    var isOuya = ZScriptEgoist<ZGDfiDeviceManager>.sharedInstance.IsOuya();
    return isOuya;
  }
}
