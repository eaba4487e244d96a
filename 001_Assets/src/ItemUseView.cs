using System.Collections.Generic;
using Assets.GameLogic.GameModules.BuddyModule;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.ItemBagModule;
using Assets.GameLogic.GameModules.PackModule;
using UnityEngine;

/// <summary>
/// The screen choosing the role a targeted item is used on; defaultItemID is the item it opens with.
/// </summary>
public class ItemUseView : MonoBehaviour
{
    public static short defaultItemID;
    public static ItemUseView Instance;

    public ItemUseRoleList roleList;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void OnUIToggle(UIBlock ui)
    {
        if (ui.Opened)
        {
            roleList.RefreshView();
        }
    }

    void OnUse()
    {
        ItemObj item = ItemBag.Instance.GetItemByID(defaultItemID);
        if (item != null)
        {
            item.RealUse();
        }
    }

    void OnClose()
    {
        MainUI.Instance.ShowUIBlock(gameObject.name, false);
    }
}

/// <summary>
/// The roles an item can be used on, the master then the buddies; a selected role cell (its
/// OnCellSelected) selects its role.
/// </summary>
public class ItemUseRoleList : MonoBehaviour
{
    public CellTable CellTable;

    private Player _selected;
    private List<Player> _players = new List<Player>();

    public Player GetSelectPlayer()
    {
        return _selected;
    }

    public void RefreshView()
    {
        _players.Clear();
        _players.Add(CharacterManager.Instance.MasterPlayer());
        _players.AddRange(BuddyManager.Instance.BuddyTeam.GetBuddys());
        CellTable.SetCellCount(_players.Count);
        for (int i = 0; i < _players.Count; i++)
        {
            IconCell cell = CellTable.GetCell(i);
            cell.EventReceiver = gameObject;
            cell.Select(false);
            cell.IconSprite.spriteName = CharacterManager.GetCharacterIcon(_players[i].RoleBaseInfo.iconID);
            cell.NameLabel.text = _players[i].RoleBaseInfo.shortName;
        }
        CellTable.GetCell(0).Select(true);
    }

    void OnCellSelected(int index)
    {
        _selected = index < _players.Count ? _players[index] : null;
    }
}
