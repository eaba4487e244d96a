/*
 * Drives the guild bag panel: opening it with guild info fills the member list, flagging whether
 * the master's role type is 2, and shows State1 first; SwitchState then flips between the two
 * panels.
 */
using UnityEngine;
using Assets.GameLogic.GameModules.ArmyGroupModule;
using Assets.GameLogic.GameModules.CharacterModule;
using CProto;

/// <summary>
/// The guild bag: State1 lists the members goods can go to, State2 hands goods to CurrentRole.
/// </summary>
public class ArmyGroupBagView : MonoBehaviour
{
    public static ArmyGroupBagView Instance;

    public GameObject State1;
    public GameObject State2;
    public AGNameList NameList;
    public UILabel NameLabel;

    public GangRole CurrentRole;

    void Awake()
    {
        Instance = this;
    }

    public void OnUIToggle(UIBlock ui)
    {
        ArmyGroupInfo info = ArmyGroupManager.Instance.GetMasterAGInfo();
        // Closing the panel, or opening it with no guild info, changes nothing.
        if (ui.Opened && info != null)
        {
            GangRole master = ArmyGroupManager.Instance.GetAGRoleData((int)CharacterManager.Instance.MasterPlayer().GetRoleDBID());
            NameList.InitialList(info.memberList, master != null && master.m_dwRoleType == 2);
            SwitchState(false);
        }
    }

    public void SwitchState(bool distribute)
    {
        // Whole subtrees are toggled, so exactly one of the two panels is active after each call.
        State1.SetActiveRecursively(!distribute);
        State2.SetActiveRecursively(distribute);
    }
}
