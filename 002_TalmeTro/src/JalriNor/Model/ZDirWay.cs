using JalriNor.Model;


namespace JalriNor.Model
{
 /// <summary>
 /// Names the two ways: Forward as 0 and Backward as 1.
 /// </summary>
 public enum ZDirWay
 {
  Forward = 0,
  Backward = 1
 }
}
