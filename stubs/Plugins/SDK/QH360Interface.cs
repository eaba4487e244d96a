// Stand-in for the 360 channel SDK's bridge: no SDK runs here; each call is logged and nothing
// is registered; a payment goes to ChannelBilling and answers unpaid.
using UnityEngine;

public static class QH360Interface
{
    public static void QH360RealNameRegister()
    {
        Debug.Log("QH360Interface.QH360RealNameRegister: no SDK in this player");
    }

    public static void QH360AntiAddictionQuery()
    {
        Debug.Log("QH360Interface.QH360AntiAddictionQuery: no SDK in this player");
    }

    public static void QH360Pay(string order, string price, string id, string name, string info, string url)
    {
        ChannelBilling.Pay("360", order, price);
    }
}
