// Stand-in for the 360 channel SDK's bridge: no SDK runs here; each call is logged and nothing
// is registered.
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
}
