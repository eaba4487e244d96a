/*
 * Drives the army group window. On open it hides both panels and both headers, requests the first
 * page of the group list and waits for the manager's refresh event. RefreshList reads the master
 * player's group id and then shows either the group list or, after a second info refresh, the
 * member panel with its role-dependent buttons. The static flags bool_Association and DragBottom
 * gate the paging requests sent by SendArmyListMessage. On close the list and info handlers are
 * removed, the cached list is cleared and a change event is fired for the master player.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets;
using Assets.Core;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.ArmyGroupModule;
using Assets.GameLogic.GameModules.ActivityModule;
using CProto;
 
public class ArmyGroupUIView : MonoBehaviour
{
    /// <summary>
    /// Activity key used by EnableCancle; any open entry under it disables the leave button.
    /// </summary>
    private const string _activityName = "gangbattle";
    /// <summary>
    /// Paging latch: SendArmyListMessage clears it when it sends, so only one extra page goes out
    /// until opening, closing or CreateAG sets it true again.
    /// </summary>
    public static bool DragBottom = true;
    static public ArmyGroupUIView Instance;
    public GameObject State1; // 没有加入军团
    public GameObject State2; // 已经加入军团

    public GameObject Top1;
    public GameObject Top2;

    public CheckController Controller;

    /// <summary>
    /// True when the group id read in RefreshList is 0; it picks list versus member panel and the
    /// header.
    /// </summary>
    private bool _isOne;
    public ArmyGroupInfo CurrentAGInfo;

    public ArmyGroupUIList AGList;
    public GameObject agList;

    public AGManagerList ManagerList;
    public UISlicedSprite CheckBg1;
    public UISlicedSprite CheckBg2;

    public UIDisableButton DisableApplyBtn;
    public UILabel ApplyLabel;

    public UIDisableButton DisableCancleBtn;

    public AGManagerItem CurrentMemItem;
    public AGManagerItem OldMemItem;

    public ArmyGroupItem CurrentAGItem;
    public ArmyGroupItem OldAGItem;
    /// <summary>
    /// True on open and in the list state, false on close and in the member state; paging requests
    /// go out only while it is true.
    /// </summary>
    public static bool bool_Association;

    // New Layout Object
    public GameObject CancelBtn;
    public GameObject ApplyInfoBtn;
    public GameObject InfoBtn;
    public GameObject DonateBtn;
    public GameObject CenterBtnBg;
    public GameObject addArmy;

    public Player Master;
    
	/// <summary>
	/// Group id as of the last RefreshList; 0 before the first refresh or when the player is in no
	/// group.
	/// </summary>
	public int AGID
    {
        get 
		{
			return _agID ;
		}
    }
	
    private int _agID ;
	
    void Awake()
    {
        ArmyGroupUIView.Instance = this;
        Master = CharacterManager.Instance.MasterPlayer();
    }

    public void OnUIToggle(UIBlock ui)
    {
        if (ui.Opened)
        {
            // While minimized, closing goes through MainUI's mini-close event; CloseUI removes
            // this subscription again.
            if (ActivityManager.Instance.isMinimized)
                MainUI.Instance.MiniCloseUIEvent += CloseUI;

            ArmyGroupManager.Instance.AGInfos_Count = 0;

            // Panels and headers stay hidden until RefreshList picks one.
            State1.SetActiveRecursively(false);
            State2.SetActiveRecursively(false);

            Top1.SetActiveRecursively(false);
            Top2.SetActiveRecursively(false);

            // Subscribe before sending page 0 so a refresh raised after the request reaches
            // RefreshList.
            ArmyGroupManager.Instance.RefreshAGListEvent += RefreshList;
            ArmyGroupManager.Instance.SendListRequest(0);

            bool_Association = true;
            DragBottom = true;

            ResetBtns();
        }
        else
        {
            bool_Association = false;
            DragBottom = true;
            ArmyGroupManager.Instance.OpenAGList = false;
            // These removals match the += on open and in RefreshList, so reopening does not stack
            // handlers.
            ArmyGroupManager.Instance.RefreshAGListEvent -= RefreshList;
            ArmyGroupManager.Instance.RefreshAGInfoEvent -= OpenAGMemberInfo;

            if (CharacterManager.Instance != null && Master != null)
            {
                CharacterManager.Instance.FireChangeEvent(Master);
            }
            ArmyGroupManager.Instance.new_AGInfos.Clear();
        }
    }

    public void CloseUI()
    {
        // Unsubscribe only when the event has handlers, mirroring the conditional += on open.
        if (!MainUI.Instance.IsMiniCloseUIEventNull())
            MainUI.Instance.MiniCloseUIEvent -= CloseUI;

        MainUI.Instance.ShowUIBlock("ArmyGroupUI", false);
    }

    void RefreshList()
    {
        Player player = CharacterManager.Instance.MasterPlayer();
        _agID = (int)player.GetAttribute(CONSTANT.LIFEATT_GANG_ID);

        _isOne = _agID == 0;
        
        // OpenAGList lets the manager force the list even for a player already in a group.
        if (_isOne || ArmyGroupManager.Instance.OpenAGList)
        {
            OpenAGList();
        }
        else
        {
            // This handler is removed before it is added on every refresh, so repeated refreshes
            // keep a single OpenAGMemberInfo subscription.
            ArmyGroupManager.Instance.RefreshAGInfoEvent -= OpenAGMemberInfo;
            ArmyGroupManager.Instance.RefreshAGInfoEvent += OpenAGMemberInfo;
            // The member panel is built later, in OpenAGMemberInfo, when the manager raises the
            // info event.
            ArmyGroupManager.Instance.RefreshInfo();
        }

        SwitchTop(_isOne);
    }

    public void SendArmyListMessage()
    {
        // Example: after open both flags are true, so the first call sends page 1 and clears
        // DragBottom; later calls do nothing until it is set again.
        if (bool_Association && DragBottom)
        {
            DragBottom = false;
            ArmyGroupManager.Instance.SendListRequest(1);
        }
    }

    /// <summary>
    /// True for role types 0, 1 and 2, false otherwise; it reads m_dwRoleType directly, so a role
    /// record must exist.
    /// </summary>
    bool CheckMasterType()
    {
        bool isRule = false;

        Player player = CharacterManager.Instance.MasterPlayer();
        GangRole gangRole = ArmyGroupManager.Instance.GetAGRoleData((int)player.GetRoleDBID());

        if (gangRole.m_dwRoleType == 2 ||
            gangRole.m_dwRoleType == 1 ||
            gangRole.m_dwRoleType == 0)
        {
            isRule = true;
        }

        return isRule;
    }

    void SwitchState(bool isOne)
    {
        if (isOne)
        {
            State1.SetActiveRecursively(true);
            State2.SetActiveRecursively(false);

            bool_Association = true;
        }
        else
        {
            State1.SetActiveRecursively(false);
            State2.SetActiveRecursively(true);

            InitialInfo();
            bool_Association = false;
        }
    } 

    void InitialInfo()
    {
        // If this is null, the apply and cancel buttons and the apply label keep their previous
        // state.
        CurrentAGInfo = ArmyGroupManager.Instance.GetMasterAGInfo();
        
        if (CurrentAGInfo != null)
        {

            GangRole gangRole = ArmyGroupManager.Instance.GetAGRoleData((int)Master.GetRoleDBID());
            // A missing role record or role type 0 disables the apply button; any other role type
            // enables it.
            if (gangRole != null && gangRole.m_dwRoleType != 0)
            {
                DisableApplyBtn.EnableButton(true, null);
            }
            else
            {
                DisableApplyBtn.EnableButton(false, null);
            }

            EnableCancle();

            // Example: three entries in JoinList give the localized text followed by (3).
            int count = CurrentAGInfo.JoinList.Count;
            ApplyLabel.text = Localization.GetString("armygroup_function_3") + "(" + count.ToString() + ")";
        }

        // With this flag set, the add button stops taking clicks and shows the other sprite; both
        // branches set its child to 150 by 67.
        if (ActivityManager.b_anctv_juntunazhan)
        {
            addArmy.GetComponent<UIImageButton>().collider.enabled = false;
            addArmy.transform.GetChild(0).localScale = new Vector3(150f,67f,0f);
            addArmy.transform.GetChild(0).GetComponent<UISprite>().spriteName = "btn_common3";
        }
        else
        {
            addArmy.GetComponent<UIImageButton>().collider.enabled = true;
            addArmy.transform.GetChild(0).localScale = new Vector3(150f, 67f, 0f);
            addArmy.transform.GetChild(0).GetComponent<UISprite>().spriteName = "btn_common1";
        }

    }


    void EnableCancle()
    {
        List<STActivityInfo> list = ActivityManager.Instance.GetActInfo(_activityName);

        // Any open entry disables the leave button at once; an empty list or all closed entries
        // enable it.
        foreach (STActivityInfo I in list)
        {
            if (I.bOpen)
            {
                DisableCancleBtn.EnableButton(false, null);
                return;
            }
        }

        DisableCancleBtn.EnableButton(true, null);
    }

    void SwitchTop(bool isOne)
    {
         
        if (isOne)
        {
            Top1.SetActiveRecursively(true);
            Top2.SetActiveRecursively(false);
        }
        else
        {
            Top1.SetActiveRecursively(false);
            Top2.SetActiveRecursively(true);
        }
    }

    void CreateAG()
    {
        SwitchTwoCheck(2);

        MainUI.Instance.ShowUIBlock("ArmyGroupInfo", true);
        DragBottom = true;
        // Position, clip range and spring target are set together so the list scrolls back to its
        // origin and the spring holds it there.
        agList.transform.localPosition = new Vector3(0, 0, -1);
        agList.GetComponent<UIPanel>().clipRange = new Vector4(-20, 70, 1000, 400);
        agList.GetComponent<SpringPanel>().target = new Vector3(0, 0, -1);
    }

    void OpenAGList()
    {
        SwitchState(true);

        if (_isOne)
        {
            SwitchTwoCheck(1);
        }
        else
        {
            Controller.SwitchCheck(1);
        }

        AGList.InitialList(ArmyGroupManager.Instance.new_AGInfos);
    }

    public void OpenAGMemberInfo()
    {
        // re_SendList == 1 sends this event to the list instead of the member panel; it is reset
        // to 0 afterwards, so the next info event shows members.
        if (ArmyGroupManager.re_SendList != 1)
        {
            SwitchState(false);
            Controller.SwitchCheck(2);

            AddMemberList();
        }

        if (ArmyGroupManager.re_SendList == 1)
        {
            OpenAGList();
        }

        ArmyGroupManager.re_SendList = 0;
    }


    void AddMemberList()
    {
        if (CurrentAGInfo != null)
        {
            ManagerList.InitialList(CurrentAGInfo.memberList);
        }
    }

    void OpenAGWelfare()
    {
        Controller.SwitchCheck(3);
        MainUI.Instance.ShowUIBlock("AGWelfareUI", true);
    }

    void OpenAGBag()
    {
        MainUI.Instance.ShowUIBlock("ArmyGroupBag", true);
    }

    void OpenAGRecord()
    {
        MainUI.Instance.ShowUIBlock("ArmyGroupActivity", true);
    }

    void CancelAG()
    {
        if (CurrentAGInfo != null)
        {
            GangRole gangRole = ArmyGroupManager.Instance.GetAGRoleData((int)Master.GetRoleDBID());
            if (gangRole != null)
            {
                // Any role type other than 2 may leave; role type 2 may leave only while the group
                // has fewer than two members. Example: role type 2 with 3 members gets the
                // warning.
                if (gangRole.m_dwRoleType != 2 ||
                 (gangRole.m_dwRoleType == 2 && CurrentAGInfo.memberList.Count < 2))
                {
                    UIMsgCenter.MsgBox(string.Format(Localization.GetString("armygroup_cancel"), CurrentAGInfo.AGName), UIMsgBox.ButtonType.YESNO, EnCancel, false, null, null, null);
                }
                else
                {
                    UIMsgCenter.Warning(Localization.GetString("armygroup_bidding_nocancel"));
                }
            }
        }
    }

    /// <summary>
    /// Only YES sends the leave request; any other answer does nothing.
    /// </summary>
    void EnCancel(UIMsgBox.Result result)
    {
        if (result.ResultID == UIMsgBox.ResultType.YES)
        {
            ArmyGroupManager.Instance.SendLeaveRequest(Master.GetRoleDBID());
        }
    }

    void OpenAGInfo()
    {
        MainUI.Instance.ShowUIBlock("ArmyGroupInfo", true);
    }

    void OpenApplyInfo()
    {
        GangRole gangRole = ArmyGroupManager.Instance.GetAGRoleData((int)Master.GetRoleDBID());
        // Only role types 1 and 2 may open the application list; others get a warning.
        if (gangRole.m_dwRoleType == 1 ||
            gangRole.m_dwRoleType == 2)
        {
            MainUI.Instance.ShowUIBlock("ApplyForIUI", true);
        }
        else
        {
            UIMsgCenter.Warning(Localization.GetString("relationship_LookInfo_armygroup"));
        }
    }

    void DonateAG()
    {
        MainUI.Instance.ShowUIBlock("ContributionUI", true);
    }


    public void SwitchTwoCheck(int state)
    {
        // Values other than 1 and 2 leave both sprites unchanged.
        switch (state)
        {
            case 1:
                CheckBg1.spriteName = "autobattle_timehl";
                CheckBg2.spriteName = "autobattle_timenormal";
                break;
            case 2:
                CheckBg1.spriteName = "autobattle_timenormal";
                CheckBg2.spriteName = "autobattle_timehl";
                break;
        }
    }

    public bool Opened()
    {
        UIBlock mBlockUI = GetComponent<UIBlock>();
        return mBlockUI.Opened;
    }

    public void HLMember()
    {
        // Clicking the same item twice turns its highlight off and straight back on, so it stays
        // lit.
        if (OldMemItem != null )
        {
            OldMemItem.HLBg.enabled = false;
        }

        if (CurrentMemItem != null)
        {
            CurrentMemItem.HLBg.enabled = true;
        }

        // The lit item is remembered so the next call can switch it off; a null current item
        // leaves nothing lit.
        OldMemItem = CurrentMemItem;
    }

    public void HLAG()
    {
        if (OldAGItem != null )
        {
            OldAGItem.HLBg.enabled = false;
        }

        if (CurrentAGItem != null)
        {
            CurrentAGItem.HLBg.enabled = true;
        }

        OldAGItem = CurrentAGItem;
    }

    void ResetBtns()
    {
        // Runs on every open: removes the donate button and spreads the other three over a
        // narrower background.
        Destroy(DonateBtn);
        CancelBtn.transform.localPosition = new Vector3(-260, 0, 0);
        ApplyInfoBtn.transform.localPosition = new Vector3(250, 0, 0);
        InfoBtn.transform.localPosition = new Vector3(-10, 0, 0);
        CenterBtnBg.transform.localScale = new Vector3(430, 45, 1);
    }
}
