using JalriNor.Model;


namespace JalriNor.Model
{
 /// <summary>
 /// Names the two axes: Horizontal as 0 and Vertical as 1.
 /// </summary>
 public enum ZDirCross
 {
  Horizontal = 0,
  Vertical = 1
 }
}
