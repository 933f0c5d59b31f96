/*
 * Lists the route shapes Linear, Bezier and BrokenLine, with explicit values.
 */
using JalriNor.Logic.Actions;


namespace JalriNor.Logic.Actions
{
 public enum ZRouteType
 {
  Linear = 0,
  Bezier = 1,
  BrokenLine = 2
 }
}
