/*
 * Names whether a route offset is relative or absolute.
 */
using JalriNor.Logic.Actions;


namespace JalriNor.Logic.Actions
{
 public enum ZRouteOffsetType
 {
  Relative,
  Absolute
 }
}
