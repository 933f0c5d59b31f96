using System.Collections;
using UnityEngine;

/// <summary>
/// Interpolates a custom action over a fixed duration of time.
/// </summary>
public abstract class SyviLiaActionInterval : ZGDfiActionSimple {
  /// <summary>
  /// If true, the parent action will terminate when the interval expires.
  /// </summary>
  public bool shouldEndParentAction;

  /// <summary>
  /// Time elapsed since the beginning of the action.
  /// </summary>
  float _timeElapsed;

  /// <summary>
  /// Value indicating whether the action is infinite or not.
  /// </summary>
  /// <value><c>true</c> if is infinite; otherwise, <c>false</c>.</value>
  protected abstract bool isInfinite { get; }


  /// <summary>
  /// Value specifying the duration of the action.
  /// </summary>
  /// <value>The duration.</value>
  protected abstract float duration { get; }


  public override void Begin() {
    base.Begin();
    // Reset on every Begin so a reused action starts its timer again from zero.
    _timeElapsed = 0.0f;
    if (!isInfinite) {
      StartCoroutine(WaitForDuration());
    }
  }


  public override void End() {
    if (!isInfinite) {
      // Cancels the pending WaitForDuration so an early End is not followed by a second End when
      // the wait expires. It also stops any other coroutine on this component.
      StopAllCoroutines();
    }
    base.End();
  }


  protected override void Update() {
    if (isInfinite) {
      // Infinite actions have no duration to clamp against, so the elapsed time keeps growing.
      _timeElapsed += Time.deltaTime;
    } else {
      // Clamped so elapsed time never passes duration, which keeps duration minus elapsed at zero
      // or above.
      _timeElapsed = Mathf.Min(duration, _timeElapsed + Time.deltaTime);
    }
    base.Update();
  }


  /// <summary>
  /// Waits for the duration, then ends this action or its parent action.
  /// </summary>
  /// <returns>The coroutine enumerator.</returns>
  IEnumerator WaitForDuration() {
    yield return new WaitForSeconds(duration);

    if (shouldEndParentAction) {
      parentAction.End();
    } else {
      End();
    }
  }

  /// <summary>
  /// Time elapsed since the beginning of the action
  /// </summary>
  /// <value>The time elapsed.</value>
  protected float timeElapsed {
    get { return _timeElapsed; }
  }
}
