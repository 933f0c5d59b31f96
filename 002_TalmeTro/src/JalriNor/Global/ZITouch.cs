/*
 * Declares a read-only view of one tracked touch: its phase, its positions, its movement and
 * speed, the path it has recorded, and its duration.
 */
using System.Collections.Generic;
using JalriNor.Global;
using UnityEngine;


namespace JalriNor.Global
{
 public interface ZITouch
 {
  /// <summary>
  /// The phase is one of Begin, Exist or End, as defined by ZTouchState.
  /// </summary>
  ZTouchState touchState { get; }
  Vector2 startPosition { get; }
  Vector2 curPosition { get; }
  Vector2 prevPosition { get; }
  Vector2 dPosition { get; }
  float velocity { get; }
  float velocityRaw { get; }
  Vector2 direction { get; }
  Vector2 directionRaw { get; }
  int touchIndex { get; }
  List< Vector2 > path { get; }
  float pathLength { get; }
  float duration { get; }
 }
}
