namespace JalriNor.Gameplay
{
 /// <summary>
 /// A module of a ZIGameplayController.
 /// </summary>
 public abstract class ZGameplayBaseModule
 {
 }
}
