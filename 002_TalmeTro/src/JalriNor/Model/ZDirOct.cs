using JalriNor.Model;


namespace JalriNor.Model
{
 /// <summary>
 /// Lists eight directions clockwise, from Up at 0 to LeftUp at 7.
 /// </summary>
 public enum ZDirOct
 {
  Up = 0,
  RightUp = 1,
  Right = 2,
  RightDown = 3,
  Down = 4,
  LeftDown = 5,
  Left = 6,
  LeftUp = 7
 }
}
