/*
 * Drives the multiplayer dungeon selection panel. Initialization subscribes OpenMultiplayerPanel
 * to the activity manager's room-info event. That callback decodes the usage counts, builds one
 * clone entry per dungeon ID sent and fills its labels from MultiplayerDate lookups. Picking an
 * entry runs SendRoomList, or EnsureCharge after a full-bag prompt, which checks level, requests
 * the room list, switches to the item view and unsubscribes. State is shared through
 * MultiplayerDate's static fields, and CloseUI destroys the clones, resets those flags and hides
 * the scene block.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Assets.Core;
using CProto;
using Assets.Core.Helper;
using Assets.Core.Concurrent;
using Assets.GameLogic.GameModules.PackModule;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.Data;
using Assets.Core.DataManager;
using Assets.Core.Network;
using Assets.GameLogic.GameModules.ActivityModule;
using Assets.GameLogic.GameModules.GameOnlineModule;
using Assets.GameLogic.GameModules.ItemBagModule;
using Assets.GameLogic.GameModules.CopyMapModule;
using Assets.GameLogic.GameModules.CopyMapModule.CopyMapModule;
using Assets.GameLogic.GameModules.GameObjModule;
using Assets.GameLogic.GameModules;


public class MultiplayerUI : MonoBehaviour
{

    public GameObject CloneRoot;
    public UIGrid uiGrid;
    /// <summary>
    /// Entries made by CreateClone, indexed by their position in the server's info array; emptied
    /// before each rebuild.
    /// </summary>
    List<GameObject> CloneGo=new List<GameObject>();  
    string bossName = string.Empty;
    public GameObject choiseRoot;
    public GameObject itemRoot;

    MultiplayerDate mData;
    public UILabel warNumber; 
    public PackObject item;

    bool _notifyResetQuestMoney = true;
    static bool b_check = true;
    public bool notifyResetQuestMoney
    {
        get
        {
            return _notifyResetQuestMoney;
        }
        set
        {
            _notifyResetQuestMoney = value;
        }
    }
 
    /// <summary>
    /// Clears the shared map list so IDs from an earlier panel don't carry over, and starts on the
    /// choice view.
    /// </summary>
    void Awake()
    {
        MultiplayerDate.mapName.Clear();
        exchange(choiseRoot, itemRoot, true, false);
    }
    void Start()
    {
        // When minimized, the panel reopens straight into the item view and tells itemRoot to
        // RevertData instead of waiting for a new dungeon list.
        if(Module<ActivityManager>.Instance.isMinimized)
        {
            exchange(choiseRoot, itemRoot, false, true);
            ClearEvent();
            itemRoot.SendMessage("RevertData");
            CloneGo.Clear();
      
            CloneRoot.transform.Find("/3DMirror/UIGrid/MonsterClone");
            uiGrid.transform.Find("/3DMirror/UIGrid");
            warNumber.transform.Find("/choiseLevel_bg/Number");
            uiGrid.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        }
        else
        { Initialization(); }

    }
    /// <summary>
    /// Each call adds one more OpenMultiplayerPanel handler, so ClearEvent must remove it before
    /// another subscription.
    /// </summary>
    void Initialization()
    {
        CloneGo.Clear();
        CloneRoot.transform.Find("/3DMirror/UIGrid/MonsterClone");
        uiGrid.transform.Find("/3DMirror/UIGrid");
        warNumber.transform.Find("/choiseLevel_bg/Number");

        //注册接收房间信息事件
        Module<ActivityManager>.Instance.Event_RoomInfo += new ActivityManager.MultiplayerRoomInfo(OpenMultiplayerPanel);
      
        //数据初始化
        uiGrid.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        exchange(choiseRoot, itemRoot, true, false);
        // Used count stays 0 until the server's packed count arrives.
        MultiplayerDate.useNumber = 0;
    }
    public void exchange(GameObject a, GameObject b, bool b_a, bool b_b)
    {
        a.SetActive(b_a);
        b.SetActive(b_b);
    }
    // 是否弹出确认框
    private void EnsureChargeMoney(UIMsgBox.Result result)
    {
        if (result.ResultID == UIMsgBox.ResultType.YES)
        {
           
            CloseUI();
            MainUI.Instance.ToggleUIBlock("Recharge");
            return;
        }
    }
    /// <summary>
    /// Fee grows quadratically and is capped at 500: n=1 gives (5+5)*1+10=20, n=3 gives
    /// (15+5)*3+10=70, n=10 gives 560, so 500.
    /// </summary>
    private int patMoney(int n)
    {
        int money = (n * 5+5)*n+10;
        return Math.Min(500,money);
    }
    /// <summary>
    /// Accepts an attribute value of 30 or more, read into userlevel; below that it shows the level
    /// notice and returns false.
    /// </summary>
    private bool checkLevel()
    {
        int userlevel = (int)Module<CharacterManager>.Instance.MasterPlayer().GetAttribute(CONSTANT.Version);
        int uselevel = 30;
        if (userlevel < uselevel)
        {
            UIMsgCenter.Notify(string.Format(Localization.GetString("mainui_Multiplayer_useLevel")), false);
            return false;
        }
        else
        {
            return true;
        }
    }
    /// <summary>
    /// Closes the panel whichever button was pressed.
    /// </summary>
    private void EnsureCharges(UIMsgBox.Result result)
    {
        CloseUI();
    }

    // 发送房间请求
    public void SendRoomList(GameObject go)
    {
        // The clicked entry's name is parsed as the room type; CreateClone names entries by index,
        // so the third entry sends 2.
        bossName = go.name;
         
       // A full bag doesn't block outright: the player is asked, and EnsureCharge carries on after
       // YES.
       if(CheckEmptyCell())
       {
   
      // Requires the value to be above 30, so 31 or more.
      if ((int)Module<CharacterManager>.Instance.MasterPlayer().GetAttribute(CONSTANT.Version) > 30)
        {
            exchange(choiseRoot, itemRoot, false, true);
            MultiplayerDate.UIopen = true;
            Module<ActivityManager>.Instance.SendMulityplayerGetRoomListCS(MultiplayerDate.ActiveID,Convert.ToUInt32(bossName));
            MultiplayerDate.typeRoomID = Convert.ToUInt32(bossName);
            // Unsubscribes after the request so later room-info events no longer rebuild the grid.
            ClearEvent();
        }
         else
        {
            UIMsgCenter.Notify(string.Format(Localization.GetString("mainui_Multiplayer_useLevel")), false);
        }
       }
       else
       { UIMsgCenter.MsgBox(string.Format(Localization.GetString("mainui_Multiplayer_NoBag")), UIMsgBox.ButtonType.YESNO, EnsureCharge); }
    }
    /// <summary>
    /// Same level check and request as SendRoomList, using the bossName saved before the dialog
    /// opened; NO does nothing.
    /// </summary>
    private void EnsureCharge(UIMsgBox.Result result)
    {
        if (result.ResultID == UIMsgBox.ResultType.YES)
        {
           if ((int)Module<CharacterManager>.Instance.MasterPlayer().GetAttribute(CONSTANT.Version)>30)
            {
                 exchange(choiseRoot, itemRoot, false, true);
                MultiplayerDate.UIopen = true;
                Module<ActivityManager>.Instance.SendMulityplayerGetRoomListCS(MultiplayerDate.ActiveID, Convert.ToUInt32(bossName));
                MultiplayerDate.typeRoomID = Convert.ToUInt32(bossName);
                ClearEvent();
            }
            else
            {
                UIMsgCenter.Notify(string.Format(Localization.GetString("mainui_Multiplayer_useLevel")), false);
            }
        }
    }
    // 打开副本选择
    public void OpenMultiplayerPanel(int[] info, uint Number)
    {
        if (Number == 0)//返迷宫使用次数为0 
        {
            Debug.Log("获取副本次数时发生 次数为 空！");
            return;
        }
        // Number is packed: the used count sits in the low 4 bits, CheckPayMoney keeps bits 4-7
        // unshifted, and the maximum is the high 16 bits.
        string hex = Convert.ToString(Number, 16);      
        // Example: 0x00030012 gives useNumber 2 (0x12&0xF), CheckPayMoney 16 (0x12&0xF0) and
        // MaxNumber 3.
        MultiplayerDate.useNumber = Convert.ToInt32(Number&65535&15);    //二进制意义已知
        MultiplayerDate.MaxNumber = Convert.ToInt32(Number>>16);       //二进制意义已知
        MultiplayerDate.CheckPayMoney = Convert.ToInt32(Number & 65535 & 240);
        string use = MultiplayerDate.useNumber.ToString();
        string max = MultiplayerDate.MaxNumber.ToString();
        // When used exceeds max, max/max is shown instead, e.g. 5 used of 3 shows 3/3.
        if (MultiplayerDate.useNumber <= MultiplayerDate.MaxNumber) 
            warNumber.text = Localization.GetString("mainui_Multiplayer_freeNumber") + "：[5c9920]" + use + "/" + max + "          " + Localization.GetString("mainui_Multiplayer_freeInfo");
        else if (MultiplayerDate.useNumber > MultiplayerDate.MaxNumber) 
            warNumber.text = Localization.GetString("mainui_Multiplayer_freeNumber") + "：[5c9920]" + max + "/" + max + "          " + Localization.GetString("mainui_Multiplayer_freeInfo");
        MultiplayerDate.mapName.Clear();
        // A new MultiplayerDate reloads all five tables on each room-info event before the lookups
        // below.
        mData = new MultiplayerDate();
        mData.read();
        // Old entries are destroyed first so the grid holds only this event's dungeons.
        for (int j = 0; j < CloneGo.Count; j++)
        {
            UnityEngine.Object.Destroy(CloneGo[j]);
        }
        CloneGo.Clear();
        // Entry i gets its resource path, a name plus level label, and info[i] appended to
        // mapName, so mapName[i] matches clone i.
        for (int i = 0; i < info.Length; i++)
        {
            CreateClone(i);
            CloneGo[i].GetComponent<Multiplayer_ChoiseLevel>().pre = mData.DataProcessing(info[i]);
            CloneGo[i].GetComponentInChildren<UILabel>().text = mData.DataProcessing_mName(info[i]).ToString()+"  "+Localization.GetString("mainui_Multiplayer_Level") + mData.DataProcessing_level(info[i]).ToString();
            MultiplayerDate.mapName.Add(info[i]);
        } 
        // Hides the template so only its copies appear in the grid.
        CloneRoot.gameObject.SetActive(false);
        RefreshClone();  
    }
    /// <summary>
    /// Copies the CloneRoot template under the grid at unit scale, names it by index so
    /// SendRoomList can parse it back, and appends it so CloneGo[i] exists for the caller.
    /// </summary>
    private void CreateClone(int i)
    {
        GameObject go = (GameObject)GameObject.Instantiate(CloneRoot);
        go.transform.parent = uiGrid.gameObject.transform;
        go.transform.localScale = new Vector3(1f, 1f, 1f);
        go.SetActive(true);
        go.name = i.ToString();
        CloneGo.Add(go);
    }
    /// <summary>
    /// Resets the grid scale, sets every child's z to -30 and flags the UIGrid to reposition its
    /// children.
    /// </summary>
    private void RefreshClone()
    {
        uiGrid.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        foreach (Transform t in uiGrid.gameObject.transform)
        {
            t.localPosition = new Vector3(0f, 0f, -30);
        }
        uiGrid.repositionNow = true;
    }
    
    
    
    /// <summary>
    /// Called from Start, SendRoomList, EnsureCharge and CloseUI, so it can run more than once per
    /// opening.
    /// </summary>
    private void ClearEvent()
    {
        Module<ActivityManager>.Instance.Event_RoomInfo -= new ActivityManager.MultiplayerRoomInfo(OpenMultiplayerPanel);
    }
    /// <summary>
    /// Resets UIopen and isMinimized, destroys the entries and unsubscribes; FightUI is shown again
    /// only when the current state is BattleState.
    /// </summary>
    private void CloseUI()
    {
        //清理信息
        MultiplayerDate.UIopen = false;
        Module<ActivityManager>.Instance.isMinimized = false;
        for (int i = 0; i < CloneGo.Count; i++)
        {
            UnityEngine.Object.Destroy(CloneGo[i]);
        }
        if (gameObject.activeSelf)
        { CloneGo.Clear(); }
        ClearEvent();
        b_check = true;
        MainUI.Instance.ShowUIBlock("MultiplayerUIScene", false);
        if (StateManager.Instance.CurrentStateName == "BattleState")
        {
            MainUI.Instance.ShowUIBlock("FightUI", true);
            FightView.Instance.RefreshBattleInfo();
        }
        MainUI.Instance.revert.SetActive(false);
    }

    /// <summary>
    /// Asks pack container (1, 0) for a free slot; a position below zero means none, so it warns
    /// and returns false.
    /// </summary>
    bool CheckEmptyCell()
    {
        PackObjContainer src = null;
        src = Module<PackObjManager>.Instance.GetContainer(1, 0, true);
        int emptyPos = src.GetEmptyPos();
        if (emptyPos < 0)
        {
            UIMsgCenter.Warning(Localization.GetString("bag_full")); 
            return false;
        }

        return true;
    }
}
