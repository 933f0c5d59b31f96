/*
 * Names the three phases a touch reports, with implicit values from 0 to 2.
 */
using JalriNor.Global;


namespace JalriNor.Global
{
 public enum ZTouchState
 {
  Begin,
  Exist,
  End
 }
}
