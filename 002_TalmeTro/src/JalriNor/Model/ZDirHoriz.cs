using JalriNor.Model;


namespace JalriNor.Model
{
 /// <summary>
 /// Names the two horizontal directions: Left as 0 and Right as 1.
 /// </summary>
 public enum ZDirHoriz
 {
  Left = 0,
  Right = 1
 }
}
