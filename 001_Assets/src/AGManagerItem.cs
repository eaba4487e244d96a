/*
 * Shows one army group member as a list row and runs the per-member actions menu. ResetItem fills
 * the labels from a GangRole record and greys the whole row with an NGUI colour tag when the
 * member's m_chState is 1. On click, the row looks up the viewer's own record into _masterData. It
 * then opens a tip menu: role type 2 gets six options, any other viewer gets only info and friend.
 * Each option confirms through a message box whose callback sends a request to ArmyGroupManager or
 * redraws the position label. The option handlers read both Info from ResetItem and _masterData
 * from OnClick, so they depend on both having run first.
 */
using Newtonsoft.Json;
using System.Text;
using System;
using CProto;
using ProtoBuf;
using Assets.Core;
using Assets.Core.Helper;
using Assets.GameLogic;
using Assets.GameLogic.Data;
using Assets.GameLogic.Debuger;
using Assets.GameLogic.GameModules.ArmyGroupModule;
using Assets.GameLogic.GameModules.RelationshipModule;
using Assets.GameLogic.GameModules.PackModule;
using Assets.GameLogic.GameModules.ItemModule;
using UnityEngine;
using Assets.GameLogic.TexturesMachine;
using Assets.Core.AssetUtility;
using Assets.Core.AssetUtility.AssetPath;

public class AGManagerItem : MonoBehaviour
{
    public UILabel NameLabel;
    public UILabel PositionLabel;
    public UILabel RankLabel;
    public UISprite RankSprite;
    public UILabel LevelLabel;
    public UILabel ContributeLabel;
    public UILabel ReputationLabel;
    public UILabel PowerLabel;
    public UILabel Occupybel;
    public UISlicedSprite HLBg;

    /// <summary>
    /// Member shown by this row; it stays null until ResetItem runs, and OnClick checks for that
    /// before building a menu.
    /// </summary>
    public GangRole Info;

    /// <summary>
    /// Viewer's own member record, fetched again on every click; OnFunction1, 2, 3 and 5 read its
    /// role type.
    /// </summary>
    private GangRole _masterData;

    void Awake()
    {
        HLBg.enabled = false;
    }

    public void ResetItem(GangRole data)
    {
        // The highlight is hidden again on each reset, so a reused row does not carry over an
        // earlier highlight.
        HLBg.enabled = false;
        Info = data;
        // NGUI colour prefix for every label, for example level 30 on a state-1 member shows as
        // "[7F7F7F]30".
        string state = "[FFFFFF]";
        if (Info.m_chState == 1)
            state = "[7F7F7F]";
        SwitchPosition((int)(data.m_dwRoleType), Info.m_chState);
        LevelLabel.text = state + data.m_dwRoleLvl.ToString();
        NameLabel.text = state + ConvertToString(data.m_szRoleName);
        // The rank is shown by a sprite whose name is built from the rank number (rank 3 gives
        // "armyrank_3"), and the rank label is hidden.
        RankSprite.spriteName = "armyrank_" + data.m_dwRank;
        RankLabel.enabled = false;
        ContributeLabel.text = state + data.m_dwContribution.ToString();
        ReputationLabel.text = state + data.m_dwReputation.ToString();
        PowerLabel.text = state + data.m_dwCombat.ToString();

        // Linear scan by role ID; if several entries match the last one wins, and if none match
        // the label keeps the text it already had.
        for (int i = 0; i < ArmyGroupManager.list_gangRoleTime.Count; i++)
        {
            if (data.m_dwRoleId == ArmyGroupManager.list_gangRoleTime[i].m_dwRoleId)
            {
                // Decoded with the platform default encoding, whereas names go through UTF-8.
                Occupybel.text = Encoding.Default.GetString(ArmyGroupManager.list_gangRoleTime[i].m_szLastLoginTime);
            }
        }


    }
    /// <summary>
    /// A null array yields null rather than an empty string.
    /// </summary>
    public string ConvertToString(byte[] bytes)
    {
        string result = null;
        if (bytes != null)
        {
            result = Encoding.UTF8.GetString(bytes);
        }
        return result;
    }

    /// <summary>
    /// Role type 0, 1 and 2 map to position_3, position_2 and position_1; other values leave the
    /// label as it was. The colour comes from Info, so Info must already be set.
    /// </summary>
    public void SwitchPosition(int position, Byte state)
    {
        string hl = "[FFFFFF]";
        if (Info.m_chState == 1)
            hl = "[7F7F7F]";
        switch (position)
        {
            case 0:
                PositionLabel.text = hl + Localization.GetString("armygroup_position_3");
                break;
            case 1:
                PositionLabel.text = hl + Localization.GetString("armygroup_position_2");
                break;
            case 2:
                PositionLabel.text = hl + Localization.GetString("armygroup_position_1");
                break;
        }
    }

    private void OnClick()
    {
        // Runs before the early return, so _masterData is current for whichever option the viewer
        // picks next.
        _masterData = ArmyGroupManager.Instance.GetAGRoleData((int)ArmyGroupUIView.Instance.Master.GetRoleDBID());
        uint id = ArmyGroupUIView.Instance.Master.GetRoleDBID();
        // No menu for an unset row or for the viewer's own row.
        if (Info == null || Info.m_dwRoleId == id)
            return;

        // Each label is paired with the name of a method on this object; these strings must match
        // the OnFunction method names below.
        string leader_str = Localization.GetString("armygroup_position_leader");
        string leader_func = "OnFunction1";
        string jingying_str = Localization.GetString("armygroup_position_elite");
        string jingying_func = "OnFunction2";
        string normal_str = Localization.GetString("armygroup_position_normal");
        string normal_func = "OnFunction3";
        string info_str = Localization.GetString("armygroup_position_4");
        string info_func = "OnFunction4";
        string evict_str = Localization.GetString("armygroup_position_5");
        string evict_func = "OnFunction5";
        string friend_str = Localization.GetString("armygroup_position_6");
        string friend_func = "OnFunction6";

        // Only a viewer with role type 2 gets transfer, promote, demote and evict.
        if (_masterData.m_dwRoleType == 2)
        {
            UIRelationshipTip.Instance.Show(gameObject, leader_str, leader_func, jingying_str, jingying_func, normal_str, normal_func, info_str, info_func, evict_str, evict_func, friend_str, friend_func, null, null);
        }
        else
        {
            UIRelationshipTip.Instance.Show(gameObject, info_str, info_func, friend_str, friend_func, null, null, null, null, null, null, null, null, null, null);
        }

        // Records this row as current in ArmyGroupUIView and has that view redraw member
        // highlights.
        HLItem();
    }
    /// <summary>
    /// Transfer: a non-empty target name and a type-2 viewer are needed for the confirmation;
    /// otherwise a cancellation warning is shown.
    /// </summary>
    private void OnFunction1()
    {
        string name = ArmyGroupManager.Instance.ConvertToString(Info.m_szRoleName);
        if (!string.IsNullOrEmpty(name) && _masterData.m_dwRoleType == 2)
        {
            UIMsgCenter.MsgBox(string.Format(Localization.GetString("armygroup_transfer_tips1"), name), UIMsgBox.ButtonType.YESNO, EnsureTransfer);
        }
        else
        {
            UIMsgCenter.Warning(Localization.GetString("armygroup_transfer_cancel"));
        }
    }

    /// <summary>
    /// Sets the target to type 1. A target already of type 1 only gets a warning, and an empty name
    /// or non-type-2 viewer gives no feedback.
    /// </summary>
    private void OnFunction2()
    {
        string name = ArmyGroupManager.Instance.ConvertToString(Info.m_szRoleName);
        if (!string.IsNullOrEmpty(name) && _masterData.m_dwRoleType == 2)
        {
            if (Info.m_dwRoleType == 1)
            {
                UIMsgCenter.Warning(Localization.GetString("armygroup_jingying_have"));
            }
            else
            {
                UIMsgCenter.MsgBox(string.Format(Localization.GetString("armygroup_transfer_tips2"), name), UIMsgBox.ButtonType.YESNO, EnsurePromote);
            }
        }
    }

    /// <summary>
    /// Sets the target to type 0; it shares EnsurePromote, which picks the direction from the
    /// target's current type.
    /// </summary>
    private void OnFunction3()
    {
        string name = ArmyGroupManager.Instance.ConvertToString(Info.m_szRoleName);
        if (!string.IsNullOrEmpty(name) && _masterData.m_dwRoleType == 2)
        {
            if (Info.m_dwRoleType == 0)
            {
                UIMsgCenter.Warning(Localization.GetString("armygroup_normal_have"));
            }
            else
            {
                UIMsgCenter.MsgBox(string.Format(Localization.GetString("armygroup_transfer_tips3"), name), UIMsgBox.ButtonType.YESNO, EnsurePromote);
            }
        }
    }

    private void OnFunction4()
    {
        string roleName = ArmyGroupManager.Instance.ConvertToString(Info.m_szRoleName);
        // The master's object carries its role's name, so this blocks looking up oneself.
        if (ArmyGroupUIView.Instance.Master.name == roleName)
            return;
        // Asks for the target's info by name, passing the army group view's object name with the
        // request.
        RelationshipManager.Instance.RequestPlayerInfos(roleName, ArmyGroupUIView.Instance.gameObject.name);
    }

    private void OnFunction5()
    {
        string name = ArmyGroupManager.Instance.ConvertToString(Info.m_szRoleName);
        // Eviction needs a type-2 viewer; the name is only used for the prompt text.
        if (_masterData.m_dwRoleType == 2)
        {
            UIMsgCenter.MsgBox(string.Format(Localization.GetString("armygroup_transfer_tips4"), name), UIMsgBox.ButtonType.YESNO, EnsureLeave);
        }
        else
        {
            UIMsgCenter.Warning(Localization.GetString("armygroup_transfer_cancel"));
        }
    }

    private void OnFunction6()
    {
        string name = ArmyGroupManager.Instance.ConvertToString(Info.m_szRoleName);
        // Offered to every viewer; the empty-name check happens after confirmation in
        // EnsureFriend.
        UIMsgCenter.MsgBox(string.Format(Localization.GetString("armygroup_transfer_tips6"), name), UIMsgBox.ButtonType.YESNO, EnsureFriend);
    }

    private void EnsureTransfer(UIMsgBox.Result result)
    {
        if (result.ResultID == UIMsgBox.ResultType.YES)
        {
            ArmyGroupManager.Instance.SendTransferRequest(Info.m_dwRoleId);
        }
        else
        {
            // On any answer other than YES the position label is redrawn from Info.
            SwitchPosition((int)Info.m_dwRoleType, Info.m_chState);
        }
    }

    private void EnsurePromote(UIMsgBox.Result result)
    {
        if (result.ResultID == UIMsgBox.ResultType.YES)
        {
            // Swaps between types 0 and 1 (0 sends 1, 1 sends 0), so it serves both promote and
            // demote; a type-2 target sends nothing.
            if (Info.m_dwRoleType == 0)
            {
                ArmyGroupManager.Instance.SendPromoteRequest(Info.m_dwRoleId, (uint)1);
            }
            else if (Info.m_dwRoleType == 1)
            {
                ArmyGroupManager.Instance.SendPromoteRequest(Info.m_dwRoleId, (uint)0);
            }
        }
        else
        {
            SwitchPosition((int)Info.m_dwRoleType, Info.m_chState);
        }
    }

    private void EnsureLeave(UIMsgBox.Result result)
    {
        if (result.ResultID == UIMsgBox.ResultType.YES)
        {
            ArmyGroupManager.Instance.SendLeaveRequest(Info.m_dwRoleId);
        }
        else
        {
            SwitchPosition((int)Info.m_dwRoleType, Info.m_chState);
        }
    }

    private void EnsureFriend(UIMsgBox.Result result)
    {
        if (result.ResultID == UIMsgBox.ResultType.YES)
        {
            // The name is read again at confirmation time; a null or empty name gives a warning
            // instead of a friend request.
            string name = ArmyGroupManager.Instance.ConvertToString(Info.m_szRoleName);
            if (!string.IsNullOrEmpty(name))
            {
                RelationshipManager.Instance.AddFriend(name);
            }
            else
            {
                UIMsgCenter.Warning(Localization.GetString("armygroup_friend_false"));
            }
        }
        else
        {
            SwitchPosition((int)Info.m_dwRoleType, Info.m_chState);
        }
    }

    private void HLItem()
    {
        // Guards against the view singleton not being set yet.
        if (ArmyGroupUIView.Instance != null)
        {
            ArmyGroupUIView.Instance.CurrentMemItem = this;
            ArmyGroupUIView.Instance.HLMember();
        }
    }
}
