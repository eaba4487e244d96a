/*
 * Shows one material of the current drawing as an owned-over-needed count, and is hidden when the
 * id is 0 or has no item data. A click sets up the equipment manager to guide the player to the
 * material's map and opens the world map; the assemble screen undoes this when it opens.
 */
using Assets.Core;
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.EquipModule;
using Assets.GameLogic.GameModules.ItemBagModule;
using Assets.GameLogic.GameModules.PackModule;
using Assets.GameLogic.GameModules.Worldmap;
using UnityEngine;

/// <summary>
/// A material cell of the assemble screen; check_Path is set while the player follows a material's path to the world map.
/// </summary>
public class EquipAssembleCell : MonoBehaviour
{
    public static bool check_Path;

    public UILabel NameLabel;
    public UILabel CountLabel;

    private ItemData _data;
    private int _mapID;

    public void Reset(int id, int count, int mapID)
    {
        _data = id != 0 ? Module<PackObjManager>.Instance.GetItemData((short)id) : null;
        _mapID = mapID;
        gameObject.SetActive(_data != null);
        if (_data != null)
        {
            ItemObj item = Module<ItemBag>.Instance.GetItemByID(id);
            NameLabel.text = _data.name;
            // With 3 in the bag and 5 needed, the label reads "3/5"; it reads 0 owned when the bag
            // has none.
            CountLabel.text = (item != null ? item.Count : 0) + "/" + count;
        }
    }

    void OnClick()
    {
        EquipManager equip = Module<EquipManager>.Instance;
        equip.BindWarpHandler();
        equip.CurrentMaterialMapID = (uint)_mapID;
        // What gets stored here is the material's icon sprite name.
        equip.CurrentMaterialName = PackObjManager.GetItemIcon(_data.iconID);
        equip.Naving = true;
        check_Path = true;
        Module<WorldmapModule>.Instance.Reason = WorldmapModule.HintReason.EquipAssemble;
        MainUI.Instance.ShowUIBlock("WorldMap", true);
    }
}
