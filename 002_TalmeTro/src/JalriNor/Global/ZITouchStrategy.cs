/*
 * Declares one step that updates a touch strategy target, given an elapsed-time value.
 */
using JalriNor.Global;


namespace JalriNor.Global
{
 public interface ZITouchStrategy
 {
  void Update( ZITouchStrategyTarget target, float dTime);
 }
}
