/*
 * IAPItem pairs a product ID with its type and value. The single Purchaser registers the IDs with
 * Store and buys by ID. On success it reports the ID, the receipt and a quantity of 1, joined by
 * "|||", to productPurchased, then passes the matching IAPItem to onSuccess. A refusal goes to
 * productPurchaseFailed.
 */
using System;
using UnityEngine.Purchasing;

public class IAPItem
{
    public string productID;
    public ProductType productType;
    public int value;
}

// Buys through the platform store and hands its answers to StoreKitManager, as its messages would.
public class Purchaser
{
    public static readonly Purchaser Instance = new Purchaser();
    public IAPItem[] iapItems;

    /// <summary>
    /// iapItems must be set first; if it is null, ConvertAll throws.
    /// </summary>
    public void InitializePurchasing() => Store.Initialize(Array.ConvertAll(iapItems, item => item.productID));

    public void BuyProduct(string productId, Action<IAPItem> onSuccess)
    {
        Store.Purchase(productId, receipt => {
            StoreKitManager.instance.productPurchased(productId + "|||" + receipt + "|||1");
            onSuccess(Array.Find(iapItems, item => item.productID == productId));
        }, StoreKitManager.instance.productPurchaseFailed);
    }

    public void BuySubscription()
    {
        // Takes the first Subscription item; if there is none, the next line throws.
        IAPItem subscription = Array.Find(iapItems, item => item.productType == ProductType.Subscription);
        BuyProduct(subscription.productID, item => StoreKitManager.instance.SendMessage("OnSuccess", item));
    }
}
