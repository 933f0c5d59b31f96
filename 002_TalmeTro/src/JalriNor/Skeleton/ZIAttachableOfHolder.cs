/*
 * Matches ZIAttachable, except that Attach receives the holder to attach to.
 */
using JalriNor;


namespace JalriNor.Skeleton
{
 public interface ZIAttachable< THolder>
 {
  bool isAttached { get; }
  void Attach( THolder holder);
  void Detach();
 }
}
