using System;
using JalriNor;
using JalriNor.Data;
using JalriNor.Global;
using JalriNor.Skeleton;
using TalmeTro;
using TalmeTro.Purchase;

/// <summary>
/// The store's side of the game: runs the store jobs (one rival at a time, parallel ones together)
/// and reads the products of this platform from the game data "purchase".
/// </summary>
public class ZGDfiPurchaseManager : ZScriptGlob<ZGDfiPurchaseManager>
{
	ZJobContainerQueue<ZIPurchaseJobRival> _jobsRival = new ZJobContainerQueue<ZIPurchaseJobRival>();
	ZJobContainerSet<ZIPurchaseJob> _jobsParallel = new ZJobContainerSet<ZIPurchaseJob>();

	/// <summary>
	/// The products of this platform, keyed by purchase id; each holds product_id and price_default.
	/// </summary>
	public static ZSection GetDataPurchaseSection()
	{
		string platformKey = ZScriptEgoist<ZGDfiDeviceManager>.sharedInstance.IsOuya() ? ZDataKey.purchaseOuya : ZDataKey.purchaseCommon;
		return ZDataUtility.GetValue<ZSection>(ZDataKey.dataPurchase, platformKey, ZDataKey.purchaseProducts);
	}

	/// <summary>
	/// The billing service gives no store prices, so the price is the data's price_default, in US dollars.
	/// </summary>
	public ZPurchaseProductInfo GetProductInfo(string productId)
	{
		ZSection purchases = GetDataPurchaseSection();
		foreach (string purchaseId in purchases.allKeys) {
			if (purchases.GetValue<string>(purchaseId, ZDataKey.productId) == productId) {
				return new ZPurchaseProductInfo(purchases.GetValue<string>(purchaseId, ZDataKey.purchasePriceDefault), ZConst.currencyUsd);
			}
		}
		return null;
	}

	public string GetFormattedProductPrice(string productId)
	{
		ZPurchaseProductInfo product = GetProductInfo(productId);
		return product.price + " " + product.currencySymbol;
	}

	public void ScheduleRivalQu(ZIPurchaseJobRival qu, Action funcExecute)
	{
		_jobsRival.Add(qu, funcExecute);
	}

	public void ScheduleParallelQu(ZIPurchaseJob qu)
	{
		_jobsParallel.Add(qu);
	}

	public void Update()
	{
		_jobsRival.TickContainer();
		_jobsParallel.TickContainer();
	}
}
