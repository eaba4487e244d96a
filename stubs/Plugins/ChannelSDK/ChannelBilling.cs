// Stand-in for the channel SDKs' payment bridges (OPPO, Google Play through the Taiwan bridge):
// no payment runs here. Every purchase is logged and answers unpaid; only a test's own call may
// set Paid.
using UnityEngine;

public static class ChannelBilling
{
    public static bool Paid;

    public static bool Pay(string channel, string order, string price)
    {
        Debug.Log(channel + " payment of order " + order + " (" + price + "): " + (Paid ? "paid" : "unpaid"));
        return Paid;
    }
}

public static class OPPOSDKInterface
{
    public static void OPPOPay(string price, string payUrl, string chargeCallbackUrl, string cpInfo, string saledescribe, string name, string type, string count)
    {
        ChannelBilling.Pay("OPPO", cpInfo, price);
    }
}

public static class TaiwanInterface
{
    public static int amount;
    public static string orderID;
    public static string productID;

    public static void GooglePlayVerifyResult(bool ok)
    {
        Debug.Log("Google Play order " + orderID + " verified: " + ok);
    }

    public static void GooglePlayConfirm(bool ok)
    {
        Debug.Log("Google Play order " + orderID + " confirmed: " + ok);
    }
}
