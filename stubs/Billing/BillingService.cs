// Stand-in for the app store's billing service (not the store): no purchase is ever paid here.
// Buy answers unpaid, and never "already made"; Restore restores nothing. Only a test's own call to
// SetPaidForTest may mark a product paid; nothing in the program calls it.
using System.Collections.Generic;

namespace Billing {
	public enum BillingResult {
		Paid,
		Unpaid
	}

	public static class BillingService {
		static readonly HashSet<string> _paidForTest = new HashSet<string>();

		// A consumable paid answer is used up by the purchase that receives it.
		public static BillingResult Buy( string productId, bool isConsumable ) {
			lock ( _paidForTest ) {
				if ( !_paidForTest.Contains( productId ) ) {
					return BillingResult.Unpaid;
				}
				if ( isConsumable ) {
					_paidForTest.Remove( productId );
				}
				return BillingResult.Paid;
			}
		}

		// The product ids the store gives back to this account: none.
		public static string[] Restore() {
			return new string[0];
		}

		// For tests only.
		public static void SetPaidForTest( string productId ) {
			lock ( _paidForTest ) {
				_paidForTest.Add( productId );
			}
		}

		// For tests only.
		public static void ResetForTest() {
			lock ( _paidForTest ) {
				_paidForTest.Clear();
			}
		}
	}
}
