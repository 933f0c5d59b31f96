/*
 * Splitter condition that holds when the current profile reports unlocked characters.
 */
using JalriNor.Skeleton;

internal class SyviLiaHiScriptActionCheckUnlockedCharacters : SyviLiaActionSplitter
{
  protected override bool CheckCondition()
  {
    var hasUnlockedCharacters = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.HasUnlockedCharacters();
    return hasUnlockedCharacters;
  }
}
