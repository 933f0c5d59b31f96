// Stand-in for the OUYA SDK (not the OUYA SDK): this is no OUYA console, so OnOuyaInitialized never fires.
// Requests answer at once through the registered listeners: no products, no receipts (nothing bought),
// purchases and gamer info fail. Game data is kept in memory for the process.
using System;
using System.Collections.Generic;

public static class OuyaSDK {
	public class Product { public string identifier; public string name; }
	public class Receipt { public string identifier; }
	public class Purchasable { public string productId; }

	public interface IMenuAppearingListener { void OuyaMenuAppearing(); }
	public interface IPauseListener { void OuyaOnPause(); }
	public interface IResumeListener { void OuyaOnResume(); }
	public interface IFetchGamerInfoListener {
		void OuyaFetchGamerInfoOnSuccess(string gamerUUID, string gamerUserName);
		void OuyaFetchGamerInfoOnFailure(int errorCode, string errorMessage);
		void OuyaFetchGamerInfoOnCancel();
	}
	public interface IGetProductsListener {
		void OuyaGetProductsOnSuccess(List<Product> products);
		void OuyaGetProductsOnFailure(int errorCode, string errorMessage);
		void OuyaGetProductsOnCancel();
	}
	public interface IPurchaseListener {
		void OuyaPurchaseOnSuccess(Product product);
		void OuyaPurchaseOnFailure(int errorCode, string errorMessage);
		void OuyaPurchaseOnCancel();
	}
	public interface IGetReceiptsListener {
		void OuyaGetReceiptsOnSuccess(List<Receipt> receipts);
		void OuyaGetReceiptsOnFailure(int errorCode, string errorMessage);
		void OuyaGetReceiptsOnCancel();
	}

	const string NotAvailable = "OUYA services are not available on this machine";
	static readonly Dictionary<string, string> _gameData = new Dictionary<string, string>();
	static readonly List<IMenuAppearingListener> _menuAppearing = new List<IMenuAppearingListener>();
	static readonly List<IPauseListener> _pause = new List<IPauseListener>();
	static readonly List<IResumeListener> _resume = new List<IResumeListener>();
	static readonly List<IFetchGamerInfoListener> _gamerInfo = new List<IFetchGamerInfoListener>();
	static readonly List<IGetProductsListener> _products = new List<IGetProductsListener>();
	static readonly List<IPurchaseListener> _purchase = new List<IPurchaseListener>();
	static readonly List<IGetReceiptsListener> _receipts = new List<IGetReceiptsListener>();

	/// <summary>Raised when the console's SDK is ready: never here.</summary>
	public static event Action OnOuyaInitialized;

	public static void registerMenuAppearingListener(IMenuAppearingListener l) { Add(_menuAppearing, l); }
	public static void registerPauseListener(IPauseListener l) { Add(_pause, l); }
	public static void registerResumeListener(IResumeListener l) { Add(_resume, l); }
	public static void registerFetchGamerInfoListener(IFetchGamerInfoListener l) { Add(_gamerInfo, l); }
	public static void registerGetProductsListener(IGetProductsListener l) { Add(_products, l); }
	public static void registerPurchaseListener(IPurchaseListener l) { Add(_purchase, l); }
	public static void registerGetReceiptsListener(IGetReceiptsListener l) { Add(_receipts, l); }

	public static void putGameData(string key, string value) { _gameData[key] = value; }
	public static string getGameData(string key) { string v; return key != null && _gameData.TryGetValue(key, out v) ? v : string.Empty; }

	public static void fetchGamerInfo() { foreach (var l in _gamerInfo.ToArray()) l.OuyaFetchGamerInfoOnFailure(-1, NotAvailable); }
	/// <summary>
	/// purchasables is not read: every registered products listener gets an empty list at once,
	/// whereas the OUYA SDK looks up the product IDs it is given.
	/// </summary>
	public static void requestProductList(List<Purchasable> purchasables) { foreach (var l in _products.ToArray()) l.OuyaGetProductsOnSuccess(new List<Product>()); }
	/// <summary>
	/// purchasable is not read either: each purchase listener gets failure code -1 with the same
	/// message, whatever product was asked for.
	/// </summary>
	public static void requestPurchase(Purchasable purchasable) { foreach (var l in _purchase.ToArray()) l.OuyaPurchaseOnFailure(-1, NotAvailable); }
	public static void requestReceiptList() { foreach (var l in _receipts.ToArray()) l.OuyaGetReceiptsOnSuccess(new List<Receipt>()); }

	static void Add<T>(List<T> list, T listener) where T : class { if (listener != null && !list.Contains(listener)) list.Add(listener); }
}
