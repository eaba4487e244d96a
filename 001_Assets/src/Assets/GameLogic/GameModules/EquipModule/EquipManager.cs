/*
 * Drives equipment forging and assembly for the master player, buddies and bag. The private
 * constructor loads the forge cost, assembly recipe and item tables and registers the forge and
 * assemble reply handlers. Request methods send messages over the main connection. The reply
 * handlers update the equip's level and refresh the EquipForge or EquipAssemble views. Recipe
 * queries match bag drawings to equips through each recipe's preID and check level, time and
 * material limits. These queries feed both the assemble UI check and the hint methods, which raise
 * client message 5 on the first match. Dispose removes the handlers, and BindWarpHandler is paired
 * with UnbindWarpHandler.
 */
using Assets.Core.DataManager;
using Assets.Core.Helper;
using Assets.Core.Network;
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.BuddyModule;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.GameOnlineModule;
using Assets.GameLogic.GameModules.ItemBagModule;
using Assets.GameLogic.GameModules.MessageModule;
using Assets.GameLogic.GameModules.PackModule;
using Assets.GameLogic.GameModules.Worldmap;
using CProto;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.GameLogic.GameModules.EquipModule
{
    /// <summary>
    /// The constructor is private, so the shared instance comes from
    /// Assets.Core.Module&lt;EquipManager&gt;, which is what Instance returns.
    /// </summary>
    public class EquipManager:System.IDisposable
    {
        public enum EntranceType
        {
            Forge,//铸造界面入口:铸造
            CharactorView,//人物面板入口：强化
            Bag//背包面板入口：一键强化
        }

        public EquipAssembleView.OpenType CurrentOpenType { get; set; }

        public bool Naving = false;

        /// <summary>
        /// Cleared by BindWarpHandler and read by WarpHandle to decide whether arriving in the main
        /// city opens the assembly block.
        /// </summary>
        public bool NavingToMap = false;

        public bool PreBag = false;

        public Player PreSelectedPlayer;

        public static EquipManager Instance
        {
            get { return Assets.Core.Module<EquipManager>.Instance; }
        }

        //道具表
        public DataManager<ItemData> _itemData = new DataManager<ItemData>();

        /// <summary>
        /// The three tables are loaded before the reply handlers are registered, so lookups made by
        /// the handlers run against loaded tables.
        /// </summary>
        private EquipManager()
        {
            _equipForgeData.Load("Data/EquipForgeData");
            _equipAssembleData.Load("Data/EquipAssembleData");
            _itemData.Load("Data/ItemData");
            GameOnlineManager.MainConnection.RegisterMsg((ushort)CmdID.NTF_EQUIP_FORGE, OnEquipForge);
            GameOnlineManager.MainConnection.RegisterMsg((ushort)CmdID.NTF_EQUIP_ASSEMBLE, OnEquipAssemble);
        }

        public EquipManager.EntranceType Entrance
        {
            get;
            set;
        }

        public PackModule.EquipObj Equip
        {
            get;
            set;
        }

        private PackModule.ItemObj _curDrawing;
        public PackModule.ItemObj CurrentDrawing
        {
            get
            {
                return _curDrawing;
            }
            set
            {
                _curDrawing = value;
            }
        }

        public uint CurrentMaterialMapID { get; set; }

        public string CurrentMaterialName { get; set; }
        #region 装备铸造

        //读数据
        public DataManager<EquipForgeData> _equipForgeData = new DataManager<EquipForgeData>();
        //铸造费用
        public int GetForeMoney(short level, byte rank)
        {
            // Rank 8 is folded onto rank 7, and ranks 6 and 7 both read rank7, so ranks 6, 7 and 8
            // all cost the same; e.g. level 10 with rank 8 becomes rank 7 and returns rank7 of the
            // level-10 row. A missing level row or a rank above 8 returns 0.
            if (rank == 8)
                rank--;
            EquipForgeData data = _equipForgeData.GetData(level) as EquipForgeData;
            if (data != null)
            {
                switch (rank)
                {
                    case 0:
                        return data.rank1;
                    case 1:
                        return data.rank2;
                    case 2:
                        return data.rank3;
                    case 3:
                        return data.rank4;
                    case 4:
                        return data.rank5;
                    case 5:
                        return data.rank6;
                    case 6:
                        return data.rank7;
                    case 7:
                        return data.rank7;
                    default:
                        return 0;
                }
            }
            return 0;
        }
        //精魄铸造都消耗铸造石
        public int GetForeCrystal(short level, byte rank)
        {
            // Uses the same rank mapping as GetForeMoney on the crystal columns: rank 8 becomes 7,
            // ranks 6 and 7 both return rank7Crystal, and an unknown level or a rank above 8 gives
            // 0.
            EquipForgeData data = _equipForgeData.GetData(level) as EquipForgeData;
            if (rank == 8)
                rank--;
            if (data != null)
            {
                switch (rank)
                {
                    case 0:
                        return data.rank1Crystal;
                    case 1:
                        return data.rank2Crystal;
                    case 2:
                        return data.rank3Crystal;
                    case 3:
                        return data.rank4Crystal;
                    case 4:
                        return data.rank5Crystal;
                    case 5:
                        return data.rank6Crystal;
                    case 6:
                        return data.rank7Crystal;
                    case 7:
                        return data.rank7Crystal;
                    default:
                        return 0;
                }
            }
            return 0;
        }
        
        public void Dispose()
        {
            // Undoes the constructor's registrations, so a disposed manager stops receiving forge
            // and assemble replies.
            GameOnlineManager.MainConnection.UnregisterMsg((ushort)CmdID.NTF_EQUIP_FORGE, OnEquipForge);
            GameOnlineManager.MainConnection.UnregisterMsg((ushort)CmdID.NTF_EQUIP_ASSEMBLE, OnEquipAssemble);
        }

        //装备铸造
        public void ForgeEquip(uint roleID, bool isRole, byte pos, bool useMoney)
        {
            // Container type is 2 for an equip worn by a role and 1 for the bag, matching how
            // OnEquipForge reads m_bConType in the reply; m_bMakeSucc is 0 when paying with money
            // and 1 otherwise.
            CMD_EQUIP_FORGECS forge = new CMD_EQUIP_FORGECS();
            forge.m_dwObjectID = roleID;
            forge.m_bConType = (isRole) ? (byte)2 : (byte)1;
            forge.m_bConPos = pos;
            forge.m_bMakeSucc = (byte)((useMoney)?0:1);
            forge.Cmd = (ushort)CmdID.NTF_EQUIP_FORGE;
            GameOnlineManager.MainConnection.SendMsg(forge);
            // In one-key mode no wait state is shown, so repeated forges driven by ForgePanel are
            // not held behind it; otherwise UIMsgCenter.WaitForNetMsg shows the wait state.
            if (!EquipForge.Instance.ForgePanel.IsOneKey)
            {
                //显示loading界面
                UIMsgCenter.WaitForNetMsg(14011, 2f, 60f);
            }
        }
        //服务器返回铸造消息
        public void OnEquipForge(ref byte[] data, int msgLen)
        {
            // The reply names the forged equip by container type and slot: type 1 reads the bag
            // slot, and any other type reads a wear slot of the master player or, when the role ID
            // differs, of the buddy with that ID.
            CMD_EQUIP_FORGESC forgeResult = new CMD_EQUIP_FORGESC();
            forgeResult.Decode(ref data, 0, msgLen);
            
            PackModule.EquipObj equip = null;
            
            //为1装备为背包下的装备，否则为master或member下的装备
            if (forgeResult.m_bConType == 1)
                equip = Assets.Core.Module<ItemBag>.Instance.Container.GetObject(forgeResult.m_bConPos) as PackModule.EquipObj;
            else
            {
                Player player = Assets.Core.Module<CharacterManager>.Instance.MasterPlayer();
                if (player.RoleDynamicInfo.m_dwRoleID != forgeResult.m_dwObjectID)
                {
                    player = Assets.Core.Module<BuddyManager>.Instance.BuddyTeam.GetBuddyByRoleID(forgeResult.m_dwObjectID);
                    // An unknown buddy ID ends handling with an error log and leaves the equip
                    // level unchanged.
                    if (!player)
                    {
                        Debug.LogError("Equip forge, receive data error.");
                        return;
                    }
                }
                if(player != null)
                    equip = player.WearContainer.GetObject(forgeResult.m_bConPos) as PackModule.EquipObj;
            }
            // An empty slot, or a slot holding something other than an EquipObj, also stops here
            // before any level change or UI update.
            if (equip == null)
            {
                Debug.LogError("Equip forge, receive data error.");
                return;
            }
            // Result 0 is success; any other value takes the failure path.
            if (forgeResult.m_bResult == 0)
            {
                UIMsgCenter.Notify(equip.Data.name +Localization.GetString("equip_forgesuccess"), false);
                // The local level is advanced by one instead of being re-read from the server, so
                // views refreshed below already show the new level.
                equip.Level = (byte)(equip.Level+1);

                
                if (EquipForge.Instance != null)
                {
                    //显示成功特效
                    EquipForge.Instance.ForgePanel.ShowEffect();
                    EquipForge.Instance.RefreshEquip(equip);
                    // In one-key mode, reaching the max forge level moves the selection to the
                    // next item before ForgeSuccess is reported to the panel.
                    if (EquipForge.Instance.ForgePanel.IsOneKey)
                    {
                        if (EquipForge.Instance.ForgePanel.IsMaxForgeLevel())
                            EquipForge.Instance.ForgePanel.SelectNextItem();
                        EquipForge.Instance.ForgePanel.ForgeSuccess();
                    }
                }
                AudioManager.Instance.PlayEffect("E4", false, 1f, 1f);
            }
            else
            {
                //制造失败返回服务器结果
                if (EquipForge.Instance != null && EquipForge.Instance.ForgePanel.IsOneKey)
                    EquipForge.Instance.ForgePanel.ForgeFalse();
                // The warning quotes 70% of the money cost for the equip's current level and rank,
                // truncated; e.g. a cost of 1001 gives (int)700.7 = 700, which ShortenNumberString
                // then formats.
                int value = (int)(GetForeMoney(equip.Level, (byte)equip.EquipBaseData.rank) * 0.7f);
                UIMsgCenter.Warning(equip.Data.name + Localization.GetString("equip_forgefail")+ DRAVEVANHelper.ShortenNumberString((uint)value) );
                AudioManager.Instance.PlayEffect("E5", false, 1f, 1f);
                //刷新显示
                if (EquipForge.Instance != null)
                    EquipForge.Instance.RefreshEquip(equip);
            }

        }

        #endregion

        #region 装备组装
        //装备组装
        public void AssembelEquip(uint equipID, uint roleID,byte bagType, byte equipPos, byte consumeType, uint drawingID, uint drawingPos)
        {
            // Sends the fields exactly as given: container type and slot of the base equip,
            // whether gold replaces materials, and the drawing's ID and position. Unlike
            // ForgeEquip, no wait state is shown.
            CMD_EQUIP_ASSEMBLECS assemble = new CMD_EQUIP_ASSEMBLECS();
            assemble.m_dwBaseEquipID = equipID;
            assemble.m_dwRoleID = roleID;
            assemble.m_bConType = bagType;
            assemble.m_bConPos = equipPos;
            assemble.m_bIsConsumeGold = consumeType;
            assemble.m_dwAssembleID = drawingID;
            assemble.m_dwAssemblePos = drawingPos;
            assemble.Cmd = (ushort)CmdID.NTF_EQUIP_ASSEMBLE;
            GameOnlineManager.MainConnection.SendMsg(assemble);
        }
        //服务器返回组装消息
        public void OnEquipAssemble(ref byte[] data, int msgLen)
        {
            CMD_EQUIP_ASSEMBLESC result = new CMD_EQUIP_ASSEMBLESC();
            result.Decode(ref data, 0, msgLen);
            uint drawingId = result.m_dwAssembleID;
            uint drawingPos = result.m_dwAssemblePos;

            // Result 0 refreshes the assembly view and its teach panel, and codes 2, 3 and 4 only
            // show their notice; any other code shows nothing.
            if (result.m_bResult == 0)
            {
                UIMsgCenter.Notify(Localization.GetString("assemble_notifysuccess"), false);
                //刷新组装界面
                EquipAssemble.Instance.RefreshView();
                //刷新当前的
                EquipAssemble.Instance.RefeshTeach();
            }
            else if(result.m_bResult == 2)
            {
                UIMsgCenter.Notify(Localization.GetString("assemble_notifygold"), false);
            }
            else if (result.m_bResult == 3)
            {
                UIMsgCenter.Notify(Localization.GetString("assemble_notifymaterial"), false);
            }            
            else if (result.m_bResult == 4)
            {
                //合成时间限制
                UIMsgCenter.Notify(Localization.GetString("assemble_notifytimelimit"), false);
            }
        }
        /// <summary>
        /// Fires change events on the role shown in CharactorView, on its wear container and on the
        /// bag container so listeners redraw.
        /// </summary>
        void RefreshCharactorInfo()
        {
            //刷新人物面板
            Player player = CharactorView.Instance.GetCurrentRole();
            player.FireChangeEvent();
            player.WearContainer.FireChangeEvent();
            Assets.Core.Module<ItemBag>.Instance.Container.FireChangeEvent();
        }
        #endregion

        #region 装备强化
        //装备等级限制
        public bool CheckLevel(PackModule.ItemObj objt)
        {
            // Returns true when the master player's CONSTANT.Version attribute is at least the
            // item's levelLimit; equal values pass, e.g. 30 against a limit of 30.
            Player host = Assets.Core.Module<CharacterManager>.Instance.MasterPlayer();
            int level = (int)host.GetAttribute(CONSTANT.Version);
            int lv = (int)objt.Data.levelLimit;
            if (level >= lv)
                return true;
            return false;
        }

        #endregion

        #region 组装表
        //读数据
        public DataManager<EquipAssembleData> _equipAssembleData = new DataManager<EquipAssembleData>();

        public EquipAssembleData GetAssembleData(short ID)
        {
            // Returns null when no recipe exists for the ID or the stored row is not
            // EquipAssembleData.
            return _equipAssembleData.GetData(ID) as EquipAssembleData;
        }

        public PackModule.PackObject GetAssembleEquipData(ItemData item, bool para)
        {
            // When para is true, this builds the pre-assembly equip from preID, and when false,
            // the result equip from postID, passing 0 as the second CreatePackObj argument. A null
            // item or a missing recipe gives null.
            PackModule.PackObject key = null;
            if (item != null)
            {
                EquipAssembleData data = _equipAssembleData.GetData(item.ID) as EquipAssembleData;
                if (data != null)
                {
                    //根据参数返回组装前装备或者组装后的装备
                    if (para)
                        key = Assets.Core.Module<PackObjManager>.Instance.CreatePackObj((short)data.preID, 0);
                    else
                        key = Assets.Core.Module<PackObjManager>.Instance.CreatePackObj((short)data.postID, 0);
                }
            }
            return key;
        }
        public PackModule.PackObject GetAssembleEquipData(ItemObj item, bool para)
        {
            // Works the same way as the ItemData overload but reads item.Data.ID directly, so item
            // must not be null.
            EquipAssembleData data = _equipAssembleData.GetData(item.Data.ID) as EquipAssembleData;
            PackModule.PackObject key = null;
            if (data != null)
            {
                //根据参数返回组装前装备或者组装后的装备
                if (para)
                    key = Assets.Core.Module<PackObjManager>.Instance.CreatePackObj((short)data.preID, 0);
                else
                    key = Assets.Core.Module<PackObjManager>.Instance.CreatePackObj((short)data.postID, 0);
            }
            return key;
        }

        //返回元宝替换道具的消耗
        public int GetGoldConsume(ItemObj obj, int shortNumber)
        {
            // Gold needed to replace shortNumber missing units: goldReplace per unit times the
            // count, e.g. 5 × 3 = 15. A null object or a missing item row gives 0.
            int value = 0;
            if(obj != null)
            {
                ItemData data = _itemData.GetData(obj.Data.ID) as ItemData;
                if (data != null)
                {
                    value = data.goldReplace * shortNumber;
                }
            }
            return value;
        }

        //返回当前可合成的装备列表合成
        public List<PackModule.EquipObj> GetDrawingEquips(PackModule.PackObjContainer container)
        {
            List<PackModule.EquipObj> retList = new List<PackModule.EquipObj>();

            // Keeps, in container order, only the EquipObj entries for which at least one usable
            // drawing exists.
            foreach (PackModule.PackObject packObj in container.Objects)
            {
                PackModule.EquipObj equip = packObj as PackModule.EquipObj;
                if (equip != null && CheckAssembleEnable(equip))
                    retList.Add(equip);
            }
            return retList;
        }

        //检查是否可以合成
        private bool CheckAssembleEnable(PackModule.EquipObj equip)
        {
            // Collects each bag drawing that passes CheckLevel and whose recipe preID equals this
            // equip's ID; with at least one match, the answer comes from CheckTimeLimit, and with
            // none it stays false.
            List<PackModule.ItemObj> items = new List<PackModule.ItemObj>();
            bool retBool = false;
            if (equip != null)
            {
                List<PackModule.ItemObj> tempList = Assets.Core.Module<ItemBag>.Instance.GetDrawingDict();
                foreach (PackModule.ItemObj obj in tempList)
                {
                    bool key = Assets.Core.Module<EquipManager>.Instance.CheckLevel(obj);
                    if (key == true)
                    {
                        if (Assets.Core.Module<EquipManager>.Instance.GetAssembleData(obj.Data.ID) != null)
                        {
                            if (equip.Data.ID == Assets.Core.Module<EquipManager>.Instance.GetAssembleData(obj.Data.ID).preID)
                            {
                                retBool = true;
                                items.Add(obj);
                            }
                        }
                    }
                }
                if (items.Count > 0)
                    retBool = CheckTimeLimit(items);
            }
            return retBool;
        }

        private bool CheckTimeLimit(List<PackModule.ItemObj> drawings)
        {
            PackModule.ItemObj timeLimit = null;
            // Returns true at the first time-flagged drawing for which CheckItemTime returns
            // false. Otherwise it returns true if any drawing has no time flag. So the result is
            // false only when every drawing is time-flagged and CheckItemTime returns true for
            // each.
            foreach(PackModule.ItemObj obj in drawings)
            {
                if (obj.TimeFlag == 1)
                {
                    if (!Assets.Core.Module<ItemBag>.Instance.CheckItemTime(obj))
                    {
                        timeLimit = obj;
                        return true;
                    }
                }
            }
            if(timeLimit == null)
            {
                foreach(PackModule.ItemObj obj in drawings)
                {
                    if(obj.TimeFlag != 1)
                    {
                        timeLimit = obj;
                        break;
                    }
                }
            }
            return (timeLimit != null) ? true : false;
        }


        #endregion

        #region 装备提示
        //装备铸造提示
        public void HintForgeEquip()
        {
            //装备栏位
            Player host = Assets.Core.Module<CharacterManager>.Instance.MasterPlayer();
            // Slots are searched in a fixed order: master player's wear container, each buddy's
            // wear container, then the bag.
            List<Player> members = Assets.Core.Module<BuddyManager>.Instance.BuddyTeam.GetBuddys();
            List<PackModule.PackObjContainer> containerList = new List<PackModule.PackObjContainer>();
            containerList.Add(host.WearContainer);
            for (int i = 0; i < members.Count; i++)
            {
                containerList.Add(members[i].WearContainer);
            }
            containerList.Add(Assets.Core.Module<ItemBag>.Instance.Container);
            //查找背包栏位关于装备铸造提示
            uint copper = host.GetAttribute(CONSTANT.LIFEATT_COPPER);
            for (int j = 0; j < containerList.Count; j++)
            {
                PackModule.PackObjContainer originList = containerList[j];
                for (int k = 0; k < originList.Capacity; k++)
                {
                    //搜索库中是否有装备并且是否满足强化
                    PackModule.EquipObj equip = originList.GetObject(k) as PackModule.EquipObj;
                    // An equip qualifies when it is below its maxForgeLevel and the money for the
                    // next level at its rank does not exceed the player's copper; e.g. level 4 of
                    // max 10 checks GetForeMoney(5, rank) against copper.
                    if (equip != null && equip.Level < equip.EquipBaseData.maxForgeLevel)
                    {
                        //铜钱是否满足
                        if((int)GetForeMoney((short)(equip.Level + 1), (byte)equip.EquipBaseData.rank) <= (long)copper)
                        {
                            // The first qualifying equip raises client message 5 and ends the
                            // search, so at most one hint is sent per call.
                            Assets.Core.Module<MessageModule.MessageModule>.Instance.OnClient(5);
                            return;
                        }
                    }                    
                }
            }
        }

        //装备组装提示
        public void HintAssembleEquip(PackModule.PackObject obj)
        {
            // The scan depends on what was passed: an item of type 6, an item of type 5, or an
            // equip. Items of other types do nothing.
            PackModule.ItemObj item = obj as PackModule.ItemObj;
            if (item != null)
            {
                //如果是材料
                if (item.Data.type == 6)
                {
                    PackModule.ItemObj itemObj = item;
                    Player host = Assets.Core.Module<CharacterManager>.Instance.MasterPlayer();
                    List<Player> members = Assets.Core.Module<BuddyManager>.Instance.BuddyTeam.GetBuddys();
                    List<PackModule.PackObjContainer> containerList = new List<PackModule.PackObjContainer>();
                    containerList.Add(Assets.Core.Module<ItemBag>.Instance.Container);
                    containerList.Add(host.WearContainer);
                    for (int i = 0; i < members.Count; i++)
                    {
                        containerList.Add(members[i].WearContainer);
                    }
                    //可合成装备
                    for(int i = 0; i < containerList.Count; i++)
                    {
                        // For type 6, the passed item itself is given to CheckAndHint as the
                        // drawing and tried against each assemblable equip in the bag, then the
                        // master player, then each buddy.
                        List<PackModule.EquipObj> retList = GetDrawingEquips(containerList[i]);
                        for (int j = 0; j < retList.Count; j++)
                        {
                            //是否满足条件
                            if (CheckAndHint(itemObj, retList[j]))
                                return;
                        }
                    }
                   
                }
                else if (item.Data.type == 5)
                {
                    PackModule.ItemObj itemObj = item;
                    //检查背包中合成的装备
                    List<PackModule.ItemObj> drawList = Assets.Core.Module<ItemBag>.Instance.GetDrawingDict();
                    for (int i = 0; i < drawList.Count; i++ )
                    {
                        // For type 5, each bag drawing whose recipe lists this item in any of its
                        // six material slots is tried against the bag equip that has the recipe's
                        // preID.
                        EquipAssembleData data = Assets.Core.Module<EquipManager>.Instance.GetAssembleData(drawList[i].Data.ID);
                        if (data != null)
                        {
                            if ((int)itemObj.Data.ID == data.material1ID
                                || (int)itemObj.Data.ID == data.material2ID
                                || (int)itemObj.Data.ID == data.material3ID
                                || (int)itemObj.Data.ID == data.material4ID
                                || (int)itemObj.Data.ID == data.material5ID
                                || (int)itemObj.Data.ID == data.material6ID)
                            {
                                //匹配原始材料
                                PackModule.EquipObj equipObj = Assets.Core.Module<ItemBag>.Instance.GetPackObjectByID(data.preID) as PackModule.EquipObj;
                                if (equipObj != null)
                                {
                                    if (CheckAndHint(drawList[i], equipObj))
                                        return;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                //装备
                PackModule.EquipObj equip = obj as PackModule.EquipObj;
                if (equip != null)
                {
                    // An equip is tried against each drawing in the bag until one recipe matches
                    // it with enough materials.
                    List<PackModule.ItemObj> drawList = Assets.Core.Module<ItemBag>.Instance.GetDrawingDict();
                    for (int i = 0; i < drawList.Count; i++)
                    {
                        //是否满足条件
                        if (CheckAndHint(drawList[i], equip))
                            return;
                    }
                }
            }
        }
        //装备 材料对应
        private bool CheckAndHint(PackModule.ItemObj drawing, PackModule.EquipObj equip)
        {
            // Raises the hint only when the recipe's preID is this equip and all six material
            // slots are covered; the && chain stops at the first material that falls short.
            EquipAssembleData data = Assets.Core.Module<EquipManager>.Instance.GetAssembleData(drawing.Data.ID);
            if (data != null)
            {
                if (equip.Data.ID == data.preID && MaterialEnough(data.material1ID, data.material1Count) && MaterialEnough(data.material2ID, data.material2Count) && MaterialEnough(data.material3ID, data.material3Count) && MaterialEnough(data.material4ID, data.material4Count) && MaterialEnough(data.material5ID, data.material5Count) && MaterialEnough(data.material6ID, data.material6Count))
                {
                    Assets.Core.Module<MessageModule.MessageModule>.Instance.OnClient(5);
                    return true;
                }
            }
            return false;
        }

        //材料是否充足
        private bool MaterialEnough(int id, int count)
        {
            // Material ID 0 marks an unused slot and passes. Otherwise the bag item with that ID
            // must hold at least count units, e.g. 3 owned against 5 needed fails.
            if (id != 0)
            {

                PackModule.ItemObj item = Assets.Core.Module<ItemBag>.Instance.GetItemByID(id);
                if (item == null || item.Count < count)
                    return false;
            }
            return true;
            
        }
        #endregion

        //组装界面是否显示 合成表中有该装备
        public bool CanAssembleUIOpen()
        {
            // Returns true at the first container holding an assemblable equip, checking the
            // master player, then buddies, then the bag; false when none holds one.
            Player host = Assets.Core.Module<CharacterManager>.Instance.MasterPlayer();
            //主角
            List<PackModule.EquipObj> equips = Assets.Core.Module<EquipManager>.Instance.GetDrawingEquips(host.WearContainer);
            if (equips.Count > 0)
                return true;

            //队员
            List<Player> members = Assets.Core.Module<BuddyManager>.Instance.BuddyTeam.GetBuddys();
            List<PackModule.EquipObj> mEquips = null;
            foreach (Player player in members)
            {
                mEquips = Assets.Core.Module<EquipManager>.Instance.GetDrawingEquips(player.WearContainer);
                if(mEquips.Count >0)
                    return true;
            }
            //背包
            PackModule.PackObjContainer bagPack = Assets.Core.Module<ItemBag>.Instance.Container;
            List<PackModule.EquipObj> bEquips = Assets.Core.Module<EquipManager>.Instance.GetDrawingEquips(bagPack);
            if (bEquips.Count > 0)
                return true;
            return false;
        }

        public void BindWarpHandler()
        {
            // Subscribes WarpHandle and clears both navigation flags so an earlier NavingToMap
            // cannot open the assembly block. Each call adds the handler again, so calls are
            // balanced with UnbindWarpHandler.
            Assets.Core.Module<WorldmapModule>.Instance.warpHandle += WarpHandle;

            NavingToMap = false;
            Naving = false;
        }

        public void UnbindWarpHandler()
        {
            Assets.Core.Module<WorldmapModule>.Instance.warpHandle -= WarpHandle;
        }

        private void WarpHandle(uint result, uint mapId)
        {
            // Opens the EquipAssemble block only for a warp with result 0 into the main city while
            // NavingToMap is set on the shared instance.
            if (result == 0u && mapId == Assets.Core.Module<WorldmapModule>.Instance.MainCity.Id
                && Assets.Core.Module<EquipManager>.Instance.NavingToMap)
            {
                //寻路到达
                MainUI.Instance.ShowUIBlock("EquipAssemble", true);
            }
        }
    }
}
