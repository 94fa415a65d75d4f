/*
 * In-game coin store popup that shows five coin packs with store prices and buys them through
 * Google Play. Its flow matches IAPDialog, but it closes PopUpType.IAPInGamePlay and uses
 * IAPLabels entries. A tap saves the pack's coins and flags a pending coin update. Success passes
 * the coins to DisconnectionProcess, logs analytics, hides the popup and consumes the product;
 * failure clears the pending state. Purchase events are subscribed in OnShow and removed in
 * OnHide.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class IAPInGamePlay : PopUpBase
{
    /// <summary>
    /// Entries 0 to 4 pair with BuySection_1 to BuySection_5 and packone to packfive, so five must
    /// be assigned in the inspector.
    /// </summary>
    public List<IAPLabels> DealsLbl;
    /// <summary>
    /// Coins for the pack being purchased, used by purchaseSucceededEvent. It is zeroed on show and
    /// on close.
    /// </summary>
    decimal amountToBeAdded;

    public override void OnShow(object data = null)
    {
        amountToBeAdded = 0;
       

        SetFromServer();
        SetLabelValues();
        // Subscribed only while shown; OnHide detaches the same four handlers.
        GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
    }
    public override void OnHide()
    {
        GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
    }

    public override void OnButtonClick(GameObject button)
    {
        base.OnButtonClick(button);
        switch (button.name)
        {
            case "BuySection_1":
                // Set before the purchase call so the amount is ready when the success event
                // arrives.
                amountToBeAdded = DealsLbl[0].newCoinAmount;
                OnPurchaseProduct_A();
                break;
            case "BuySection_2":
                amountToBeAdded = DealsLbl[1].newCoinAmount;
                OnPurchaseProduct_B();
                break;
            case "BuySection_3":
                amountToBeAdded = DealsLbl[2].newCoinAmount;
                OnPurchaseProduct_C();
                break;
            case "BuySection_4":
                amountToBeAdded = DealsLbl[3].newCoinAmount;
                OnPurchaseProduct_D();
                break;
            case "BuySection_5":
                amountToBeAdded = DealsLbl[4].newCoinAmount;
                OnPurchaseProduct_E();
                break;
            case "CloseButton":
                PopUpManager.HideOverlayedPopUp(PopUpType.IAPInGamePlay);
                amountToBeAdded = 0;
                break;
        }
    }

    void SetFromServer()
    {
        // All five product ids must exist in AdandIAPManager.skuInfo, because the result of Find
        // is used without a check.
        DealsLbl[0].priceAmount = AdandIAPManager.skuInfo.Find(delegate(GoogleSkuInfo item)
        {
            return item.productId == "com.coins.packone";

        }).price;
        DealsLbl[1].priceAmount = AdandIAPManager.skuInfo.Find(delegate(GoogleSkuInfo item)
        {
            return item.productId == "com.coins.packtwo";

        }).price;
        DealsLbl[2].priceAmount = AdandIAPManager.skuInfo.Find(delegate(GoogleSkuInfo item)
        {
            return item.productId == "com.coins.packthree";

        }).price;
        DealsLbl[3].priceAmount = AdandIAPManager.skuInfo.Find(delegate(GoogleSkuInfo item)
        {
            return item.productId == "com.coins.packfour";

        }).price;
        DealsLbl[4].priceAmount = AdandIAPManager.skuInfo.Find(delegate(GoogleSkuInfo item)
        {
            return item.productId == "com.coins.packfive";

        }).price;
        SetLabelValues();
    }
    private void OnPurchaseProduct_A()
    {
        // Shows "Processing" and marks a coin update as pending before the store flow starts. The
        // failure handler undoes the flag.
        DisconnectionProcess.Instance.setLodingLabelText = "Processing";
        DisconnectionProcess.Instance.IsCoinUpdateRequest = true;
        GoogleIAB.purchaseProduct("com.coins.packone");
    }

    private void OnPurchaseProduct_B()
    {
        DisconnectionProcess.Instance.setLodingLabelText = "Processing";
        DisconnectionProcess.Instance.IsCoinUpdateRequest = true;
        GoogleIAB.purchaseProduct("com.coins.packtwo");
    }

    private void OnPurchaseProduct_C()
    {
        DisconnectionProcess.Instance.setLodingLabelText = "Processing";
        DisconnectionProcess.Instance.IsCoinUpdateRequest = true;
        GoogleIAB.purchaseProduct("com.coins.packthree");
    }

    private void OnPurchaseProduct_D()
    {
        DisconnectionProcess.Instance.setLodingLabelText = "Processing";
        DisconnectionProcess.Instance.IsCoinUpdateRequest = true;
        GoogleIAB.purchaseProduct("com.coins.packfour");
    }
    private void OnPurchaseProduct_E()
    {
        DisconnectionProcess.Instance.setLodingLabelText = "Processing";
        DisconnectionProcess.Instance.IsCoinUpdateRequest = true;
        GoogleIAB.purchaseProduct("com.coins.packfive");
    }

    private void SetLabelValues()
    {
        for (int i = 0; i < DealsLbl.Count; i++)
        {
            // The price label takes the store's formatted string as is.
            DealsLbl[i].priceLbl.text = DealsLbl[i].priceAmount;
            DealsLbl[i].newCoinAmtLbl.text = DealsLbl[i].newCoinAmount.ToString();
        }
    }

    void purchaseSucceededEvent(GooglePurchase obj)
    {
        // Hands the pending coin count to DisconnectionProcess, then consumes the product so the
        // pack can be bought again.
        DisconnectionProcess.Instance.amountTobeadded = amountToBeAdded;
        AnalyticsManager.Instance.IapFlurryEvent(amountToBeAdded.ToString());

        PopUpManager.HideOverlayedPopUp(PopUpType.IAPInGamePlay);
        GoogleIAB.consumeProduct(obj.productId);
    }

    void purchaseFailedEvent(string error, int num)
    {
        // On failure the pending flag and amount go back to their idle values.
        DisconnectionProcess.Instance.IsCoinUpdateRequest = false;
        DisconnectionProcess.Instance.amountTobeadded = 0;
    }

    void consumePurchaseSucceededEvent(GooglePurchase purchase)
    {
    }

    void consumePurchaseFailedEvent(string error)
    {
    }

}


/// <summary>
/// Inspector data for one in-game pack: its labels, the store price string, and the coin and
/// discount amounts.
/// </summary>
[System.Serializable]
public class IAPLabels
{
    public UILabel priceLbl;
    public UILabel newCoinAmtLbl;
    public UILabel DiscountLbl;

    public string priceAmount;
    public long newCoinAmount;
    public long DiscountAmount;
}
