/*
 * Finds the FTUE arrow whose index matches arrowIndex, destroys its game object and ends.
 */
using UnityEngine;

internal class SyviLiaHiScriptActionArrowHide : ZGDfiActionSimple
{
  /// <summary>
  ///   Индекс стрелки
  /// </summary>
  public int arrowIndex;

  protected override void DoBegin()
  {
    var arrow = SyviLiaFtueArrow.FindArrowByIndex(arrowIndex);
    Object.Destroy(arrow.gameObject);

    End();
  }
}
