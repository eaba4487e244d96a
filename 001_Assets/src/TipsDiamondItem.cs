using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.PackModule;
using CProto;
using UnityEngine;

/// <summary>
/// One gem row of an equipment tip: the gem's icon and name.
/// </summary>
public class TipsDiamondItem : MonoBehaviour
{
    public UISprite Icon;
    public UILabel Desc;

    public void ResetDiamond(MosaicItemObj item)
    {
        ItemData data = PackObjManager.Instance.GetItemData((short)item.m_dwBaseID);
        Icon.spriteName = data != null ? PackObjManager.GetItemIcon(data.iconID) : string.Empty;
        Desc.text = data != null ? data.name : string.Empty;
    }
}
