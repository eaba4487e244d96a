using System.Collections.Generic;
using Assets.GameLogic.GameModules.BuddyModule;
using Assets.GameLogic.GameModules.CharacterModule;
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
}

/// <summary>
/// The roles an item can be used on, the master then the buddies; a selected role cell (its
/// OnCellSelected) selects its role.
/// </summary>
public class ItemUseRoleList : MonoBehaviour
{
    private Player _selected;

    public Player GetSelectPlayer()
    {
        return _selected;
    }

    void OnCellSelected(int index)
    {
        List<Player> roles = new List<Player> { CharacterManager.Instance.MasterPlayer() };
        roles.AddRange(BuddyManager.Instance.BuddyTeam.GetBuddys());
        _selected = index < roles.Count ? roles[index] : null;
    }
}
