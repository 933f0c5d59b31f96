/*
 * Declares lock and unlock operations, with a locked flag.
 */
using JalriNor;


namespace JalriNor.Skeleton
{
 public interface ZILockable
 {
  bool isLocked { get; }
  void Lock();
  void Unlock();
 }
}
