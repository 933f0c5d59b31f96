using UnityEngine;
using JalriNor.Unity3d;
using JalriNor.Skeleton;

/// <summary>
///   Отображает стрелку
/// </summary>
internal class SyviLiaHiScriptActionArrowShow : ZGDfiActionSimple
{
  /// <summary>
  ///   Префаб стрелки
  /// </summary>
  public SyviLiaFtueArrow prefabArrow;

  /// <summary>
  ///   Индекс стрелки
  /// </summary>
  public int arrowIndex;

  /// <summary>
  ///   Локальная позиция стрелки
  /// </summary>
  public Vector2 position = Vector2.zero;

  /// <summary>
  ///   Эвлероывы углы строки
  /// </summary>
  public Vector3 rotation = Vector3.zero;

  protected override void DoBegin()
  {
    // The arrow joins the script HUD before being positioned, so its position is local to that
    // parent.
    var arrow = Object.Instantiate(prefabArrow) as SyviLiaFtueArrow;
    ZGDfiHudHiScriptController.Find().AddItem(arrow.gameObject);
    arrow.index = arrowIndex;
    arrow.transform.localPosition = position;
    // Rotation is set in world space, while position is local.
    arrow.transform.eulerAngles = rotation;
    // Scale is copied from the prefab so adding it to the HUD parent keeps the prefab's size.
    arrow.transform.localScale = prefabArrow.transform.localScale;

    End();
  }
}
