using UnityEngine;
using TalmeTro;

/// <summary>
/// Creates and starts a match of the serialized type.
/// </summary>
internal class SyviLiaHiScriptActionCreateMatch : SyviLiaActionSimple
{
  [SerializeField]
  private SyviLiaMatchMaster.MatchType _matchType;

  protected override void DoBegin()
  {
    var matchMaster = SyviLiaMatchMaster.Create(_matchType);
    matchMaster.Begin();

    End();
  }
}
