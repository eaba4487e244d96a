/*
 * Draws one equipment as an icon and "name Lv.N", coloured by quality. The line acts as a radio
 * entry among its siblings: selecting it clears the other lines' backgrounds and hands the
 * equipment to the forge screen's list and panel.
 */
using Assets.GameLogic;
using Assets.GameLogic.GameModules.PackModule;
using UnityEngine;

/// <summary>
/// One equipment line of the forge screen; selecting it shows it on the forge panel.
/// </summary>
public class EquipItem : MonoBehaviour
{
    public UISprite Icon;
    public UILabel Name;
    public UISprite SelectedBG;

    public EquipObj Equip { get; private set; }

    public void Reset(EquipObj equip)
    {
        Equip = equip;
        SelectedBG.enabled = false;
        Icon.spriteName = PackObjManager.GetItemIcon(equip.Data.iconID);
        Name.text = equip.Data.name + " Lv." + equip.Level;
        Name.color = GameDefines.QualityTextColor(equip.Data.quality);
    }

    /// <summary>
    /// Select(false) only hides this line's background and leaves the forge screen unchanged.
    /// </summary>
    public void Select(bool selected)
    {
        SelectedBG.enabled = selected;
        if (selected)
        {
            foreach (EquipItem item in transform.parent.GetComponentsInChildren<EquipItem>())
            {
                if (item != this)
                {
                    item.SelectedBG.enabled = false;
                }
            }
            EquipForge.Instance.EquipList.Selected = Equip;
            EquipForge.Instance.ForgePanel.Reset(Equip);
        }
    }

    void OnClick()
    {
        Select(true);
    }
}
