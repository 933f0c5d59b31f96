/*
 * Lists the kinds of easing curve, with explicit values from 0 to 28.
 */
using JalriNor.Logic.Actions;


namespace JalriNor.Logic.Actions
{
 public enum ZEaseType
 {
  Linear = 0,
  /// <summary>
  /// From here on, each curve family takes four consecutive values in the order In, Out, InOut,
  /// OutIn. For example, Sine runs from 9 to 12.
  /// </summary>
  PowerIn = 1,
  PowerOut = 2,
  PowerInOut = 3,
  PowerOutIn = 4,
  BackIn = 5,
  BackOut = 6,
  BackInOut = 7,
  BackOutIn = 8,
  SineIn = 9,
  SineOut = 10,
  SineInOut = 11,
  SineOutIn = 12,
  ExpoIn = 13,
  ExpoOut = 14,
  ExpoInOut = 15,
  ExpoOutIn = 16,
  CircIn = 17,
  CircOut = 18,
  CircInOut = 19,
  CircOutIn = 20,
  ElasticIn = 21,
  ElasticOut = 22,
  ElasticInOut = 23,
  ElasticOutIn = 24,
  BounceIn = 25,
  BounceOut = 26,
  BounceInOut = 27,
  BounceOutIn = 28
 }
}
