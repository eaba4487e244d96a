using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.PackModule;
using UnityEngine;

/// <summary>
/// The equipment lines of the role chosen on the forge screen, in slot order. A rebuilt list keeps
/// the shown equipment selected when it is still there, else selects the first line.
/// </summary>
public class EquipList : MonoBehaviour
{
    public EquipObj Selected { get; set; }

    public void ResetList(Player player)
    {
        ResetList(player.WearContainer);
    }

    public void ResetList(PackObjContainer container)
    {
        Clear();
        EquipItem first = null;
        EquipItem selected = null;
        for (int i = 0; i < container.Capacity; i++)
        {
            EquipObj equip = container.GetObject(i) as EquipObj;
            if (equip != null)
            {
                GameObject go = NGUITools.AddChild(gameObject, EquipForge.Instance.EquipItem);
                go.SetActive(true);
                go.transform.localPosition = new Vector3(0f, -80f * transform.childCount, 0f);
                EquipItem item = go.GetComponent<EquipItem>();
                item.Reset(equip);
                first = first ?? item;
                if (equip == Selected)
                {
                    selected = item;
                }
            }
        }
        if (selected ?? first)
        {
            (selected ?? first).Select(true);
        }
    }

    public void ResetListOnBagContainerChg(Player player)
    {
        ResetList(player);
    }

    public void Clear()
    {
        while (transform.childCount > 0)
        {
            DestroyImmediate(transform.GetChild(0).gameObject);
        }
    }
}
