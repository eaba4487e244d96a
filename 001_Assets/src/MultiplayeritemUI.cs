/*
 * Drives a multiplayer room panel. Server events from the ActivityManager module deliver room
 * lists, updates, creates, joins, leaves, deletions, timeouts and game starts into RoomData, and
 * each room is shown as a clone of Template under tGrid, named with the room ID. RoomData,
 * templateNumber and templateRoom are kept in step by that ID, and ClearMess empties all three.
 * Player actions go through the SendMessage methods, which check the daily cap, whether the player
 * is already in a room and a crystal cost before calling the Send methods. Awake subscribes the
 * events through a static flag. CloseUI and MinimizeUI unsubscribe, clear state and re-arm that
 * flag, and MinimizeUI saves its flags into the manager for RevertData to restore.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;
using CProto;
using Assets.GameLogic.GameModules.ActivityModule;
using Assets.GameLogic.GameModules.PackModule;
using Assets.Core;
using Assets.GameLogic.GameModules.CharacterModule;



    public class MultiplayeritemUI:MonoBehaviour
    {
        /************************************************************************/
        /* 定义实例化模板、Grid组件和数据类实例，以及相关操作判断字段的实例化
         * 包括定义Item道具的CellTable                                           */
        /************************************************************************/
        //List实例化表
        public Dictionary<uint, SimpleRoleBase[]> RoomData = new Dictionary<uint, SimpleRoleBase[]>();
        //模版实例化表
        public List<GameObject> templateNumber = new List<GameObject>();
        //模版词典
        public Dictionary<int, List<Transform>> templateRoom = new Dictionary<int, List<Transform>>();
        //Grid组件实例化
        public Transform tGrid;
        //道具表格
        public CellTable itemTable;
        //数据类
        private MultiplayerDate mData;
        public Transform Template;
        /// <summary>
        /// Cleared when the OK box from ShowCostCrystal is confirmed with its check box ticked.
        /// Here it is only carried through MinimizeUI and RevertData.
        /// </summary>
        private bool _notifyCostCrystal = true;
        /// <summary>
        /// Holds the first character of CheckPayMoney as text. A "1" lets the paid paths send
        /// without the money check or the prompt.
        /// </summary>
        private string checkpaymoney = string.Empty;
        /// <summary>
        /// While true, a paid action asks for confirmation first. Ticking the prompt's check box
        /// clears it until the next Init.
        /// </summary>
        private bool _KeepPromptUseMoney = true;
        // 是否可添加房间
        private bool bcheck_AddRoom = true;
        /// <summary>
        /// unTeam and unRoom hold the slot name and room name picked in SendMessageAddRoom for a
        /// disband. SendUninstallTeam sends only when both are non-zero, and UninstallTeam zeroes
        /// them after either answer.
        /// </summary>
        public uint unTeam;
        public uint unRoom;
        //默认不提示才气 时候队长
        private bool bool_captain;
        /// <summary>
        /// Set once a crystal prompt is confirmed. While true, the paid paths skip checkMoney and
        /// the prompt. Init resets it.
        /// </summary>
        private bool bool_checkusemoney;
        // The room that a confirmed crystal prompt joins.
        private uint _addRoomNumber;
        // 使用小按钮
        public GameObject MiniBtn;

    
    //-----------------------------------------------------------

        /// <summary>
        /// 初始化界面，在动态加载面板的时候需要将
           /// 本方法设为static实现全程初始化一次
        /// </summary>
        /// 
    private static bool bCheck_LoadEvent = true;

    /// <summary>
    /// The static flag makes only the first Awake after a close or minimize subscribe the server
    /// events, so the handlers are never added twice. CloseUI and MinimizeUI unsubscribe and then
    /// set it back to true, which lets the next Awake subscribe again.
    /// </summary>
    void Awake()
    {
        if (bCheck_LoadEvent)
        {
            bCheck_LoadEvent = false;
            LoadEvent();
        }

            Init();
    }
    /// <summary>
    /// Runs on every Awake. It resets the paid-join flags, reloads MultiplayerDate with read,
    /// empties the three room tables and hides the mini button. RevertData has to run after Init,
    /// because Init overwrites the flags it restores.
    /// </summary>
    public void Init()
    {
        Debug.Log("开始执行Start");
   
        // 重置重新满员的提示
        bool_checkusemoney = false;
        _KeepPromptUseMoney = true;
        mData = new MultiplayerDate();
        mData.read();
        ClearMess();
		
		HideMiniBtn();
    }


    //---------------
    //模版的克隆后添加组件食用数据
    public void CreateTemplate(int index)
    {
       
        // The clone's name is the room ID as text, and GetRoomList, GetAddRoom, GetDeleteRoom,
        // GetTimeOut and GetRoomUpdate look up a room's clone by that name.
        GameObject Rnumber = (GameObject)Instantiate(Template.gameObject);
        templateNumber.Add(Rnumber);
        // Unity keeps the world transform when reparenting, so the position and scale are set
        // again right after.
        Rnumber.transform.parent = tGrid;
        Rnumber.name = index.ToString();
        Rnumber.transform.position = new Vector3(0, 0, 0);
        Rnumber.transform.localScale = new Vector3(1, 1, 1);
        Rnumber.SetActive(true);
        // Asks the clone's own UIGrid to lay out its player slots.
        Rnumber.GetComponent<UIGrid>().repositionNow = true;
        readRoomIndex(index, Rnumber);
    }

    /// <summary>
    /// Records the clone's direct children under room key x. Add throws on a key that is already
    /// present, and UpdateRoom avoids that by checking templateRoom first.
    /// </summary>
    private void readRoomIndex(int x, GameObject templateNumber)
    {
        List<Transform> TheNumber = new List<Transform>();
        TheNumber.Clear();
        foreach (Transform player in templateNumber.transform)
        {
            TheNumber.Add(player);
        }
        templateRoom.Add(x, TheNumber);
    
    }
    /// <summary>
    /// Pushes every room clone to z -30 and flags tGrid's UIGrid to lay them out again. Callers run
    /// it after a clone is added or removed.
    /// </summary>
    private void RefreshClone()
    {
        tGrid.gameObject.transform.localScale = new Vector3(1, 1, 1);
        foreach (Transform Number in tGrid.gameObject.transform)
        {
            Number.localPosition = new Vector3(0, 0, -30);
        }
        tGrid.GetComponent<UIGrid>().repositionNow = true;
    }
    //---------------
    /// <summary>
    /// 房间内的玩家数据显示（赋值）
    /// </summary>
    /// <param name="GameObject a"></param>
    /// <param name="SimpleRoleBase[] b"></param>
  
    private void addPlayerInfo(GameObject a, SimpleRoleBase[] b)
    {
        // Under each slot, child 0 holds two sprites (frame and rank) and child 1 holds the name
        // label, rank label and rank icon. Slots up to the player count show players, and the rest
        // get the empty look with the join text. Example: 5 slots and 2 players fill slots 0 and 1
        // and blank slots 2 to 4. An empty array leaves the slots as they are and opens a message
        // box instead.
        if (b.Length != 0)
        {
            Debug.Log("<---添加个人房间信息"+b.Length);
            List<Transform> players = new List<Transform>();
            players.Clear();
            foreach (Transform anchor in a.transform)
            {
                players.Add(anchor);
            }
            int commonPlayer = Math.Min(players.Count, b.Length);
            int EmptyNumber = players.Count - b.Length-1;
          
            for (int i = 0; i < commonPlayer; i++)
            {
                players[i].GetChild(0).GetChild(0).GetComponent<UISlicedSprite>().spriteName = "practice_underframeHL";
                players[i].GetChild(0).GetChild(1).GetComponent<UISlicedSprite>().spriteName = "rank_light";
                // Names arrive as UTF-8 bytes. A null array gives a null label text.
                players[i].GetChild(1).GetChild(0).GetComponent<UILabel>().text = ConvertToString(b[i].m_szName);
                players[i].GetChild(1).GetChild(1).GetComponent<UILabel>().text = mData.DataProcessing_army(b[i].m_cArmyRank);
                players[i].GetChild(1).GetChild(2).GetComponent<UISlicedSprite>().spriteName = ("armyrank_"+b[i].m_cArmyRank);
            }

            for (int j = commonPlayer; j < players.Count; j++)
            {
                players[j].GetChild(0).GetChild(0).GetComponent<UISlicedSprite>().spriteName = "autobattle_itembase";
                players[j].GetChild(0).GetChild(1).GetComponent<UISlicedSprite>().spriteName = "rank_theme";
                players[j].GetChild(1).GetChild(0).GetComponent<UILabel>().text = Localization.GetString("mainui_Multiplayer_PointJoin"); ;
                players[j].GetChild(1).GetChild(1).GetComponent<UILabel>().text = string.Empty;
                // This sprite name marks an empty slot. SendMessageAddRoom reads it to tell an
                // occupied slot from an empty one.
                players[j].GetChild(1).GetChild(2).GetComponent<UISlicedSprite>().spriteName = "tattoo_catch_stop_button_hl";
            }
        }
        else
        {

            //当房间没人时 不显示 删除
            ShowCostCrystal("mainui_Multiplayer_NoDelete");

        }
    }
    /***********************************************************************/

	private void HideMiniBtn(){
		MiniBtn.SetActive(false);
	}

	private void DisplayMiniBtn(){
		MiniBtn.SetActive(true);
	}


    
    
    /// <summary>
    /// 房间选择功能
    /// </summary>
    private void UpdateRoom(int RoomID)
    {
        // Creates a clone only when the room has none yet, so calling it for every key in RoomData
        // is harmless. With no clones at all, it creates one without checking templateRoom.
        if (templateNumber.Count != 0 )
        {
           
            if (templateRoom.ContainsKey(RoomID))
            {
                return;
            }
            else
            {
                CreateTemplate(RoomID);
            }
           
        }
        else if (templateNumber.Count == 0)
        {
            CreateTemplate(RoomID);
        }
    }
    /************************************************************************/

    /// <summary>
    /// 取名称的名字 String 转义 
    /// </summary>
    /// <param name="bytes"></param>
    /// <returns></returns>
    /// 
    private String ConvertToString(byte[] bytes)
    {

        String a = null;
        if (bytes != null)
        {
            a = Encoding.UTF8.GetString(bytes);
        }
        return a;
    }
    /***********************************************************************/


    
    /// <summary>
    ///  道具账单显示
    /// </summary>
    /// <param name="tip"></param>
    public void ShowCostCrystal(string tip)
    {
            // An OK-only box. Its callback OnCostCrystal clears _notifyCostCrystal when the box is
            // confirmed with the check ticked.
            UIMsgCenter.MsgBox(Localization.GetString(tip), UIMsgBox.ButtonType.OK, OnCostCrystal, null, Localization.GetString("yes"), null, null);
    }

    public void OnCostCrystal(UIMsgBox.Result result)
    {
        if (result.ResultID == UIMsgBox.ResultType.YES)
        {
            //点击确定不提示
            if (result.Checked)
            {
                _notifyCostCrystal = false;
            }
        }
    }
    /// <summary>
    /// 每天最大次数
    /// </summary>
    private bool checkTIMESMAX()
    {
        // Six or more uses block create, join and quick join before any other check. Example: with
        // useNumber 6 the notice shows and false is returned.
        if (MultiplayerDate.useNumber >= 6)
        {

            UIMsgCenter.Notify(Localization.GetString("mainui_Multiplayer_NoTIMES"), false);
            return false;
        }
        return true;
    }

    private bool checkMoney()
    {
        // The gold attribute, cast to int, is compared with the price of the next paid use, with n
        // = useNumber - MaxNumber + 1. When gold is short, a YES/NO box offers recharging through
        // EnsureCharge.
        int userMoney = (int)Module<CharacterManager>.Instance.MasterPlayer().GetAttribute(CONSTANT.LIFEATT_GOLD);
        int payMoney = patMoney(MultiplayerDate.useNumber - MultiplayerDate.MaxNumber + 1);
        if ( userMoney < payMoney)
        {
            UIMsgCenter.MsgBox(string.Format(Localization.GetString("mainui_Multiplayer_noMoney"), patMoney(MultiplayerDate.useNumber - MultiplayerDate.MaxNumber + 1)),
                UIMsgBox.ButtonType.YESNO, EnsureCharge, null, null, null, null);
            return false;
        }
        return true;
    }

    private void EnsureCharge(UIMsgBox.Result result)
    {
        if (result.ResultID == UIMsgBox.ResultType.YES)
        {
            // CloseUI leaves any room and unsubscribes before the recharge block opens.
            CloseUI();
            MainUI.Instance.ToggleUIBlock("Recharge");
        }
    }
    //提示使用水晶系列函数
    private void UseMoney_Create(UIMsgBox.Result result)
    {
        // Confirming sets bool_checkusemoney, so later paid actions skip the price check and the
        // prompt. A ticked box also stops future prompts, and a NO answer sends nothing.
        if (result.ResultID == UIMsgBox.ResultType.YES)
        {
            if (result.Checked)
            {
                _KeepPromptUseMoney = false;
            }
            bool_checkusemoney = true;
            SendCreateRoom();
        }
    }

    //提示使用水晶系列函数

    private void UseMoney_Sadd(UIMsgBox.Result result)
    {
        // Works like UseMoney_Create but sends a quick join.
        if (result.ResultID == UIMsgBox.ResultType.YES)
        {
            if (result.Checked)
            {
                _KeepPromptUseMoney = false;
            }
            bool_checkusemoney = true;
            SendSpeedAddRoom();
        }
    }

   
    /// <summary>
    /// 解散
    /// </summary>
    /// <param name="result"></param>
    private void UninstallTeam(UIMsgBox.Result result)
    {
        // The disband is sent only on YES, and before the IDs are zeroed, because
        // SendUninstallTeam reads them.
        if (result.ResultID == UIMsgBox.ResultType.YES)
        {
            SendUninstallTeam();
            unTeam = 0;
            unRoom = 0;
        }
        else
        {
            unTeam = 0;
            unRoom = 0;
        }

    }

    private void UseMoney_add(UIMsgBox.Result result)
    {
        // Joins the room that was stored in _addRoomNumber when the prompt opened.
        if (result.ResultID == UIMsgBox.ResultType.YES)
        {
            if (result.Checked)
            {
                _KeepPromptUseMoney = false;
            }
            bool_checkusemoney = true;
            SendAddRoom(_addRoomNumber);
        }
    }


    /// <summary>
    /// 计算水晶钱
    /// </summary>
    /// <param name="n"></param>
    /// <returns></returns>
    private int patMoney(int n)
    {
        // The price rises by 50 for each paid use and is capped at 500. Example: n = 1 gives 100,
        // n = 4 gives 250, and n = 9 or more gives 500.
        int payMoney = 50 * (n + 1);
        return Math.Min(500, payMoney);
    }


    //---------------------------------------------------------------
    /// <summary>
    /// 服务器房间装配模块（意会）
    /// </summary>
    /// <param name="RoomList"> >>> 服务器返回给房间的内容</param>
    /// <param name="itemID"> >>> 服务器返回给房间的道具</param>
    private void GetRoomList(List<RoomInfo> RoomList, List<int> itemID) 
    { 
        // Fills the item table first. It then loads every room into RoomData, creates clones for
        // new IDs, lays out the grid again and fills each clone's slots. Finally the mini button
        // follows bcheck_AddRoom.
        Debug.Log("获取房间列表数量："+RoomList.Count);
        int i = 0;
        // Cells are filled in order until a cell or pack object is missing, and the table is cut
        // to that count. Example: three IDs where the second fails leave one cell, and three that
        // all succeed leave three.
        for (; i < itemID.Count; i++)
        {
            SimpleItemCell cell = itemTable.GetCell(i) as SimpleItemCell;
            PackObject obj = Module<PackObjManager>.Instance.CreatePackObj((short)itemID[i], (byte)0);
            if (obj != null && cell != null)
            {
                cell.Reset(obj);
            }
            else
            {
                itemTable.SetCellCount(i);
                break;
            }
        }
        if (i >= itemID.Count)
        {
            itemTable.SetCellCount(i);
        }
            if (RoomList.Count != 0)
            {
                for (int i1 = 0; i1 < RoomList.Count; i1++)
                {
                    // Dictionary.Add throws on an ID that is already present, so RoomData must not
                    // hold these IDs yet, as is the case after ClearMess.
                    RoomData.Add(RoomList[i1].m_RoomID, RoomList[i1].m_PlayerList);
                }

                foreach (uint RoomID in RoomData.Keys)
                {
                    UpdateRoom((int)RoomID);
                }
                RefreshClone();
                if (templateNumber.Count != 0)
                {

                    for (int i1 = 0; i1 < templateNumber.Count; i1++)
                    {
                        // Each clone's name parses back to the RoomData key it was created from.
                        addPlayerInfo(templateNumber[i1],
                            RoomData[Convert.ToUInt32(templateNumber[i1].name)]);




                    }
                }
            }
        if (bcheck_AddRoom)
        {
            HideMiniBtn();
        }
		else
		{
			DisplayMiniBtn();
		}

    }
    /// <summary>
    /// 房间动态更新(当有人加入房间的时候)
    /// </summary>
    /// <param name="id">房间ID</param>
    /// <param name="roomInfo">发送下来的的一个房间信息</param>
    private void GetRoomUpdate(uint id, RoomInfo roomInfo) 
    {
        // ID 1 resets the player's room state, re-enables joining, shows the YesUnTeam notice and
        // returns without touching RoomData.
        if (id == 1)
        {
            MultiplayerDate.roomNumber = 0;
            bcheck_AddRoom = true;
				HideMiniBtn();
               UIMsgCenter.Notify(string.Format(Localization.GetString("mainui_Multiplayer_YesUnTeam")), false);
            return;
        }

        
        // A known room gets its player list replaced. An unknown room is added and given a clone.
        if (RoomData.ContainsKey(roomInfo.m_RoomID))
        {
            RoomData.Remove(roomInfo.m_RoomID);
            RoomData.Add(roomInfo.m_RoomID, roomInfo.m_PlayerList);

        }
        else
        {
            RoomData.Add(roomInfo.m_RoomID, roomInfo.m_PlayerList);
            UpdateRoom(Convert.ToInt32(roomInfo.m_RoomID));
            RefreshClone();
        }

        // Only the clone whose name matches id is filled again, using roomInfo's players.
        for (int j = 0; j < templateNumber.Count; j++)
        {
            if (templateNumber[j].name == id.ToString())
            {
                addPlayerInfo(templateNumber[j], roomInfo.m_PlayerList);
            }
        }
        Debug.Log("创建流程完毕");
    }




    /// <summary>
    /// 创建房间面板
    /// </summary>
    /// <param name="index">0 创建成功、1 不是第一次创建</param>
    /// <param name="id">发送下来的的Id</param>
    private void GetCreateList(byte index, UInt32 id) 
    { 
        // Any non-zero index shows a failure notice. On 0 the player becomes captain of room id,
        // bcheck_AddRoom blocks further creates and joins, and the mini button appears.
        if (index != 0)
        {
            UIMsgCenter.Notify(string.Format(Localization.GetString("mainui_Multiplayer_NoCreate")), false);
            Debug.Log("创建房间失败");
        }
        else if (index == 0)
        { 
        
            bcheck_AddRoom = false;
				DisplayMiniBtn();
            bool_captain = true;
            Debug.Log("创建房间成功 当前房间号： " + id);
            UIMsgCenter.Notify(string.Format(Localization.GetString("mainui_Multiplayer_YesCreate")), false);
            MultiplayerDate.roomNumber = id;
        }
        return; 
    }




    /// <summary>
    /// 离开/解散房间
    /// </summary>
    /// <param name="id">服务器返回给客户端当前房间的Id</param>
    private void GetDeleteRoom(uint id)
    {
        // Destroys the clone named id and resets the player's own room state when id is that room.
        // It then drops the ID from templateRoom and RoomData, so a later event for the same ID
        // gets a new clone.
        Debug.Log("<----删除房间 ID=" + id);
        for (int i = 0; i < templateNumber.Count; i++)
        {
            if (templateNumber[i].name == id.ToString())
            {
                DestroyImmediate(templateNumber[i]);
                templateNumber.RemoveAt(i);
            }
        }
        if (Convert.ToInt32(id) == MultiplayerDate.roomNumber)
        {
            bcheck_AddRoom = true;
				HideMiniBtn();
            MultiplayerDate.roomNumber = 0;
        }
        RefreshClone();




        templateRoom.Remove(Convert.ToInt32(id));
        RoomData.Remove(id);
    }



    /// <summary>
    /// 加入房间
    /// </summary>  
    /// <param name="info">发送下来的一个房间信息</param>
    private void GetAddRoom(RoomInfo info) 
    {
        // Add throws if the room is already in RoomData. After the add, every clone is filled
        // again, not just the new room's.
        RoomData.Add(info.m_RoomID, info.m_PlayerList);
        foreach (uint RoomID in RoomData.Keys)
        {
            UpdateRoom((int)RoomID);
        }
        RefreshClone();
        if (templateNumber.Count != 0)
        {

            for (int i1 = 0; i1 < templateNumber.Count; i1++)
            {
                Debug.Log("<----加入一个索引房间 大房间");
                    addPlayerInfo(templateNumber[i1],
                        RoomData[Convert.ToUInt32(templateNumber[i1].name)]);


 

            }
        }

    }



    private void GetLeaveRoom(byte re)
    {
        // Code 0 is a normal leave, 10 only shows a notice, and 4 is a leave that emptied the
        // room.
        if (re == 0)
        {
            UIMsgCenter.Notify(string.Format(Localization.GetString("mainui_Multiplayer_YesLeave")), false);
            Debug.Log("离开房间成功");
            MultiplayerDate.roomNumber = 0;
            bcheck_AddRoom = true;
				HideMiniBtn();
            if (bool_captain)
            {
                bool_captain = false;
            }
        }
        if (re == 10)
        {
            UIMsgCenter.Notify(string.Format(Localization.GetString("mainui_Multiplayer_CaYesUnTeam")), false);
        }
        // GetDeleteRoom runs while roomNumber still holds the room, so its own-room branch also
        // resets bcheck_AddRoom and hides the mini button.
        if (re == 4)
        {
            GetDeleteRoom(MultiplayerDate.roomNumber);
            MultiplayerDate.roomNumber = 0;
            UIMsgCenter.Notify(string.Format(Localization.GetString("mainui_Multiplayer_ClearLeave")), false);
            Debug.Log("离开房间，房间已空");
            if (bool_captain)
            {
                bool_captain = false;
            }
        }
        RefreshClone();
    }

    private void GetJoinRoom(byte re, uint id)
    {
        // Code 3 clears the room number that SendAddRoom may have stored before the reply. Code 0
        // records id and blocks further joins, and other codes change nothing.
        if (re == 3)
        {
            MultiplayerDate.roomNumber = 0;
            UIMsgCenter.Notify(string.Format(Localization.GetString("mainui_Multiplayer_NoADD")), false);
            Debug.Log("加入房间失败");
        }
        if (re == 0)
        {
            UIMsgCenter.Notify(string.Format(Localization.GetString("mainui_Multiplayer_YesAdd")), false);
            bcheck_AddRoom = false;
				DisplayMiniBtn();
            MultiplayerDate.roomNumber = id;
            Debug.Log("加入房间成功  加入房间ID号： " + id);
        }
    }
    private void GetStartGame(byte re, uint id)
    {
        Debug.Log("游戏开始返回消息--> " + re + "开始游戏返回的房间号：" + id);
        // On 0 the enter request is sent before CloseUI unsubscribes and clears the panel. Code 11
        // and all other codes only show a notice.
        if (re == 0)
        {
            bcheck_AddRoom = true;
				HideMiniBtn();
            Debug.Log("游戏开始");
            SendEnterScene(id);
            CloseUI();
        }
        else if (re == 11)
        {
            Debug.LogError(">>>>>> <<<<<< ");
            UIMsgCenter.Notify(string.Format(Localization.GetString("mainui_Multiplayer_noleader")), false);
        }
        else
        {
            
            UIMsgCenter.Notify(string.Format(Localization.GetString("mainui_Multiplayer_NoStart")), false);
        }
    }
    /// <summary>
    /// 踢除超时房间
    /// </summary>
    /// <param name="id">踢除房间ID</param>

    //踢出房间 清空
    private void GetTimeOut(uint[] id)
    {
        Debug.Log("响应服务器下发Time Out踢人");
        for (int i = 0; i < id.Length; i++)
        {
            if (RoomData.ContainsKey(id[i]))
            {
                // Only IDs present in RoomData reach this point. The loop runs backwards so that
                // RemoveAt does not shift a clone that has not been visited yet.
                for (int j = templateNumber.Count - 1; j >= 0; j--)
                {
                    if (templateNumber[j].name == id[i].ToString())
                    {
                        DestroyImmediate(templateNumber[j]);
                        templateNumber.RemoveAt(j);
                    }
                }
                templateRoom.Remove(Convert.ToInt32(id[i]));
                RoomData.Remove(id[i]);
                if (id[i] == MultiplayerDate.roomNumber)
                {
                    bcheck_AddRoom = true;
						HideMiniBtn();
                    MultiplayerDate.roomNumber = 0;
                }
            }
        }
        RefreshClone();
    }

    #region  发送信息

    /// <summary>
    /// 创建房间
    /// </summary>
    public void SendMessageCreateRoom()
    {
        // Checks run in this order: the daily cap, then whether the player is already in a room,
        // then the paid path once useNumber reaches MaxNumber. On that path, a leading "1" in
        // CheckPayMoney or an earlier confirmation sends at once. Otherwise checkMoney must pass,
        // and while prompting is on, UseMoney_Create sends after a YES.
        if (!checkTIMESMAX()) return;
        if (bcheck_AddRoom)
        {

            //判断当次数大于最大数时加水晶
            if (MultiplayerDate.useNumber >= MultiplayerDate.MaxNumber)
            {
                checkpaymoney = MultiplayerDate.CheckPayMoney.ToString().Substring(0, 1);

                if (checkpaymoney == "1" || bool_checkusemoney)
                {
                    SendCreateRoom();
                }
                else
                {
                    if (!checkMoney()) return;

                    if (_KeepPromptUseMoney)
                    {
                        // The prompt shows the price for n = useNumber - MaxNumber + 1, for
                        // example 100 on the first paid use.
                        UIMsgCenter.MsgBox(string.Format(Localization.GetString("mainui_Multiplayer_noMoney"),
                        patMoney(MultiplayerDate.useNumber - MultiplayerDate.MaxNumber + 1)), UIMsgBox.ButtonType.YESNO_CHECK, UseMoney_Create);
                    }
                    else
                    {
                        SendCreateRoom();
                    }
                }
            }
            else
            {
                SendCreateRoom();
            }
            
        }
        else
        {
            UIMsgCenter.Notify(string.Format(Localization.GetString("mainui_Multiplayer_NoADD")), false);
        }

    }


    //---------------------------------------------------------------------add

    /// <summary>
    /// 加入房间
    /// </summary>
    public void SendMessageAddRoom(GameObject number)
	{

		// number is a slot inside a room clone, and its parent's name is the room ID.
		if (!checkTIMESMAX())return;
		//当已加入房间 队长 并且 队长点击自己
		if (bool_captain && number.transform.parent.name == MultiplayerDate.roomNumber.ToString() && number.transform.GetChild(1).GetChild(2).GetComponent<UISprite>().spriteName!="tattoo_catch_stop_button_hl")
		{
			unTeam = Convert.ToUInt32(number.name);
			unRoom = Convert.ToUInt32(number.transform.parent.name);
			UIMsgCenter.MsgBox(Localization.GetString("mainui_Multiplayer_UnTeam"), UIMsgBox.ButtonType.YESNO, UninstallTeam);
			return;
		}




		if (bcheck_AddRoom)
		{
			//判断当次数大于最大数时加水晶
			if (MultiplayerDate.useNumber >= MultiplayerDate.MaxNumber)
			{
				checkpaymoney = MultiplayerDate.CheckPayMoney.ToString().Substring(0, 1);

				if (checkpaymoney == "1" || bool_checkusemoney)
				{
					SendAddRoom(Convert.ToUInt32(number.transform.parent.name));
				}
				else
				{
					if (!checkMoney()) return;

					if (_KeepPromptUseMoney)
					{
						// The room is stored here because the UseMoney_add callback receives only
						// the box result.
						_addRoomNumber = Convert.ToUInt32(number.transform.parent.name);
						UIMsgCenter.MsgBox(string.Format(Localization.GetString("mainui_Multiplayer_noMoney"),
							patMoney(MultiplayerDate.useNumber - MultiplayerDate.MaxNumber + 1)),
							UIMsgBox.ButtonType.YESNO_CHECK, UseMoney_add);
					}
					else
					{
						SendAddRoom(Convert.ToUInt32(number.transform.parent.name));
					}
				}


			}
			else
			{
				Debug.LogError("跳过了判断2");
				SendAddRoom(Convert.ToUInt32(number.transform.parent.name));
			}
        }
        else
        {
            UIMsgCenter.Notify(string.Format(Localization.GetString("mainui_Multiplayer_NoADD")), false);
        }
    }


    /// <summary>
    /// 快速加入房间
    /// </summary>
    public void SendMessageSpeadAddRoom()
    {
        // Uses the same checks as create, and also stops with a notice when RoomData is empty.
        // When the player is already in a room, nothing is shown.
        if (!checkTIMESMAX()) return;
        if (RoomData.Count == 0)
        {
            UIMsgCenter.Notify(string.Format(Localization.GetString("mainui_Multiplayer_NullAdd")), false);
            return;
            
        }
        
        if (bcheck_AddRoom)
        {

            //判断当次数大于最大数时加水晶
            if (MultiplayerDate.useNumber >= MultiplayerDate.MaxNumber)
            {
                checkpaymoney = MultiplayerDate.CheckPayMoney.ToString().Substring(0, 1);

                if (checkpaymoney == "1" || bool_checkusemoney)
                {
                    SendSpeedAddRoom();
                }
                else
                {
                    if (!checkMoney()) return;

                    if (_KeepPromptUseMoney)
                    {
                        UIMsgCenter.MsgBox(string.Format(Localization.GetString("mainui_Multiplayer_noMoney"),
                        patMoney(MultiplayerDate.useNumber - MultiplayerDate.MaxNumber + 1)), UIMsgBox.ButtonType.YESNO_CHECK, UseMoney_Sadd);
                    }
                    else
                    {
                        SendSpeedAddRoom();
                    }
                }


            }
            else
            {
                SendSpeedAddRoom();
            }
        }
        
    }


    //----------------------------------------------add
    //发送解散队伍
    public void SendUninstallTeam()
    {
        if (unTeam != 0 && unRoom != 0)
        {
            Module<ActivityManager>.Instance.SendMulityplayerUnTeamCS(MultiplayerDate.ActiveID, MultiplayerDate.typeRoomID, unTeam, unRoom);
        }
    }

    /// <summary>
    /// 发送开始游戏指令，进入场景
    /// </summary>
    /// <param name="id">房间的ID</param>
    public void SendEnterScene(uint id)
    {
        Module<ActivityManager>.Instance.SendMulityplayerEnter(id);
        Debug.Log("发送进入场景消息--->");
    }
    /// <summary>
    /// 发生创建房间申请
    /// </summary>
    public void SendCreateRoom() 
    { 
      
        Module<ActivityManager>.Instance.SendMulityplayerCreateRoomsCS(MultiplayerDate.ActiveID, MultiplayerDate.typeRoomID); 
        Debug.Log("发送创建房间消息--->" + MultiplayerDate.typeRoomID); 
    }
    /// <summary>
    /// 加入房间
    /// </summary>
    /// <param name="number">加入房间的ID</param>
    public void SendAddRoom(uint number) 
    { 
        
        // roomNumber is set before the reply only if it is still 0. GetJoinRoom clears it on code
        // 3 and overwrites it on code 0.
        Module<ActivityManager>.Instance.SendMulityplayerJoinRoomCS(MultiplayerDate.ActiveID, MultiplayerDate.typeRoomID, number);
        if (MultiplayerDate.roomNumber == 0)
        {
            MultiplayerDate.roomNumber = number;
        }
        Debug.Log("发送加入房间消息--->" + MultiplayerDate.roomNumber); 
    }
    /// <summary>
    /// 快速加入
    /// </summary>
    public void SendSpeedAddRoom()
    {
        foreach (KeyValuePair<uint, SimpleRoleBase[]> number in RoomData)
        {
            // A room with fewer or more than 5 players counts as joinable. The loop stops after
            // the first send; the room is recorded only when none was recorded yet.
            if (number.Value.Length != 5)
            {
                Module<ActivityManager>.Instance.SendMulityplayerJoinRoomCS(MultiplayerDate.ActiveID, MultiplayerDate.typeRoomID, number.Key);
                if (MultiplayerDate.roomNumber == 0)
                {
                    MultiplayerDate.roomNumber = Convert.ToUInt32(number.Key);
                }
                Debug.Log("发送快速加入房间消息--->" + MultiplayerDate.roomNumber);
                break;
            }
        }

    }
    /// <summary>
    /// 离开房间
    /// </summary>
    public void SendLeaveRoom() 
    {
        // bcheck_AddRoom is false while the player is in a room, so roomNumber is the room to
        // leave.
        if (!bcheck_AddRoom)
        {
            Module<ActivityManager>.Instance.SendMulityplayerLeaveRoomCS(MultiplayerDate.ActiveID, MultiplayerDate.typeRoomID, MultiplayerDate.roomNumber);
            Debug.Log("发送离开房间消息--->房号:" + MultiplayerDate.roomNumber);
        }
        else
        {
            UIMsgCenter.Notify(string.Format(Localization.GetString("mainui_Multiplayer_NullLeave")), false);
        }
    }
    /// <summary>
    /// 发送游戏开始引导申请
    /// </summary>
    public void SendStartGame()
    {
        // Sent with the current roomNumber without local checks. GetStartGame handles the reply.
        Module<ActivityManager>.Instance.SendMulityplayerStartWarCS(MultiplayerDate.ActiveID, MultiplayerDate.typeRoomID, MultiplayerDate.roomNumber);
        Debug.Log("发送开始游戏消息---> 开始副本索引--> " + MultiplayerDate.typeRoomID+"   房号--->"+MultiplayerDate.roomNumber);

    }
    /// <summary>
    /// 发送关闭UI界面
    /// </summary>
    private void SendCloseItem()
    {
        Module<ActivityManager>.Instance.SendMultiplayerClose(MultiplayerDate.ActiveID, MultiplayerDate.typeRoomID);
        Debug.Log("发送关闭UI面板消息--->");
    }

    #endregion


    #region 事件装载卸载

    /// <summary>
    /// 事件装载
    /// </summary>
    private void LoadEvent() 
    {
        Debug.Log("事件装载");
        // Must stay paired with ClearEvent, handler for handler, so that closing removes each
        // subscription made here.
        Module<ActivityManager>.Instance.Event_RoomList += GetRoomList;
        Module<ActivityManager>.Instance.Event_CreateRoom += GetCreateList;
        Module<ActivityManager>.Instance.Event_DeleteRoom += GetDeleteRoom;
        Module<ActivityManager>.Instance.Event_AddRoom += GetAddRoom;
        Module<ActivityManager>.Instance.Event_LeaveRoom += GetLeaveRoom;
        Module<ActivityManager>.Instance.Event_JoinRoom += GetJoinRoom;
        Module<ActivityManager>.Instance.Event_Update += GetRoomUpdate;
        Module<ActivityManager>.Instance.Event_StartGame += GetStartGame;
        Module<ActivityManager>.Instance.Event_TimeOut += GetTimeOut;
    }

    /// <summary>
    /// 关闭UI面板清空数据
    /// </summary>
    public void ClearEvent()
    {
        Module<ActivityManager>.Instance.Event_RoomList -= GetRoomList;
        Module<ActivityManager>.Instance.Event_CreateRoom -= GetCreateList;
        Module<ActivityManager>.Instance.Event_DeleteRoom -= GetDeleteRoom;
        Module<ActivityManager>.Instance.Event_AddRoom -= GetAddRoom;
        Module<ActivityManager>.Instance.Event_LeaveRoom -= GetLeaveRoom;
        Module<ActivityManager>.Instance.Event_JoinRoom -= GetJoinRoom;
        Module<ActivityManager>.Instance.Event_Update -= GetRoomUpdate;
        Module<ActivityManager>.Instance.Event_StartGame -= GetStartGame;
        Module<ActivityManager>.Instance.Event_TimeOut -= GetTimeOut;
    }
    /// <summary>
    /// 清空之前的群聊内容用之前还有一个装配方法
    /// </summary>
    public void ClearMess()
    {
        // Empties the three tables together so their room keys stay in step.
        RoomData.Clear();
        templateNumber.Clear();
        templateRoom.Clear();
    }
    #endregion
    #region 特殊操作

    /// <summary>
    /// 关闭UI面板
    /// </summary>
    private void CloseUI() 
    {
        // Leave and close are sent only while the player holds a room number.
        if (MultiplayerDate.roomNumber != 0)
        {
            Module<ActivityManager>.Instance.SendMulityplayerLeaveRoomCS(MultiplayerDate.ActiveID, MultiplayerDate.typeRoomID, MultiplayerDate.roomNumber);
            SendCloseItem();
        }
        ClearEvent();
        ClearMess();
        MainUI.Instance.ShowUIBlock("MultiplayerUIScene", false);

        // Back in battle, the fight UI is shown again and refreshed.
        if (StateManager.Instance.CurrentStateName == "BattleState")
        {
            MainUI.Instance.ShowUIBlock("FightUI", true);
            FightView.Instance.RefreshBattleInfo();
        }
        bcheck_AddRoom = true;//多人游戏关闭重新初始为真
        // Resetting the static flag lets the next Awake subscribe the events again.
        bCheck_LoadEvent = true;
        MultiplayerDate.UIopen = false;
        bool_captain = false;
        Module<ActivityManager>.Instance.isMinimized = false;
        MainUI.Instance.revert.SetActive(false);
    }
    /// <summary>
    /// 最小化UI面板
    /// </summary>
    private void MinimizeUI()
    {
        // Saves into the manager's _multiPlayerItemUIData the same set of flags that RevertData
        // reads back.
        bCheck_LoadEvent = true;
        Module<ActivityManager>.Instance.isMinimized = true;
        Module<ActivityManager>.Instance._multiPlayerItemUIData._KeepPromptUseMoney = _KeepPromptUseMoney;
        Module<ActivityManager>.Instance._multiPlayerItemUIData._notifyCostCrystal = _notifyCostCrystal;
        Module<ActivityManager>.Instance._multiPlayerItemUIData.bcheck_AddRoom = bcheck_AddRoom;
        Module<ActivityManager>.Instance._multiPlayerItemUIData.bool_captain = bool_captain;
        Module<ActivityManager>.Instance._multiPlayerItemUIData.bool_checkusemoney = bool_checkusemoney;
        Module<ActivityManager>.Instance._multiPlayerItemUIData.checkpaymoney = checkpaymoney;
        Module<ActivityManager>.Instance._multiPlayerItemUIData.unRoom = unRoom; 
        Module<ActivityManager>.Instance._multiPlayerItemUIData.unTeam = unTeam;

        // The player count is read before ClearMess empties RoomData. The joined room must be a
        // key in RoomData here, or the indexer throws.
        int n = 0;
        if(MultiplayerDate.roomNumber != 0)
        {
            n = RoomData[MultiplayerDate.roomNumber].Length;
        }
        
        MainUI.Instance.ShowUIBlock("MultiplayerUIScene", false);
        ClearEvent();
        ClearMess();

        MainUI.Instance.RevertActive();
        RevertFlash R_F = (RevertFlash)MainUI.Instance.revert.GetComponent("RevertFlash");
        
        // When the room has two or more players, the restore button flashes.
        if (n >= 2)
        {
            R_F.Flash(true);
        }
    }

    /// <summary>
    /// Restores the flags saved by MinimizeUI before rebuilding the room view, because GetRoomList
    /// reads bcheck_AddRoom to show or hide the mini button.
    /// </summary>
    private void RevertData()
    {
        Module<ActivityManager>.Instance.isMinimized = false;
        _KeepPromptUseMoney = Module<ActivityManager>.Instance._multiPlayerItemUIData._KeepPromptUseMoney;
        _notifyCostCrystal = Module<ActivityManager>.Instance._multiPlayerItemUIData._notifyCostCrystal;
        bcheck_AddRoom = Module<ActivityManager>.Instance._multiPlayerItemUIData.bcheck_AddRoom;
        bool_captain = Module<ActivityManager>.Instance._multiPlayerItemUIData.bool_captain;
        bool_checkusemoney = Module<ActivityManager>.Instance._multiPlayerItemUIData.bool_checkusemoney;
        checkpaymoney = Module<ActivityManager>.Instance._multiPlayerItemUIData.checkpaymoney;
        unRoom = Module<ActivityManager>.Instance._multiPlayerItemUIData.unRoom;
        unTeam = Module<ActivityManager>.Instance._multiPlayerItemUIData.unTeam;

        // The room and item lists come from the manager's RoomDataList and RoomItemList.
        GetRoomList(Module<ActivityManager>.Instance.RoomDataList, Module<ActivityManager>.Instance.RoomItemList);
    }


    #endregion
}
