// Stand-in for the Google Play in-app billing plug-in: no store runs here. Every purchase is
// recorded and answers unpaid; only a test's own call may set Paid.
using System.Collections.Generic;
using UnityEngine;

public class IAP
{
    private static IAP _instance;

    public static bool Paid;

    public static readonly List<string> Purchases = new List<string>();

    public static string LastResult { get; private set; }

    public static IAP Instance
    {
        get { return _instance ?? (_instance = new IAP()); }
    }

    public static void DRAVEVAN_GooglePlay_BuyProduct(string productId)
    {
        Purchases.Add(productId);
        LastResult = Paid ? "paid" : "unpaid";
        Debug.Log("IAP purchase " + productId + ": " + LastResult);
    }
}
