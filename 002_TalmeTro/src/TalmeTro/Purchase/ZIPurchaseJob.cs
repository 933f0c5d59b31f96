/*
 * Extends the job contract with a purchase result code and forced completion, with an optional
 * restoring job passed by reference.
 */
using JalriNor;


namespace TalmeTro.Purchase
{
  public interface ZIPurchaseJob : ZIJob
  {
   TalmeTro.Purchase.ZPurchaseAnsCode code { get; }
   void ForceFetch( TalmeTro.Purchase.ZPurchaseAnsCode ansCode);
   void ForceFetch( 
    TalmeTro.Purchase.ZPurchaseAnsCode ansCode, 
    ref ZIJob restoringQu);
  }
}
