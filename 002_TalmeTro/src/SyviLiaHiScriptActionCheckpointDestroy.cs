using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
///   Уничтоджает чекпоинт FTUE
/// </summary>
internal class SyviLiaHiScriptActionCheckpointDestroy : ZGDfiActionSimple
{
  /// <summary>
  ///   Индекс чекпоинта
  /// </summary>
  public int chekpointIndex;

  protected override void DoBegin()
  {
    // A checkpoint with this index must exist.
    var cp = SyviLiaFtueActorCheckpoint.FindCheckpointByIndex(chekpointIndex);
    Object.Destroy(cp.gameObject);

    End();
  }
}
