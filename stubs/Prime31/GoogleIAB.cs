// Stand-in for Prime31's Android in-app billing plugin (GoogleIAB, GoogleIABManager, GooglePurchase,
// GoogleSkuInfo, in the global namespace as the old plugin had them). No store is reached and it
// answers unpaid: init reports billing supported, queryInventory answers with a GoogleSkuInfo per
// product at a price from the table below, and purchaseProduct fails unless a test's own call to
// SetTestPurchaseResult(true) has set it to succeed. consumeProduct succeeds.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchase
{
    public string productId { get; private set; }

    public GooglePurchase(string productId)
    {
        this.productId = productId;
    }
}

public class GoogleSkuInfo
{
    public string productId { get; private set; }
    public string price { get; private set; }

    public GoogleSkuInfo(string productId, string price)
    {
        this.productId = productId;
        this.price = price;
    }
}

public class GoogleIAB
{
    static readonly string[] prices = { "$0.99", "$1.99", "$4.99", "$9.99", "$19.99" };
    static bool purchaseSucceeds;

    /// <summary>For tests only: makes the next purchases succeed or fail.</summary>
    public static void SetTestPurchaseResult(bool succeed)
    {
        purchaseSucceeds = succeed;
    }

    public static void init(string publicKey)
    {
        GoogleIABManager.BillingSupported();
    }

    public static void queryInventory(string[] skus)
    {
        List<GoogleSkuInfo> infos = new List<GoogleSkuInfo>();
        for (int i = 0; i < skus.Length; i++)
        {
            infos.Add(new GoogleSkuInfo(skus[i], prices[i % prices.Length]));
        }
        GoogleIABManager.QueryInventorySucceeded(infos);
    }

    public static void purchaseProduct(string sku)
    {
        Debug.Log("GoogleIAB.purchaseProduct " + sku);
        if (purchaseSucceeds)
        {
            GoogleIABManager.PurchaseSucceeded(new GooglePurchase(sku));
        }
        else
        {
            GoogleIABManager.PurchaseFailed("Purchase not paid: no store on this machine", 6);
        }
    }

    public static void consumeProduct(string sku)
    {
        GoogleIABManager.ConsumePurchaseSucceeded(new GooglePurchase(sku));
    }
}

public class GoogleIABManager
{
    public static event Action billingSupportedEvent;
    public static event Action<string> billingNotSupportedEvent;
    public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
    public static event Action<string> queryInventoryFailedEvent;
    public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
    public static event Action<GooglePurchase> purchaseSucceededEvent;
    public static event Action<string, int> purchaseFailedEvent;
    public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
    public static event Action<string> consumePurchaseFailedEvent;

    internal static void BillingSupported()
    {
        if (billingSupportedEvent != null)
        {
            billingSupportedEvent();
        }
    }

    internal static void QueryInventorySucceeded(List<GoogleSkuInfo> skus)
    {
        if (queryInventorySucceededEvent != null)
        {
            queryInventorySucceededEvent(new List<GooglePurchase>(), skus);
        }
    }

    internal static void PurchaseSucceeded(GooglePurchase purchase)
    {
        if (purchaseSucceededEvent != null)
        {
            purchaseSucceededEvent(purchase);
        }
    }

    internal static void PurchaseFailed(string error, int response)
    {
        if (purchaseFailedEvent != null)
        {
            purchaseFailedEvent(error, response);
        }
    }

    internal static void ConsumePurchaseSucceeded(GooglePurchase purchase)
    {
        if (consumePurchaseSucceededEvent != null)
        {
            consumePurchaseSucceededEvent(purchase);
        }
    }
}
