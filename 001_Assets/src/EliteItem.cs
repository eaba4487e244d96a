using UnityEngine;

/// <summary>
/// One elite stage slot of a chapter: its monster's name, its map and whether it is open.
/// </summary>
public class EliteItem : MonoBehaviour
{
    public UILabel label;
    public uint MapId;
    public bool bAvail;
}
