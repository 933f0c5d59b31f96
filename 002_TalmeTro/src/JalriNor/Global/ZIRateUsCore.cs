/*
 * Declares rate, skip and postpone actions for a rating prompt, with a flag for each.
 */
namespace JalriNor.Global
{
 public interface ZIRateUsCore
 {
  void Rate();
  void Skip();
  void Postpone();
  bool TryShowRateAlert();
  
  bool isRated { get; }
  bool isRatePostponed { get; }
  bool isRateSkiped { get; }
 }
}
