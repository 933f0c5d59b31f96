using UnityEngine;

/// <summary>
/// Class that moves a set of transforms to a specific position over a duration of time.
/// </summary>
class SyviLiaActionMoveTo : SyviLiaActionInterval {
  /// <summary>
  /// Duration of the move, in seconds.
  /// </summary>
  public float moveDuration;

  /// <summary>
  /// Position to move to, in local space.
  /// </summary>
  public Vector3 target = Vector3.zero;

  /// <summary>
  /// Transforms to move.
  /// </summary>
  public Transform[] drivenTransforms;

  /// <summary>
  /// Property specifying the duration of the action.
  /// </summary>
  /// <value>The duration.</value>
  protected override float duration {
    get { return moveDuration; }
  }


  protected override bool isInfinite {
    get { return false; }
  }


  protected override void DoEnd() {
    // Snaps to the exact target, because the step-by-step updates may not land on it before the
    // action ends.
    foreach (Transform t in drivenTransforms) {
      t.localPosition = target;
    }
  }


  protected override void DoUpdate() {
    float timeLeft = duration - timeElapsed;
    foreach (Transform t in drivenTransforms) {
      if (timeLeft > 0) {
        // Covers the remaining distance spread over the remaining time. For example, 4 units left
        // with 2 s left and deltaTime 0.5 gives a step of 1 unit.
        var dir = (target - t.localPosition) / timeLeft;
        var speedModifier = dir * Time.deltaTime;
        t.localPosition += speedModifier;
      } else {
        // Once no time is left, placing the transform directly avoids dividing by zero.
        t.localPosition = target;
      }
    }
  }
}
