/*
 * Google Play billing runs through one object that survives scene loads and reacts to static
 * GoogleIABManager events. Start claims the singleton, resets the static state and calls
 * GoogleIAB.init. When the billing supported event fires, the inventory for five coin pack ids is
 * queried. The first successful query stores the purchases and SKU details, and saves each price
 * both in purchasecurrencyList and in PlayerPrefs. A successful purchase is consumed right away.
 * The handlers are attached in OnEnable and removed in OnDisable.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using LitJson;

public class AdandIAPManager : MonoBehaviour
{
	public static AdandIAPManager manager;
	public static bool isBillingSupported;
	static List<GooglePurchase> purchaseList;
	public static List<string> purchasecurrencyList;
	public static List<GoogleSkuInfo> skuInfo;
	/// <summary>
	/// Whether a product query has succeeded; the query failure handler sets it back to false.
	/// </summary>
	static bool productListFetched;
	static bool isRestoring;
	static bool isPurchasing;
	/// <summary>
	/// Marks a purchase that is waiting on a product fetch. Both query handlers clear it and reset
	/// productToPurchase to the sentinel "none".
	/// </summary>
	static bool fetchingWhilePurchasing;
	static string productToPurchase;

	void Start ()
	{
		if (manager == null) {
			manager = this;
			DontDestroyOnLoad (gameObject);
			purchaseList = new List<GooglePurchase> ();
			purchasecurrencyList = new List<string> ();
			SetupPlayerData ();

			productListFetched = false;
			isRestoring = false;
			isPurchasing = false;
			fetchingWhilePurchasing = false;
			productToPurchase = "none";


			// The billing supported or not supported event arrives after this, and the product
			// query starts from the supported handler.
			InitializeIAB ();
			
		} else {
			Destroy (gameObject);
		}
		
	}

	void SetupPlayerData ()
	{
		PlayerPrefs.Save ();

		
	}
	
	
	#region events
	/// <summary>
	/// Unity calls OnEnable before Start, so the handlers are attached before InitializeIAB runs.
	/// </summary>
	void OnEnable ()
	{
		
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}
	
	void OnDisable ()
	{
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}
	
	#endregion
	
	public void ShowEtceteraMessage (string heading, string message, string buttonLabel)
	{

	}
	
	//we need a license to create a signiture
	static void InitializeIAB ()
	{
		Debug.Log ("OnRun");
		GoogleIAB.init ("YOUR_GOOGLE_PLAY_LICENSE_KEY");
	}
	
	static void GetProductData ()
	{
		GoogleIAB.queryInventory (new string[] { 
			"com.coins.packone",
			"com.coins.packtwo",
			"com.coins.packthree",
			"com.coins.packfour",
			"com.coins.packfive"
		});
	}
	
	// IAB EVENT HANDLERS
	
	static void billingSupportedEvent ()
	{
		Debug.Log ("billingSupportedEvent");
		NGUIDebug.Log ("billingSupportedEvent");
		GetProductData ();
	}
	
	static void billingNotSupportedEvent (string error)
	{
		Debug.Log ("billingNotSupportedEvent");
		NGUIDebug.Log ("billingNotSupportedEvent: " + error);
	}
	
	static void queryInventorySucceededEvent (List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		
		// Detaching both query handlers means only the first successful result is processed. If
		// the inventory is queried twice, the second result never reaches this class.
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		NGUIDebug.Log ("PRODUCT LIST FETCHED" + skus.Count);
		purchaseList = purchases;
		productListFetched = true;
		skuInfo = skus;
		foreach (GoogleSkuInfo temp in skus) {
			NGUIDebug.Log (temp.price + "_" + temp.productId + "\n");
			// Prices are appended in the order skus lists them, not by product id.
			purchasecurrencyList.Add (temp.price);
			// For example, a pack with productId "com.coins.packone" is stored under the key
			// "SKU_com.coins.packone".
			PlayerPrefs.SetString ("SKU_" + temp.productId, temp.price);
		}
		
		// The pending purchase state is cleared only when skus has at least one entry; an empty
		// list leaves it set.
		foreach (GoogleSkuInfo temp in skus) {
			if (fetchingWhilePurchasing) {
				
				fetchingWhilePurchasing = false;
				productToPurchase = "none";
				
			}
			
		}
	}
	
	static void queryInventoryFailedEvent (string error)
	{
		NGUIDebug.Log ("queryInventoryFailedEvent: " + error);
		NGUIDebug.Log ("PRODUCT LIST  Fetch FAILED");
		productListFetched = false;
		
		// When a fetch fails during a purchase, the purchase is abandoned and the purchase failed
		// message is requested.
		if (fetchingWhilePurchasing) {
			
			fetchingWhilePurchasing = false;
			productToPurchase = "none";

			manager.ShowEtceteraMessage ("Purchase Failed!", "Item could not be purchased", "OK");
			
		}
		
	}


	void purchaseCompleteAwaitingVerificationEvent (string purchaseData, string signature)
	{
	}
	
	// these are packages (and any subscriptions) that are now owned
	void purchaseSucceededEvent (GooglePurchase purchase)
	{
		// Consuming the purchase right after it succeeds frees the product so it can be bought
		// again.
		GoogleIAB.consumeProduct (purchase.productId);
	}
	
	void purchaseFailedEvent (string error, int response)
	{

	}
	
	void consumePurchaseSucceededEvent (GooglePurchase purchase)
	{
		
	}
	
	void consumePurchaseFailedEvent (string error)
	{
		
	}
	
}
