using UnityEngine;
using Assets.GameLogic.GameModules.Worldmap;

/// <summary>
/// The elite dungeon's hole on the world map: open when the shown region has an elite stage the player may enter.
/// </summary>
public class EliteCopyTile : MonoBehaviour
{
    public bool bOldElite = true;

    public bool ResetLockState()
    {
        return WorldmapModule.Instance.EliteCopyInst.HasOpenStage(bOldElite);
    }
}
