/*
 * Represents a consumable or gift item held in a pack and carries out its use. Use calls CanUse,
 * which checks item type, VIP and level requirements and currency caps and may show prompts, then
 * calls RealUse, which dispatches on type. Gift types may first ask to confirm a paid open, then
 * send a single-use or ten-use command to the server. Type 6 opens the equipment assembly UI.
 * After each send, HintEffect shows a local notice of what the item grants, based on useEffectType
 * and useEffect. The static flag UITextTip.payTen is shared state: it selects the ten-use path and
 * the ×10 notice amounts, and it is cleared once consumed.
 */
using System;
using System.Text;
using UnityEngine;
using Assets.Core;
using Assets.Core.Helper;
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.ChatModule;
using Assets.GameLogic.GameModules.EquipModule;
using Assets.GameLogic.GameModules.GameOnlineModule;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.ItemBagModule;
using Assets.GameLogic.GameModules.VIPModule;

namespace Assets.GameLogic.GameModules.PackModule
{
    public class ItemObj : PackObject
    {
        /// <summary>
        /// Stack size. GetTipText multiplies the sell price by it, and PackObjContainer sums it
        /// when counting items.
        /// </summary>
        public byte Count { get; set; }
        /// <summary>
        /// A non-zero value marks a timed item. StartTime + AllTime gives the expiry shown in the
        /// tooltip.
        /// </summary>
        public int TimeFlag { get; set; }
        public int StartTime { get; set; }
        public int AllTime { get; set; }

        /// <summary>
        /// Only types 2, 3, 6 and 8 can pass. useEffectType 17 never passes here: it preselects
        /// this item in ItemUseView, opens ItemUseUI and returns false, so the use is triggered
        /// from that view. Later checks only run while bUse is still true.
        /// </summary>
        bool CanUse()
        {
            bool bUse = Data.type == 2 || Data.type == 3 || Data.type == 6 || Data.type == 8;
            if (Data.useEffectType == 17)
            {
                ItemUseView.defaultItemID = this.Data.ID;
                MainUI.Instance.ShowUIBlock( "ItemUseUI", true );
                bUse = false;
            }
            if (bUse)
            {
                if (!CheckEmptyCount())
                {
                    UIMsgCenter.Notify(Localization.GetString("bag_full"), false);
                    bUse = false;
                }
                else if (Data.vipLimit >  0)
                {
                    int vipLevel = (int)Module<CharacterManager>.Instance.MasterPlayer().GetAttribute(CProto.CONSTANT.LIFEATT_VIP);
                    if (vipLevel < Data.vipLimit)
                    {
                        bUse = false;

                        VIPInfo  info = Module<VIPManager>.Instance.NextVipInfo;
                        // The prompt shows how much recharge is still needed for the next VIP
                        // level. For example, levelRequest 500 and CurrentRecharge 320 show 180.
                        // Answering YES opens Recharge through EnsureCharge.
                        int  diffValue = info.BasData.levelRequest - Module<VIPManager>.Instance.CurrentRecharge;
                        UIMsgCenter.MsgBox(string.Format(Localization.GetString("notify_novipcharge"), diffValue), UIMsgBox.ButtonType.YESNO, EnsureCharge, null, null, null, null);
                    }
                }
                else
                {
                    // These checks do not return early, so an item that fails both the level check
                    // and a cap shows both notices.
                    int level = (int)Module<CharacterManager>.Instance.MasterPlayer().GetAttribute(CProto.CONSTANT.Version);
                    if (level < this.Data.levelLimit)
                    {
                        UIMsgCenter.Notify(string.Format(Localization.GetString("notify_nolevel"), this.Data.name), false);
                        bUse = false;
                    }
                    if (Data.useEffectType == 4)
                    {
                        uint hasmoney = Module<CharacterManager>.Instance.MasterPlayer().GetAttribute(CProto.CONSTANT.LIFEATT_GOLD);
                        // The sum is taken in long so adding gold and useEffect cannot wrap. Use
                        // is refused above 2,100,000,000: for example, holding 2,099,999,000 and
                        // gaining 5,000 is refused.
                        if ((((long)hasmoney) + (long)(this.Data.useEffect)) > 2100000000L)
                        {
                            UIMsgCenter.Notify(string.Format(Localization.GetString("notify_money_toomuch"), this.Data.name), false);
                            bUse = false;
                        }
                    }
                    // Copper uses the same cap as gold, for items whose useEffectType is 5.
                    if( Data.useEffectType == 5)
                    {
                        uint hasCoin = Module<CharacterManager>.Instance.MasterPlayer().GetAttribute(CProto.CONSTANT.LIFEATT_COPPER);
                        if ((((long)hasCoin) + (long)(this.Data.useEffect)) > 2100000000L)
                        {
                            UIMsgCenter.Notify(string.Format(Localization.GetString("notify_money_toomuch"), this.Data.name), false);
                            bUse = false;
                        }
                    }
                }
            }
           
            return bUse;
        }
        /// <summary>
        /// Callback shared by the recharge prompts; only a YES answer opens the Recharge UI.
        /// </summary>
        void EnsureCharge(UIMsgBox.Result result)
        {
            if (result.ResultID == UIMsgBox.ResultType.YES)
            {
                MainUI.Instance.ToggleUIBlock("Recharge");
            }
        }

       /// <summary>
       /// Callback for the paid-gift confirmation. On YES it stores the inverse of the checkbox as
       /// the hint setting for this cost, so ticking the box stops later prompts for the same cost.
       /// It then calls UseItem, the single-use path.
       /// </summary>
       void EnsureOpenGift(UIMsgBox.Result result)
        {
            if (result.ResultID == UIMsgBox.ResultType.YES)
            {
                GiftItemData giftData = Module<PackObjManager>.Instance.GetGiftItemData(this.Data.ID);
                if (giftData != null && giftData.cost == (int)GameDefines.CostItemType.ITEM_COST_MONEY)
                {
                    Module<GameSettingModule.GameSettingModule>.Instance.SetGiftItemHint(giftData.costCystalCount, !result.Checked);
                }
                UseItem();
            }
        }

        bool CheckEmptyCount()
        {
            return true;
        }

        int CheckItem(int id, int count)
        {
            if (id > 0 && count > 0)
            {
                return 1;
            }
            return 0;
        }
       /// <summary>
       /// Public entry point: CanUse handles validation and prompts, then RealUse runs. RealUse is
       /// public too and does not repeat these checks.
       /// </summary>
       public void Use()
       {

           bool  bUse = CanUse();
           if (bUse)
           {
               RealUse();
           }
       }

       public void RealUse()
       {
           // Types outside 2, 3, 6 and 8 do nothing here.
           switch (Data.type)
           {
               case 2:
               case 3: // 礼包
               case 8:
                   {
                       GiftItemData giftData = Module<PackObjManager>.Instance.GetGiftItemData(this.Data.ID);
                       // Gifts that cost currency ask first unless the hint is off for this cost.
                       // The break leaves the switch, and the use then goes on only from
                       // EnsureOpenGift.
                       if (giftData != null && giftData.cost == (int)GameDefines.CostItemType.ITEM_COST_MONEY)
                       {
                           bool  bHintAble = Module<GameSettingModule.GameSettingModule>.Instance.GetGiftItemHint(giftData.costCystalCount);
                           if (bHintAble)
                           {
                               UIMsgCenter.MsgBox(string.Format(Localization.GetString("notify_giftitemcost"), giftData.costCystalCount), UIMsgBox.ButtonType.YESNO_CHECK, EnsureOpenGift, null, null, null, null);
                               break;
                           }
                       }
						   
					   // 是否十连抽
                       if (Data.useTenItems == 0 || (Data.useTenItems == 1 && !UITextTip.payTen))
                       {
                           // A single use is sent when the item has no ten-use option or payTen is
                           // not set.
                           Debug.Log("使用一个礼包");
                           UseItem();
                       }
					   else if(Data.useTenItems == 1 && UITextTip.itemNumberTen >= 10 && UITextTip.payTen == true)
					   {
						   // The ten-use path needs useTenItems 1, payTen set and
						   // UITextTip.itemNumberTen of at least 10. If payTen is set with fewer
						   // than 10, neither branch runs and nothing is sent. payTen is cleared
						   // afterwards even if UseItemTen stopped at its money check.
						   Debug.Log("使用十个礼包");
						   UseItemTen();
						   UITextTip.payTen = false;
					   }
					   						   
                   }
                   break;
               case 6:
                   {
                       // For drawing items, the entrance, open type and current drawing are set on
                       // EquipManager before EquipAssemble is toggled, so that view reads this
                       // item.
                       bool isLevelOk = Module<EquipManager>.Instance.CheckLevel(this);
                       if (isLevelOk)
                       {
                           EquipManager equip = Module<EquipManager>.Instance;
                           equip.Entrance = EquipManager.EntranceType.Bag;
                           equip.CurrentOpenType = EquipAssembleView.OpenType.bag;
                           equip.CurrentDrawing = this;
                           MainUI.Instance.ToggleUIBlock("EquipAssemble");
                       }
                       else
                       {
                           UIMsgCenter.Notify(Localization.GetString("tactics_level"), false);
                       }
                   }
                   break;
           }
       }

        
        void UseItem()
        {
            // A gift that costs currency needs gold of at least costCystalCount. Otherwise a
            // recharge prompt appears and nothing is sent.
            int hasmoney = (int)Module<CharacterManager>.Instance.MasterPlayer().GetAttribute(CProto.CONSTANT.LIFEATT_GOLD);
            GiftItemData giftData = Module<PackObjManager>.Instance.GetGiftItemData(this.Data.ID);
            if (giftData != null && giftData.cost == (int)GameDefines.CostItemType.ITEM_COST_MONEY && hasmoney < giftData.costCystalCount)
            {
                UIMsgCenter.MsgBox(Localization.instance.Get("consume_notifynomoney"), UIMsgBox.ButtonType.YESNO, EnsureCharge, null, null, null, null);
                return;
            }
            CProto.CMD_PACKOBJ_USECS cmd = new CProto.CMD_PACKOBJ_USECS();
            cmd.Cmd = (UInt16)CProto.CmdID.NTF_PACKOBJ_USE;
            // The server is told which slot to use through Pos, with a count of 1.
            cmd.m_bPos = this.Pos;
            cmd.m_bNum = 1;

            // For useEffectType 17, the role selected in ItemUseView becomes the target object ID.
            // Without the view or a selection, m_dwObjectID is not set here.
            if (ItemUseView.Instance != null && Data.useEffectType == 17)
            {
                Player player = ItemUseView.Instance.roleList.GetSelectPlayer();
                if (player != null)
                {
                    cmd.m_dwObjectID = player.GetRoleID();
                    Debug.LogError("PLAYER ID====> " + player.GetRoleID());
                }
            }

            GameOnlineManager.MainConnection.SendMsg(cmd);
            // Notices are shown as soon as the command is sent, not on a server reply.
            HintEffect();
            HintGift();
        }

        /// <summary>
        /// Runs the same money check and target selection as UseItem, but sends NTF_PACKOBJ_USE_TEN
        /// with a count of 10.
        /// </summary>
        void UseItemTen()
        {
            int hasmoney = (int)Module<CharacterManager>.Instance.MasterPlayer().GetAttribute(CProto.CONSTANT.LIFEATT_GOLD);
            GiftItemData giftData = Module<PackObjManager>.Instance.GetGiftItemData(this.Data.ID);
            if (giftData != null && giftData.cost == (int)GameDefines.CostItemType.ITEM_COST_MONEY && hasmoney < giftData.costCystalCount)
            {
                UIMsgCenter.MsgBox(Localization.instance.Get("consume_notifynomoney"), UIMsgBox.ButtonType.YESNO, EnsureCharge, null, null, null, null);
                return;
            }
            CProto.CMD_PACKOBJ_USE_TENCS cmd = new CProto.CMD_PACKOBJ_USE_TENCS();
            cmd.Cmd = (UInt16)CProto.CmdID.NTF_PACKOBJ_USE_TEN;
            cmd.m_bPos = this.Pos;
            cmd.m_bNum = 10;

            if (ItemUseView.Instance != null && Data.useEffectType == 17)
            {
                Player player = ItemUseView.Instance.roleList.GetSelectPlayer();
                if (player != null)
                {
                    Debug.LogError("PLAYER ID====> " + player.GetRoleID());
                    cmd.m_dwObjectID = player.GetRoleID();
                }
            }

            GameOnlineManager.MainConnection.SendMsg(cmd);
            HintEffect();
            HintGift();
        }

       /// <summary>
       /// Shows a local notice for each listed useEffectType, with useEffect as the amount. Type 0
       /// and any unlisted types show nothing.
       /// </summary>
       void HintEffect()
        {
            if (Data.useEffectType == 0) // 无效
            {
                return;
            }
            switch (this.Data.useEffectType)
            {
                case (int)GameDefines.ItemType.ITEM_TYPE_SP:
                    {
						// For SP, ticket and risk items, a set payTen multiplies the amount by 10
						// and is cleared here. For example, useEffect 50 shows 500.
						if(UITextTip.payTen == true)
						{
							UIMsgCenter.Notify(string.Format(Localization.GetString("notify_getsp"), Data.useEffect*10), false);
							UITextTip.payTen = false;
						}
						else
						{
							UIMsgCenter.Notify(string.Format(Localization.GetString("notify_getsp"), Data.useEffect), false);
						}                                                
                    }
                    break;
                case (int)GameDefines.ItemType.ITEM_TYPE_STEP:
                    {
                        UIMsgCenter.Notify(string.Format(Localization.GetString("notify_getfour"), Data.useEffect), false);
                    }
                    break; 
                case (int)GameDefines.ItemType.ITEM_TYPE_TICKET: // 金券
                    {
						if(UITextTip.payTen == true)
						{
							UIMsgCenter.Notify(string.Format(Localization.GetString("notify_gettiket"), Data.useEffect*10), false);
							UITextTip.payTen = false;
						}
						else
						{
							UIMsgCenter.Notify(string.Format(Localization.GetString("notify_gettiket"), Data.useEffect), false);
						}
                    }
                    break;
                case (int)GameDefines.ItemType.ITEM_TYPE_GOLD: // 钻石
                    {
                        UIMsgCenter.Notify(string.Format(Localization.GetString("notify_getgold"), Data.useEffect), false);
                    }
                    break;
                case (int)GameDefines.ItemType.ITEM_TYPE_COIN:
                    {
                        UIMsgCenter.Notify(string.Format(Localization.GetString("notify_getcoin"), Data.useEffect), false);
                    }
                    break;
                case (int)GameDefines.ItemType.ITEM_TYPE_RISK:
                    {
						if(UITextTip.payTen == true)
						{
							UIMsgCenter.Notify(string.Format(Localization.GetString("notify_getrisk"), Data.useEffect*10), false);
							UITextTip.payTen = false;
						}
						else
						{
							UIMsgCenter.Notify(string.Format(Localization.GetString("notify_getrisk"), Data.useEffect), false);
						}
                    }
                    break;
                case (int)GameDefines.ItemType.ITEM_TYPE_EXP:
                    {
                        UIMsgCenter.Notify(string.Format(Localization.GetString("notify_getexp"), Data.useEffect), false);
                    }
                    break;
                case (int)GameDefines.ItemType.ITEM_TYPE_SOUL:
                    {
                        UIMsgCenter.Notify(string.Format(Localization.GetString("notify_getsoul"), Data.useEffect), false);
                    }
                    break;
                case (int)GameDefines.ItemType.ITEM_TYPE_SOULCOIN:
                    {
                        UIMsgCenter.Notify(string.Format(Localization.GetString("notify_getsoulcoin"), Data.useEffect), false);
                    }
                    break;
                case (int)GameDefines.ItemType.ITEM_TYPE_JULONG_FEAT:
                    {
                        UIMsgCenter.Notify(string.Format(Localization.GetString("notify_getjulong"), Data.useEffect), false);
                    }
                    break;
                case (int)GameDefines.ItemType.ITEM_TYPE_DADI_FEAT: // 大地功勋
                    {
                        UIMsgCenter.Notify(string.Format(Localization.GetString("notify_getdadi"), Data.useEffect), false);
                    }
                    break;
                case (int)GameDefines.ItemType.ITEM_TYPE_FEAT: // 功勋
                    {
                        UIMsgCenter.Notify(string.Format(Localization.GetString("notify_getfeat"), Data.useEffect), false);
                    }
                    break;
              
                case (int)GameDefines.ItemType.ITEM_TYPE_DRUG:
                    {
                        // Needs the ItemUseView instance, a selected role and drug data; if any is
                        // missing, no notice appears.
                        if (ItemUseView.Instance != null)
                        {
                            Player player = ItemUseView.Instance.roleList.GetSelectPlayer();
                            drugData data = Module<PackObjManager>.Instance.GetDrugData(this.Data.ID);
                            if (data != null && player != null)
                            {
                                int  str = data.StrengthAdd;
                                int  intel = data.IntelAdd;
                                int  skill = data.SkillAdd;

                                // Each gain is clamped to the room left below the role's maximum.
                                // For example, StrengthAdd 30 with 20 left shows 20.
                                uint leavestr = player.GetAttribute(CProto.CONSTANT.LIFEATT_STRENGTH_MAX) - player.GetAttribute(CProto.CONSTANT.OBJITEM);
                                if (str > leavestr)
                                    str = (int)leavestr;

                                uint leaveintel = player.GetAttribute(CProto.CONSTANT.LIFEATT_INTELLIGENCE_MAX) - player.GetAttribute(CProto.CONSTANT.OBJEQUIP);
                                if (intel > leaveintel)
                                    intel = (int)leaveintel;

                                uint leaveskill = player.GetAttribute(CProto.CONSTANT.LIFEATT_SKILL_MAX) - player.GetAttribute(CProto.CONSTANT.OBJTATTOO);
                                if (skill > leaveskill)
                                    skill = (int)leaveskill;

                                UIMsgCenter.Notify(string.Format(Localization.GetString("notify_add3d"), str, intel, skill), false);
                            }
                        }
                    }
                    break;

                case (int)GameDefines.ItemType.ITEM_TYPE_VIPEXP:
                    {
                        UIMsgCenter.Notify(string.Format(Localization.GetString("notify_getvipExp"), Data.useEffect), false);
                    }
                    break;

                case (int)GameDefines.ItemType.ITEM_TYPE_DESTINY:
                    {
                        UIMsgCenter.Notify(string.Format(Localization.GetString("notify_destinyStone"), Data.useEffect), false);
                    }
                    break;
            }
        }
        /// <summary>
        /// Reads reward slot itemIdx (1 to 15) of the gift record into itemId and count. An unknown
        /// gift id, or an index outside 1 to 15, leaves both ref arguments unchanged, so callers
        /// should preset them.
        /// </summary>
        public static void GetGiftItemIdAndCount(short id, int itemIdx, ref int itemId, ref int count)
        {
            GiftItemData data = Module<PackObjManager>.Instance.GetGiftItemData(id);
            if (data != null)
            {
                switch (itemIdx)
                {
                    case 1:
                        itemId = data.item1;
                        count = data.item1Count;
                        break;
                    case 2:
                        itemId = data.item2;
                        count = data.item2Count;
                        break;
                    case 3:
                        itemId = data.item3;
                        count = data.item3Count;
                        break;
                    case 4:
                        itemId = data.item4;
                        count = data.item4Count;
                        break;
                    case 5:
                        itemId = data.item5;
                        count = data.item5Count;
                        break;
                    case 6:
                        itemId = data.item6;
                        count = data.item6Count;
                        break;
                    case 7:
                        itemId = data.item7;
                        count = data.item7Count;
                        break;
                    case 8:
                        itemId = data.item8;
                        count = data.item8Count;
                        break;
                    case 9:
                        itemId = data.item9;
                        count = data.item9Count;
                        break;
                    case 10:
                        itemId = data.item10;
                        count = data.item10Count;
                        break;
                    case 11:
                        itemId = data.item11;
                        count = data.item11Count;
                        break;
                    case 12:
                        itemId = data.item12;
                        count = data.item12Count;
                        break;
                    case 13:
                        itemId = data.item13;
                        count = data.item13Count;
                        break;
                    case 14:
                        itemId = data.item14;
                        count = data.item14Count;
                        break;
                    case 15:
                        itemId = data.item15;
                        count = data.item15Count;
                        break;
                }
            }
        }
        void HintGift()
        { }
        /// <summary>
        /// Returns nothing. For a positive id and count it formats a notify_getgift hint from the
        /// count and the item's name, and shows it only while ItemBagView is open.
        /// </summary>
        public static void GetString(int id, int count)
        {
            if (id > 0 && count > 0)
            {
                string itemName = Module<PackObjManager>.Instance.GetItemData((short)id).name;
                string hint = string.Format(Localization.GetString("notify_getgift"), count, itemName);
                if (ItemBagView.Instance != null)
                {
                    ItemBagView.Instance.HintTips(hint);
                }
            }
        }

       /// <summary>
       /// Same type test as the drawing branch of RealUse.
       /// </summary>
       public bool  IsDrawing()
       {
           return Data.type == 6;
       }

       public override string GetTipText()
       {
           // The price shown is for the whole stack. For example, sellPrice 20 with Count 5 shows
           // 100.
           string izNameDescription = string.Format("[{0}]{1}\n\n[CC6600]{2}\n\n[FFCC00]{3} {4}", NGUITools.EncodeColor(GameDefines.QualityTextColor(this.Data.quality)), this.Data.name, this.Data.description, Localization.GetString("price"), this.Data.sellPrice*Count);
           string  strtimeerr = string.Empty;
           // Timed items get an expiry line. It shows the expired text when ItemBag reports the
           // time is over, and otherwise StartTime + AllTime formatted by
           // DRAVEVANHelper.GetNormalTime.
           if (TimeFlag != 0)
           {
               if (Module<ItemBag>.Instance.CheckItemTime(this))//是否超时
               {
                   strtimeerr = Localization.GetString("item_overtime_false");
               }
               else
               {
                   strtimeerr = DRAVEVANHelper.GetNormalTime((this.StartTime + AllTime).ToString());
               }

               izNameDescription = izNameDescription + "\n" + string.Format(Localization.GetString("item_overtime"), strtimeerr);
           }

           return izNameDescription;
       }
    }
}
