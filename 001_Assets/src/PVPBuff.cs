using UnityEngine;
using Assets.GameLogic.Data;

/// <summary>
/// One active guild battle buff: its icon and level.
/// </summary>
public class PVPBuff : MonoBehaviour
{
    public UISprite Icon;
    public UILabel Level;

    public void ResetItem(FightBuffData data, int level)
    {
        Icon.spriteName = data.icon;
        Level.text = level.ToString();
    }
}
