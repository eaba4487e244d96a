using UnityEngine;
using CProto;

/// <summary>
/// Holds the imperial maps and their owners as last received, for the world map's imperial bars.
/// </summary>
public class TransitionAGImperialUIView : MonoBehaviour
{
    public static MapDataNew[] PVPImperialMapDataNew = new MapDataNew[0];
    public static int PVPImperialMapDataNewLen;
}
