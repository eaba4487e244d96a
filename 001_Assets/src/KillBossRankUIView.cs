using UnityEngine;

/// <summary>
/// The boss kill ranking screen; SettleInfo is the settlement it shows, set before it opens.
/// </summary>
public class KillBossRankUIView : MonoBehaviour
{
    public static CProto.WorldBossDungeonRefresh SettleInfo;
}
