/*
 * Bridges OUYA SDK listener callbacks to static C# events so other code can react to gamer info,
 * product lists, purchases and receipts. The component registers itself with the SDK only after
 * the SDK reports initialization, and it stays alive across scene loads. Success callbacks,
 * product-list failures and purchase failures forward their data straight to the matching static
 * event; the remaining callbacks do nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZGDfiOuyaListener : MonoBehaviour, OuyaSDK.IMenuAppearingListener, OuyaSDK.IPauseListener, OuyaSDK.IResumeListener, OuyaSDK.IFetchGamerInfoListener, OuyaSDK.IGetProductsListener, OuyaSDK.IPurchaseListener, OuyaSDK.IGetReceiptsListener
{
	public static event System.Action<List<OuyaSDK.Product>> OnProductListReceivedEvent;
	public static event System.Action<string> OnProductListFailureEvent;
	public static event System.Action<OuyaSDK.Product> OnOuyaPurchaseSuccess;
	public static event System.Action<string> OnOuyaPurchaseFail;
	public static event System.Action<List<OuyaSDK.Receipt>> OnOuyaGetReceiptsSuccess;
	public static event System.Action OnOuyaPurchaseCancel;
	public static event System.Action<string, string> OnFetchGamerInfoSuccess;
	public static event System.Action OnOuyaMenuButtonUp;

	/// <summary>
	/// Registration waits for OnOuyaInitialized; DontDestroyOnLoad keeps this object, and with it
	/// the registered listener, alive across scene changes.
	/// </summary>
	void Start()
	{
		OuyaSDK.OnOuyaInitialized += OnInitialized;
		DontDestroyOnLoad(transform.gameObject);
	}

	public void OnInitialized()
	{
		OuyaSDK.registerPauseListener(this);
		OuyaSDK.registerResumeListener(this);
		OuyaSDK.registerFetchGamerInfoListener(this);
		OuyaSDK.registerGetProductsListener(this);
		OuyaSDK.registerPurchaseListener(this);
		OuyaSDK.registerGetReceiptsListener(this);
		OuyaSDK.registerMenuAppearingListener(this);
	}

	public void OuyaMenuButtonUp()
	{
	}

	public void OuyaMenuAppearing()
	{
	}

	public void OuyaOnPause()
	{
	}

	public void OuyaOnResume()
	{
	}

	public void OuyaFetchGamerInfoOnSuccess(string gamerUUID, string gamerUserName)
	{
		// The event is raised without a null check, so a subscriber must be attached before the
		// SDK calls back; the same holds for every forwarding callback below.
		OnFetchGamerInfoSuccess(gamerUUID, gamerUserName);
	}

	public void OuyaFetchGamerInfoOnFailure(int errorCode, string errorMessage)
	{
	}

	public void OuyaFetchGamerInfoOnCancel()
	{
	}

	public void OuyaGetProductsOnSuccess(List<OuyaSDK.Product> products)
	{
		OnProductListReceivedEvent(products);
	}

	public void OuyaGetProductsOnFailure(int errorCode, string errorMessage)
	{
		// Only the message is forwarded; the error code is dropped.
		OnProductListFailureEvent(errorMessage);
	}

	public void OuyaGetProductsOnCancel()
	{
	}

	public void OuyaPurchaseOnSuccess(OuyaSDK.Product product)
	{
		OnOuyaPurchaseSuccess(product);
	}

	public void OuyaPurchaseOnFailure(int errorCode, string errorMessage)
	{
		// Folds the code into one string: code 3 with text "x" becomes "3 message:x".
		OnOuyaPurchaseFail(errorCode + " message:" + errorMessage);
	}

	public void OuyaPurchaseOnCancel()
	{
		OnOuyaPurchaseCancel();
	}

	public void OuyaGetReceiptsOnSuccess(System.Collections.Generic.List<OuyaSDK.Receipt> receipts)
	{
		OnOuyaGetReceiptsSuccess(receipts);
	}

	public void OuyaGetReceiptsOnFailure(int errorCode, string errorMessage)
	{
	}

	public void OuyaGetReceiptsOnCancel()
	{
	}
}
