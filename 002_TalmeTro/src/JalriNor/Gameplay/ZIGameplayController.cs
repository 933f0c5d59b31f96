/*
 * Declares a gameplay controller contract with begin, end, restart, pause and resume controls,
 * plus a registry of modules that are added and looked up by their type.
 */
using JalriNor.Gameplay;


namespace JalriNor.Gameplay
{
 public interface ZIGameplayController
 {
  bool isBegun { get; }
  bool isPaused { get; }
  
  void Begin();
  void End();
  
  void Restart();
  
  void Pause();
  void Resume();
  
  TModule AddModule< TModule >() where TModule : 
   ZGameplayBaseModule;
  
  TModule GetModule< TModule >() where TModule :
   ZGameplayBaseModule;
  
  TModule TryGetModule< TModule >() where TModule :
   ZGameplayBaseModule;

  bool HasModule< TModule >() where TModule : 
   ZGameplayBaseModule;
 }
}
