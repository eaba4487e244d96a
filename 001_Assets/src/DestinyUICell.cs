/*
 * Builds a portrait cell for one party member. Init finds the player by role id in
 * BuddyTeam.S_Buddys, falls back to the master player, and sets the name, icon and quality
 * background colour. Clicking a cell stores its object name in the static _curClick, gives that
 * cell the highlighted frame and gives every sibling the plain one.
 */
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.BuddyModule;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.TownManager;
using Assets.GameLogic.Tools;
using CProto.Enum;
using UnityEngine;
using CProto;
using Assets.GameLogic.GameModules.DestinyModule;
using Assets.GameLogic.GameModules.ItemBagModule;
using Assets.Core;
using Assets.GameLogic;
using Assets.Core.DataManager;

/// <summary>
/// 主角UI信息
/// </summary>
public class DestinyUICell : MonoBehaviour
{

    public UISlicedSprite Icon;

    public UISlicedSprite bg;  //用于品质底色

    public UISlicedSprite biangkuang;   //用于边框特效

    public UILabel Name;

    private string clickHead;

    private BuddyTeam _buddyTeam = new BuddyTeam();

    public static string _curClick = string.Empty;

    /// <summary>
    /// 格子格式初始化
    /// </summary>
    /// <param name="id"></param>
    /// <param name="icon"></param>
    public void Init(int id, bool icon = false)
    {
        // With no matching buddy, the master player is used only when its role id equals id; the
        // name label gets BuddyManager.playerName in either case.
        Player buddy = GetBuddyByRoleID((uint)id);
        if (buddy == null)
        {
            buddy = Module<CharacterManager>.Instance.MasterPlayer();
            if (buddy.RoleDynamicInfo.m_dwRoleID != id)
            {
                buddy = null;
            }

            Name.text = BuddyManager.playerName;
            if (buddy)
            {
                Icon.spriteName = CharacterManager.GetCharacterIconPlayer(buddy.RoleBaseInfo.iconID);
            }
        }

        if (buddy)
        {
            // Players with roleType 1 keep the player-style icon and name. Others use their own
            // name and the buddy icon. The background colour index is roleType minus 1.
            if (buddy.RoleBaseInfo.roleType != 1)
            {
                Name.text = buddy.RoleBaseInfo.roleName;
                Icon.spriteName = CharacterManager.GetCharacterIcon(buddy.RoleBaseInfo.iconID);
            }

            bg.color = GameDefines.QualityBGColor(buddy.RoleBaseInfo.roleType - 1);
        }
        if (icon)
        {
            biangkuang.spriteName = "icon_frame2";
        }
    }

    /// <summary>
    /// 自己控制
    /// </summary>
    /// <param name="roleID"></param>
    /// <returns></returns>
    public Player GetBuddyByRoleID(uint roleID)
    {
        foreach (Player p in BuddyTeam.S_Buddys)
        {
            if (p.RoleDynamicInfo.m_dwRoleID == roleID)
            {
                return p;
            }
        }
        return null;
    }

    void Start()
    {
        // clickHead is the object name captured at Start, which clickhero compares with the
        // clicked name.
        clickHead = this.gameObject.name;
    }

    /// <summary>
    /// 点击
    /// </summary>
    /// <param name="obj"></param>
    public void Click(GameObject obj)
    {
        clickhero(obj.name);
    }
    private void clickhero(string cClick)
    {
        _curClick = cClick;

        //for循环遍历出其他的脚本，来关闭他们边框的特效
        foreach(Transform trans in gameObject.transform.parent.transform)
        {
            if  (trans.GetComponent< DestinyUICell>().clickHead== _curClick)
            {
                trans.GetComponent<DestinyUICell>().biangkuang.spriteName = "icon_frame2";
            }
            else
            {
                trans.GetComponent<DestinyUICell>().biangkuang.spriteName = "icon_frame1";
            }
        }

    }
}
