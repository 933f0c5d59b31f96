/*
 * Declares a prioritized modifier that is held by a smart value, can remove itself from that
 * holder, and transforms a value.
 */
using JalriNor.Model;
using JalriNor.Model.Smart;


namespace JalriNor.Model
{
 public interface ZISmartModifier< TValue >
 {
  bool isAdded { get; }
  ZISmartValue< TValue > holder { get; set; }
  int priority { get; set; }
  
  void TryRemoveFromHolder();
  void RemoveFromHolder();
  TValue ModifyValue( TValue value);
 }
}
