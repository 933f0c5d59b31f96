/*
 * Declares what a touch strategy drives: a list of concrete touches, begin, track and end
 * callbacks that take the ZITouch view, and a factory for new touches.
 */
using System;
using System.Collections.Generic;
using JalriNor.Global;
using UnityEngine;


namespace JalriNor.Global
{
 public interface ZITouchStrategyTarget
 {
  List< ZTouch > touches { get; }
  
  Action< ZITouch > funcTouchBegin { get; }
  Action< ZITouch > funcTouchTrack { get; }
  Action< ZITouch > funcTouchEnd { get; }

  ZTouch CreateTouch( 
   Vector2 position, int touchIndex, int fingerId);
 }
}
