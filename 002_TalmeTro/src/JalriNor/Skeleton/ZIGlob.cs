/*
 * Declares Load and PostLoad steps, each reported by its own flag.
 */
using JalriNor;


namespace JalriNor.Skeleton
{
 public interface ZIGlob
 {
  bool isLoaded { get; }
  bool isPostLoaded { get; }
  
  void Load();
  void PostLoad();
 }
}
