/*
 * Holds one bundle offer's settings in read-only fields set by the constructor: its number, name
 * key, premium price, discount, cool-down and purchases keyed by purchase number. ToString lists
 * them for logging.
 */
using System.Collections.Generic;


public class ZGDfiBundle
{
	public ZGDfiBundle (ZGDfiBundleNum bundleNum, string nameKey, int pricePremium, int discount, int coolDown, Dictionary<ZGDfiBundlePurchaseNum, object> purchases)
	{
		_nameKey = nameKey;
		_pricePremium = pricePremium;
		_bundleNum = bundleNum;
		_discount = discount;
		_coolDown = coolDown;
		_purchases = purchases;
	}

	public override string ToString ()
	{
		// purchases prints as the dictionary type's name, not its entries.
		return string.Format ("[ZGDfiBundle: bundleNum={0}, nameKey={1}, pricePremium={2}, discount={3}, coolDown={4}, purchases={5}]", 
		                       bundleNum, 
		                       nameKey, 
		                       pricePremium, 
		                       discount, 
		                       coolDown, 
		                       purchases);
	}

	private readonly ZGDfiBundleNum _bundleNum;
	public ZGDfiBundleNum bundleNum {
		get {
			return _bundleNum;
		}
	}

	private readonly string _nameKey;
	public string nameKey {
		get {
			return _nameKey;
		}
	}

	private readonly int _pricePremium;
	public int pricePremium {
		get {
			return _pricePremium;
		}
	}

	private readonly int _discount;
	public int discount {
		get {
			return _discount;
		}
	}

	private readonly int _coolDown;
	public int coolDown {
		get {
			return _coolDown;
		}
	}

	/// <summary>
	/// The constructor replaces this empty dictionary with the caller's, kept by reference, so the
	/// caller's later changes show through and a null argument leaves purchases null.
	/// </summary>
	private readonly Dictionary<ZGDfiBundlePurchaseNum, object> _purchases =
		new Dictionary<ZGDfiBundlePurchaseNum, object> ();
	public Dictionary<ZGDfiBundlePurchaseNum, object> purchases {
		get {
			return _purchases;
		}
	}
}
