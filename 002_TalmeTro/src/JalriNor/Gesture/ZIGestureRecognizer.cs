/*
 * Declares an attachable gesture recognizer that can be enabled or disabled, can be forced to end
 * for given touches, and keeps a set of rival recognizers.
 */
using System.Collections;
using System.Collections.Generic;
using JalriNor.Global;
using JalriNor.Skeleton;


namespace JalriNor.Gesture
{
 public interface ZIGestureRecognizer : ZIAttachable
 {
  bool isEnabled { get; }

  void Enable();
  void Disable();

  void ForceEndForTouches( IEnumerable< ZITouch > touches);

  void AddRivalRecognizer( ZIGestureRecognizer recognizer);
  void RemoveRivalRecognizer( ZIGestureRecognizer recognizer);
 }
}
