/*
 * Creates a match master of the serialized type, begins it and ends without waiting for the match.
 */
using UnityEngine;
using TalmeTro;

internal class SyviLiaHiScriptActionCreateMatch : ZGDfiActionSimple
{
  [SerializeField]
  private ZGDfiMatchMaster.MatchType _matchType;

  protected override void DoBegin()
  {
    var matchMaster = ZGDfiMatchMaster.Create(_matchType);
    matchMaster.Begin();

    End();
  }
}
