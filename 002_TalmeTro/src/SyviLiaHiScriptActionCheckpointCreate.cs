using UnityEngine;
using JalriNor.Unity3d;
using Object = UnityEngine.Object;

/// <summary>
///   Создает чекпоинт FTUE
/// </summary>
internal class SyviLiaHiScriptActionCheckpointCreate : ZGDfiActionSimple
{
  /// <summary>
  ///   Префаб чекпоинта
  /// </summary>
  public SyviLiaFtueActorCheckpoint prefabCheckpoint;

  /// <summary>
  ///   Индекс чекпоинта
  /// </summary>
  public int chekpointIndex;

  /// <summary>
  ///   Позиция чекпоинта
  /// </summary>
  public Vector2 vPostition = Vector2.zero;

  protected override void DoBegin()
  {
    // The checkpoint is not added to any HUD parent, so its position is set in world space.
    var checkpoint = Object.Instantiate(prefabCheckpoint) as SyviLiaFtueActorCheckpoint;
    checkpoint.index = chekpointIndex;
    // Resets the local transform first, so only the world position set next differs from default.
    checkpoint.transform.LocalReset();
    checkpoint.transform.position = vPostition;

    End();
  }
}
