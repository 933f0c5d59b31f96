using JalriNor.Model;


namespace JalriNor.Model
{
 /// <summary>
 /// Names the two vertical directions: Up as 0 and Down as 1.
 /// </summary>
 public enum ZDirVert
 {
  Up = 0,
  Down = 1
 }
}
