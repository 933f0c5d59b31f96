/*
 * Narrows the smart modifier contract to floats, adding a settable factor and a modifier kind.
 */
using JalriNor.Model;
using JalriNor.Model.Smart;


namespace JalriNor.Model
{
 public interface ZISmartFloatModifier : ZISmartModifier< float >
 {
  float factor { get; set; }
  ZSmartFloat.ModifierType modifierType { get; }
 }
}
