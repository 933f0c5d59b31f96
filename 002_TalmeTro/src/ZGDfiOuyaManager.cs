/*
 * Connects the game to the OUYA SDK. DoPostLoad subscribes to OUYA listener, SDK and game
 * dispatcher events. Product-list requests made before SDK initialization wait in a queue, and the
 * newest product list is cached for PurchaseItem. Receipts are checked for the full-game privilege
 * product, which unlocks the current profile, saves it and starts a synchronize job. On OUYA
 * devices without that unlock, a match starts a 30-minute trial if none is active; the trial is
 * stopped on background and resumed on foreground with its remaining seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZGDfiOuyaManager : JalriNor.Skeleton.ZScriptGlob<ZGDfiOuyaManager>
{
	/// <summary>
	/// The identifiers use underscores. Because FormatProductId turns every '.' into '_', callers
	/// may pass the same id with dots and it will still match.
	/// </summary>
	public struct Purchase
	{
		public static string purchaseFullGame = "com_calmerogames_fullgame";
		public static string purchaseResetTraits = "com_calmerogames_resettraits";
		public static string purchaseDoubleXp1 = "com_calmerogames_doublexp1";
		public static string purchaseDoubleXp2 = "com_calmerogames_doublexp2";
		public static string purchaseDoubleXp3 = "com_calmerogames_doublexp3";
		public static string purchaseCoins1 = "com_calmerogames_coins1";
		public static string purchaseCoins2 = "com_calmerogames_coins2";
		public static string purchaseCoins3 = "com_calmerogames_coins3";
		public static string purchaseCoins4 = "com_calmerogames_coins4";
		public static string purchasePremium1 = "com_calmerogames_premium01";
		public static string purchasePremium2 = "com_calmerogames_premium2";
		public static string purchasePremium3 = "com_calmerogames_premium3";
		public static string purchaseDoubleCoins = "com_calmerogames_double_coin0";
		public static string purchaseFullGamePrivilage = "com_calmerogames_full_game_privilege0";
	}

	// DATA
	private string _gamerUUID;
	private string _gamerUserName;
	private bool _isOuyaSDKReady;

	/// <summary>
	/// Whitelist for IsValidProduct: MakeProductRequest drops a requested product unless its
	/// formatted id is listed here, so listing it only in Purchase is not enough.
	/// </summary>
	private string[] _purchasables = new string[]
	{
		Purchase.purchaseFullGame,
		Purchase.purchaseResetTraits,
		Purchase.purchaseDoubleXp1,
		Purchase.purchaseDoubleXp2,
		Purchase.purchaseDoubleXp3,
		Purchase.purchaseCoins1,
		Purchase.purchaseCoins2,
		Purchase.purchaseCoins3,
		Purchase.purchaseCoins4,
		Purchase.purchasePremium1,
		Purchase.purchasePremium2,
		Purchase.purchasePremium3,
		Purchase.purchaseDoubleCoins,
		Purchase.purchaseFullGamePrivilage
	};

	private List<OuyaSDK.Product> _products = new List<OuyaSDK.Product>();
	private List<OuyaSDK.Receipt> _receipts = new List<OuyaSDK.Receipt>();
	private List<NorroRel.ZResource> _resources = new List<NorroRel.ZResource>();

	/// <summary>
	/// Holds the lists requested while the SDK is not ready. They leave one at a time: the first on
	/// initialization and each next one when a product-list response arrives, so three queued lists
	/// need two responses to drain.
	/// </summary>
	private Queue<string[]> _productRequestOrder = new Queue<string[]>();

	private string _developerId = "YOUR_OUYA_DEVELOPER_ID";


	// EVENTS
	public event Action<bool> OnCheckFullGame;


	// PROPERTIES
	public string GamerUUID
	{
		get { return _gamerUUID; }
	}

	public string GamerUserName
	{
		get { return _gamerUserName; }
	}
	

	// METHODS
	protected override void DoLoad()
	{}

	/// <summary>
	/// If OnOuyaInitialized fires before this subscription exists, _isOuyaSDKReady stays false and
	/// RequestProducts keeps queueing, so this must run before SDK initialization completes.
	/// </summary>
	protected override void DoPostLoad()
	{
		ZGDfiOuyaListener.OnOuyaGetReceiptsSuccess += OuyaGetReceiptsOnSuccess;
		ZGDfiOuyaListener.OnProductListReceivedEvent += OuyaGetProductsOnSuccess;
		ZGDfiOuyaListener.OnFetchGamerInfoSuccess += OuyaFetchGamerInfoOnSuccess;
		ZGDfiOuyaListener.OnOuyaMenuButtonUp += OuyaMenuButtonDown;
		JalriNor.Skeleton.ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventProfileChanged += OnEventProfileChanged;
		JalriNor.Skeleton.ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventMatchStart += OnMatchStart;
		JalriNor.Skeleton.ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventApplicationBackground += OnApplicationBackground;
		JalriNor.Skeleton.ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventApplicationForeground += OnApplicationForeground;
		JalriNor.Skeleton.ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventOuyaFullGamePurchased += OnOuyaFullGamePurchased;
		OuyaSDK.OnOuyaInitialized += OuyaInitialized;
	}

	public void PutPrefs(string key, string value)
	{
		OuyaSDK.putGameData(key, value);
	}

	public string GetPrefs(string key)
	{
		return OuyaSDK.getGameData(key);
	}

	public void RequestProducts(string[] productsList)
	{
		if(!_isOuyaSDKReady)
		{
			_productRequestOrder.Enqueue(productsList);
		}
		else
		{
			MakeProductRequest(productsList);
		}
	}

	public void RequestReceipts()
	{
		OuyaSDK.requestReceiptList();
	}

	/// <summary>
	/// Requests a purchase for each cached product whose identifier equals the formatted id. Before
	/// any product-list response the cache is empty and nothing is sent.
	/// </summary>
	public void PurchaseItem(string productId)
	{
		productId = FormatProductId(productId);
		foreach(OuyaSDK.Product product in _products)
		{
			if(product.identifier.Equals(productId))
			{
				OuyaSDK.requestPurchase(new OuyaSDK.Purchasable{ productId = product.identifier});
			}
		}
		
	}

	/// <summary>
	/// Looks up the in-game menu conductor by object name on each press; if no such object exists,
	/// the press is ignored.
	/// </summary>
	public void OuyaMenuButtonDown()
	{
		string objName = "!igm_conductor";
		GameObject obj = GameObject.Find(objName);
		if(obj != null)
		{
			ZGDfiIgmConductor igmConductor = obj.GetComponent<ZGDfiIgmConductor>();
			igmConductor.ToggleIgm();
		}
	}
	
	public void OuyaMenuAppearing()
	{}
	
	public void OuyaOnPause()
	{}
	
	public void OuyaOnResume()
	{}
	
	public void OuyaFetchGamerInfoOnSuccess(string gamerUUID, string gamerUserName)
	{
		_gamerUUID = gamerUUID;
		_gamerUserName = gamerUserName;
	}
	
	public void OuyaFetchGamerInfoOnFailure(int errorCode, string errorMessage)
	{}
	
	public void OuyaFetchGamerInfoOnCancel()
	{}

	// ----------------------------------------------------
	public void OuyaGetProductsOnSuccess(List<OuyaSDK.Product> products)
	{
		_products.Clear();

		if(_productRequestOrder.Count > 0)
		{
			string[] productList = _productRequestOrder.Dequeue();
			MakeProductRequest(productList);
		}

		foreach(OuyaSDK.Product p in products)
		{
			_products.Add(p);
		}
	}
	
	public void OuyaGetProductsOnFailure(int errorCode, string errorMessage)
	{}
	
	public void OuyaGetProductsOnCancel()
	{}

	// ----------------------------------------------------
	public void OuyaPurchaseOnSuccess(OuyaSDK.Product product)
	{}
	
	public void OuyaPurchaseOnFailure(int errorCode, string errorMessage)
	{}
	
	public void OuyaPurchaseOnCancel()
	{}

	// ----------------------------------------------------
	public void OuyaGetReceiptsOnSuccess(List<OuyaSDK.Receipt> receipts)
	{
		CheckGameForUnlock(receipts);
		_receipts.Clear();
	}
	
	public void OuyaGetReceiptsOnFailure(int errorCode, string errorMessage)
	{}
	
	public void OuyaGetReceiptsOnCancel()
	{}

	/// <summary>
	/// Only the full-game privilege id has an effect; the plain full-game id and all other ids are
	/// ignored. On a match it stores a game-data flag, unlocks the profile and all characters,
	/// refills energy, saves and starts a sync job, and it does all of this again for every
	/// matching receipt.
	/// </summary>
	public void TryUnlockGame(string prodictId)
	{
		if(prodictId.Equals(Purchase.purchaseFullGamePrivilage))
		{
			PutPrefs("ouya_full_game", "ouya_full_game");
			JalriNor.Skeleton.ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.isOuyaFullGameUnlocked = true;
			JalriNor.Skeleton.ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.isFullGamePrivilege = true;
			ZGDfiMenuUtility.UnlockAllCharacters();
			JalriNor.Skeleton.ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.FillEnergy();
			JalriNor.Skeleton.ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();
			
			ZGDfiMenuJobSynchronize jobSync = new ZGDfiMenuJobSynchronize(true);
			jobSync.Begin();
		}
	}

	/// <summary>
	/// Receipts are requested only after the coroutine's connectivity check succeeds, and a failed
	/// check retries nothing.
	/// </summary>
	public void CheckFullGame()
	{
		StartCoroutine(CoCheckInternet());
	}

	/// <summary>
	/// Invalid ids are dropped silently, and the request is sent even if no ids remain. Example:
	/// ['x.y', 'z'] sends only 'x_y', and only if 'x_y' is whitelisted.
	/// </summary>
	private void MakeProductRequest(string[] productsList)
	{
		List<OuyaSDK.Purchasable> purcahbes = new List<OuyaSDK.Purchasable>();
		string formattedId = string.Empty;

		foreach(string productId in productsList)
		{
			formattedId = FormatProductId(productId);
			if(IsValidProduct(formattedId))
			{
				OuyaSDK.Purchasable item = new OuyaSDK.Purchasable{ productId = formattedId};
				purcahbes.Add(item);
			}
		}

		OuyaSDK.requestProductList(purcahbes);
	}

	/// <summary>
	/// Sends only the first queued list, and the rest follow product-list responses. Gamer info is
	/// fetched afterwards to fill GamerUUID and GamerUserName.
	/// </summary>
	private void OuyaInitialized()
	{
		_isOuyaSDKReady = true;

		if(_productRequestOrder.Count > 0)
		{
			string[] productList = _productRequestOrder.Dequeue();
			MakeProductRequest(productList);										
		}

		OuyaSDK.fetchGamerInfo();		
	}

	private void PrintProduct(OuyaSDK.Product product)
	{
	}

	private void CheckGameForUnlock(List<OuyaSDK.Receipt> receipts)
	{
		foreach(OuyaSDK.Receipt r in receipts)
		{
			TryUnlockGame(r.identifier);
		}
	}

	private bool IsValidProduct(string productId)
	{
		bool result = false;
		for(int i = 0; i < _purchasables.Length; ++i)
		{
			if(productId.Equals(_purchasables[i]))
			{
				result = true;
			}
		}
		return result;
	}

	private IEnumerator CoCheckInternet()
	{
		JalriNor.ZJobCheckInternet jobCheckInternet = new JalriNor.ZJobCheckInternet();
		jobCheckInternet.Begin();
		
		while(!jobCheckInternet.isFetched)
		{
			yield return null;
		}
			
		if(jobCheckInternet.isSuccessful)
		{
			OuyaSDK.requestReceiptList();
		}
	}

	/// <summary>
	/// Every '.' becomes '_'. A null id throws, so callers must pass non-null ids.
	/// </summary>
	private string FormatProductId(string productId)
	{
		return productId.Replace(".", "_");
	}

	/// <summary>
	/// Needs an OUYA device and a profile that is neither unlocked nor already in trial. 30 * 60 is
	/// 1800 seconds, so the trial lasts thirty minutes.
	/// </summary>
	private void OnMatchStart(NorroRel.ZGpConfig zGpConfig)
	{
		if(JalriNor.Skeleton.ZScriptEgoist<ZGDfiDeviceManager>.sharedInstance.IsOuya() && !JalriNor.Skeleton.ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.isOuyaFullGameUnlocked && !JalriNor.Skeleton.ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.isOuyaTrialGameActivated)
		{
			JalriNor.Skeleton.ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.EnableOuyaTrialGameProcess(30 * 60);
		}
	}
	
	/// <summary>
	/// Restarts the trial with the seconds that OnApplicationBackground saved. Example: leaving
	/// with 600 seconds left means returning to a 600-second process.
	/// </summary>
	private void OnApplicationForeground()
	{
		if(JalriNor.Skeleton.ZScriptEgoist<ZGDfiDeviceManager>.sharedInstance.IsOuya() && !JalriNor.Skeleton.ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.isOuyaFullGameUnlocked && JalriNor.Skeleton.ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.isOuyaTrialGameActivated)
		{
			int timeLeftSeconds = JalriNor.Skeleton.ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.ouyaTrialTimeGameLeftSeconds;
			JalriNor.Skeleton.ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.EnableOuyaTrialGameProcess(timeLeftSeconds);
			JalriNor.Skeleton.ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();
		}
	}

	/// <summary>
	/// Ends the running trial process and stores its remaining time. The int cast truncates, so
	/// 599.8 seconds is stored as 599, and nothing is stored when there is no process.
	/// </summary>
	private void OnApplicationBackground()
	{
		if(JalriNor.Skeleton.ZScriptEgoist<ZGDfiDeviceManager>.sharedInstance.IsOuya() && !JalriNor.Skeleton.ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.isOuyaFullGameUnlocked)
		{
			TalmeTro.ZProfileProcess ouyaTrialGameProcess = JalriNor.Skeleton.ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.TryGetProcess("process_ouya_trial_game");
			if(ouyaTrialGameProcess != null)
			{
				ouyaTrialGameProcess.ForceEnd();
				JalriNor.Skeleton.ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.ouyaTrialTimeGameLeftSeconds = (int)ouyaTrialGameProcess.timeRest.TotalSeconds;
				JalriNor.Skeleton.ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();
			}
		}
	}

	/// <summary>
	/// Stops any trial process and removes both stored trial values before a single save.
	/// </summary>
	private void OnOuyaFullGamePurchased()
	{
		TalmeTro.ZProfileProcess ouyaTrialGameProcess = JalriNor.Skeleton.ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.TryGetProcess("process_ouya_trial_game");
		if(ouyaTrialGameProcess != null)
		{
			ouyaTrialGameProcess.ForceEnd();
		}
		
		TalmeTro.ZIProfileMutator mutatorProcOuyaTrialGame = new TalmeTro.ZProfileMutatorTryRemoveValue("ouya_trial_game_time_left");
		mutatorProcOuyaTrialGame.Mutate(JalriNor.Skeleton.ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile);
		
		TalmeTro.ZIProfileMutator mutatorProcOuyaTrialGo = new TalmeTro.ZProfileMutatorTryRemoveValue("ouya_trial_game_activated");
		mutatorProcOuyaTrialGo.Mutate(JalriNor.Skeleton.ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile);
		
		JalriNor.Skeleton.ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();
	}

	/// <summary>
	/// A null profile is ignored; any other profile change re-checks ownership.
	/// </summary>
	private void OnEventProfileChanged(TalmeTro.ZProfile profile)
	{
		if(profile != null)
		{
			CheckFullGame();
		}
	}
}
