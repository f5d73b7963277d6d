// Stand-in for the platform store: it declines every purchase (unpaid) unless a test sets it paid,
// and validates only the receipts it issued.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Tests")]

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
}

public static class Store
{
    internal static bool paid;
    static HashSet<string> products = [], receipts = [];

    public static void Initialize(IEnumerable<string> productIds) => products = new(productIds);

    public static void Purchase(string productId, Action<string> onPurchased, Action<string> onFailed)
    {
        string refusal = !products.Contains(productId) ? "unknown product" : paid ? null : "payment declined";
        Console.WriteLine("Store: " + productId + " " + (refusal ?? "paid"));
        if (refusal != null)
            onFailed(refusal);
        else
        {
            string receipt = Guid.NewGuid().ToString("N");
            receipts.Add(receipt);
            onPurchased(receipt);
        }
    }

    public static string Validate(string receipt) => receipts.Contains(receipt) ? "0" : "21002";
}
