/*
 * Lists the purchase job results Ok, Error and Cancelled, with values from 0 to 2.
 */
namespace TalmeTro.Purchase
{
	public enum ZPurchaseAnsCode
	{
		Ok,
		Error,
		Cancelled
	}
}
