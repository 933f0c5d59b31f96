/*
 * Declares a value computed from a settable base and a set of modifiers. It offers recompute and
 * re-sort operations and raises an event with the new value when it changes.
 */
using System;
using JalriNor.Model;
using JalriNor.Model.Smart;


namespace JalriNor.Model
{
 public interface ZISmartValue< TValue >
 {
  event Action< ZISmartValue< TValue >, TValue > eventValueChange;
  
  TValue baseValue { get; set; }
  TValue value { get; }
  
  void AddModifier( ZISmartModifier< TValue > modifier);
  void RemoveModifier( ZISmartModifier< TValue > modifier);
  void RecomputeValue();
  void ReSortModifiers();
 }
}
