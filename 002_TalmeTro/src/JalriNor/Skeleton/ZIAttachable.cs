/*
 * Declares attach and detach operations, with an attached flag.
 */
using JalriNor;


namespace JalriNor.Skeleton
{
 public interface ZIAttachable
 {
  bool isAttached { get; }
  void Attach();
  void Detach();
 }
}
