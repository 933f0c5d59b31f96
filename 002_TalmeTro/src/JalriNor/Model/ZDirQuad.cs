using JalriNor.Model;


namespace JalriNor.Model
{
 /// <summary>
 /// Lists four directions clockwise from Up, with implicit values from 0 to 3.
 /// </summary>
 public enum ZDirQuad
 {
  Up,
  Right,
  Down,
  Left
 }
}
