/*
 * Keeps the client's VIP state and runs its recharge flows over the main game connection. The
 * private constructor, reached through Module<VIPManager>.Instance, registers handlers for server
 * notifications and loads the VIP, salary and recharge tables. InitialInfoData then has to build
 * the per-level VIPInfo map before anything indexes it, and RefreshVipLevel re-reads the level,
 * recharge total and gift bits from the master player's attributes. OnProductInfo rebuilds
 * _productList from the server, and most order replies look their product id up in that list
 * before passing the reply's fields to a per-channel Buy method. Google Play purchases take two
 * round trips that share order data through static fields of TaiwanInterface, and charge notices
 * are forwarded to TalkingDataFacade and MATInterface.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using Assets.Core;
using Assets.Core.DataManager;
using Assets.Core.Helper;
using Assets.Core.Network;
using Assets.Core.PAL;
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.GameOnlineModule;
using Assets.Core.Log;
using Assets.GameLogic.GameModules.ArmyGroupModule;
using CProto;


namespace Assets.GameLogic.GameModules.VIPModule
{
    /// <summary>
    /// One instance is created through Module&lt;VIPManager&gt;; its handlers stay registered on
    /// GameOnlineManager.MainConnection until Dispose runs, so every notification listed in the
    /// constructor lands on this object for as long as it lives.
    /// </summary>
    public class VIPManager:System.IDisposable
    {
    
       /// <summary>
       /// Each table is loaded in the constructor. VipData and VipSalaryData rows are fetched by
       /// VIP level in InitialInfoData, while RechargeInfoData rows are fetched by 1-based position
       /// in CreateRechargeData.
       /// </summary>
       private DataManager<VipData> _vipDataMgr = new DataManager<VipData>();
       private DataManager<VipSalaryData> _vipSalaryDataMgr = new DataManager<VipSalaryData>();
       private DataManager<RechargeInfoData> _rechargeInfoDataMgr = new DataManager<RechargeInfoData>();

       /// <summary>
       /// Keyed by VIP level and filled for levels 0 through VipLevelCount by InitialInfoData.
       /// Every reader indexes the dictionary directly, so reading a level that was never added
       /// throws KeyNotFoundException rather than returning null.
       /// </summary>
       private Dictionary<Int16, VIPInfo> _vipInfos = new Dictionary<Int16, VIPInfo>();

       /// <summary>
       /// Raw bitmask read from the LIFEATT_VIP_GIFT attribute; CheckGiftState maps bit i to VIP
       /// level i + 1.
       /// </summary>
       private uint _giftState;

       //get salary state
       private bool _getSalary;


       /// <summary>
       /// Cleared at the start of every OnMol call.
       /// </summary>
       public List<CProto.MOLItem> molitem = new List<CProto.MOLItem>();
       public delegate void Molinfo(CProto.MOLItem[] item);

       /// <summary>
       /// Raised by SendMolInfoEvent once for each currency array decoded in OnMol.
       /// </summary>
       public event Molinfo Event_MolInfo;

       /// <summary>
       /// Set from the LIFEATT_VIP attribute in RefreshVipLevel. It is used as a key into
       /// _vipInfos, so it has to stay within 0..VipLevelCount for GetCurrentAndNextInfo,
       /// OnGetSalary and RefreshPanel to find an entry.
       /// </summary>
       public int CurrentVipLevel
       {
           get;
           set;
       }

       /// <summary>
       /// Assigned by GetCurrentAndNextInfo to the entry for CurrentVipLevel.
       /// </summary>
       public VIPInfo CurrentVipInfo
       {
           get;
           set;
       }

       /// <summary>
       /// Assigned by GetCurrentAndNextInfo to the entry one level up, or to the top level again
       /// when CurrentVipLevel is already VipLevelCount.
       /// </summary>
       public VIPInfo NextVipInfo
       {
           get;
           set;
       }

       /// <summary>
       /// Copied from the LIFEATT_CHARGE_GOLD attribute on each RefreshVipLevel call that finds a
       /// master player.
       /// </summary>
       public int CurrentRecharge
       {
           get;
           set;
       }

       /// <summary>
       /// Filled by CreateRechargeData with the saledescribe text of recharge row 1; an empty
       /// product list leaves it unchanged.
       /// </summary>
       public string DesStr
       {
           get;
           set;
       }

       /// <summary>
       /// Forwards to the shared Module&lt;VIPManager&gt; instance, which is the only way to reach
       /// the private constructor.
       /// </summary>
       public static VIPManager Instance
       {
           get { return Module<VIPManager>.Instance; }
       }

       /// <summary>
       /// Public and writable, and read by InitialInfoData, CheckGiftState, CheckSalaryState and
       /// GetCurrentAndNextInfo. _gifts below takes its length from this value once, when the
       /// instance is built, so a later change does not resize that array.
       /// </summary>
       public static int VipLevelCount = 11;
       /// <summary>
       /// Level passed to the most recent GetGift call. OnGetGift reads it to know which level the
       /// reply refers to, so a second GetGift sent before the first reply arrives overwrites the
       /// level the first reply will use.
       /// </summary>
       private int _giftLevel;

       /// <summary>
       /// Rebuilt from the server by OnProductInfo. The order-reply handlers compare reply product
       /// ids against RechargeShopProduct.ProductID here, so a reply for an id not in this list
       /// reaches no Buy method.
       /// </summary>
       private List<RechargeShopProduct> _productList = new List<RechargeShopProduct>();

       public List<RechargeShopProduct> ProductList
       {
           get { return _productList; }
       }

       private int[] _gifts = new int[VipLevelCount];


       #region Register Message

       /// <summary>
       /// Handlers are registered before the tables load, and InitialInfoData has to be called
       /// separately afterwards, because the level map is not built here.
       /// </summary>
       private VIPManager()
       {

           GameOnlineManager.MainConnection.RegisterMsg((Int32)CmdID.NTF_TRADE_MOL_WALLET_INFO, OnMol);
           GameOnlineManager.MainConnection.RegisterMsg((Int32)CmdID.NTF_TRADE_IAP, OnWarp);
           GameOnlineManager.MainConnection.RegisterMsg((Int32)CmdID.NTF_TRADE_IAP_INFO, OnProductInfo);

           GameOnlineManager.MainConnection.RegisterMsg((Int32)CmdID.NTF_BENEFIT_GIFT, OnGetGift);
           GameOnlineManager.MainConnection.RegisterMsg((Int32)CmdID.NTF_BENEFIT_VIP_DAILY, OnGetSalary);
           GameOnlineManager.MainConnection.RegisterMsg((Int32)CmdID.NTF_BENEFIT_SALARY_INFO, OnSalaryInfo);

           GameOnlineManager.MainConnection.RegisterMsg((Int32)CmdID.NTF_TRADE_91_ORDER, On91ProductOrder);
           GameOnlineManager.MainConnection.RegisterMsg((Int32)CmdID.NTF_TRADE_PP_ORDER, OnPPProductOrder);
           GameOnlineManager.MainConnection.RegisterMsg((Int32)CmdID.NTF_TRADE_IPAY_ORDER, OnIAppPayProductOrder);
           GameOnlineManager.MainConnection.RegisterMsg((Int32)CmdID.NTF_TRADE_MELVERO_ORDER, OnMelveRoProductOrder);

           GameOnlineManager.MainConnection.RegisterMsg((Int32)CmdID.NTF_TRADE_MOL_ORDER, OnMolOrder);
           GameOnlineManager.MainConnection.RegisterMsg((Int32)CmdID.NTF_TRADE_COMMON_ORDER, OnCommonOrder);

           GameOnlineManager.MainConnection.RegisterMsg((Int32)CmdID.NTF_TRADE_GPLAY_ORDER, OnGPlayOrder);
           GameOnlineManager.MainConnection.RegisterMsg((Int32)CmdID.NTF_TRADE_GPLAY_ORDER_CONFIRM, OnGPlayConfirm);

           GameOnlineManager.MainConnection.RegisterMsg((Int32)CmdID.NTF_CONSUMESTAT_CONSUME,OnConsumeStat);
           GameOnlineManager.MainConnection.RegisterMsg((Int32)CmdID.NTF_CONSUMESTAT_REWARD,OnConsumeReward);
           GameOnlineManager.MainConnection.RegisterMsg((Int32)CmdID.NTF_CONSUMESTAT_CHARGEOK,OnChargeOK);
		   
		   // The three tables are read into their managers here; the rows are looked up later by
		   // InitialInfoData and CreateRechargeData.
		   _vipDataMgr.Load("Data/VipData");
           _vipSalaryDataMgr.Load("Data/VipSalaryData");
           _rechargeInfoDataMgr.Load("Data/RechargeInfoData");
       }
       #endregion

       #region System Call and Udpate method

       /// <summary>
       /// Builds one VIPInfo per level from the VIP and salary tables, with both claim flags
       /// cleared, and then syncs with the master player through RefreshVipLevel. Levels are read
       /// back from the player attributes, so this must run before RefreshVipLevel, CheckGiftState
       /// or GetCurrentAndNextInfo can find their entries.
       /// </summary>
       public void InitialInfoData()
       {
            VipData vipData;
            VipSalaryData vipSalaryData;
            VIPInfo vipInfo;
            bool getVipGiftstate = false;
            bool getVipSalaryState = false;

            // The bound is inclusive and starts at 0, so with VipLevelCount = 11 the loop adds 12
            // entries, for levels 0 through 11; level 0 is what GetCurrentAndNextInfo reads for a
            // player with no VIP level.
            for (int i = 0; i <= VipLevelCount; i++)
            {
               vipData = _vipDataMgr.GetData((Int16)i) as VipData;
               vipSalaryData = _vipSalaryDataMgr.GetData((Int16)i) as VipSalaryData;

               // Both flags start false here; the real gift and salary states are applied later by
               // CheckGiftState and CheckSalaryState.
               getVipGiftstate = false;
               getVipSalaryState = false;

               vipInfo = new VIPInfo(getVipGiftstate,getVipSalaryState,vipData,vipSalaryData);

               AddDict((Int16)i, vipInfo);
           }

           // RefreshVipLevel fetches the master player again itself; this call relies on the map
           // just built, because it ends in GetCurrentAndNextInfo.
           Player player = Module<CharacterManager>.Instance.MasterPlayer();
           RefreshVipLevel(player);
       }
       #endregion

       /// <summary>
       /// Uses the indexer rather than Add, so calling InitialInfoData a second time replaces
       /// existing entries instead of throwing on duplicate keys.
       /// </summary>
       private void AddDict(Int16 level, VIPInfo info)
       {
           _vipInfos[level] = info;
       }

       /// <summary>
       /// Direct index, so an index outside the levels InitialInfoData added throws
       /// KeyNotFoundException.
       /// </summary>
       public VIPInfo GetVipInfo(Int16 index)
       {
           return _vipInfos[index];
       }

       /// <summary>
       /// Re-reads VIP level, recharge total and gift bits from the current master player, then
       /// asks the server for salary state. GetCurrentAndNextInfo runs even when no master player
       /// exists, in which case it uses whatever CurrentVipLevel already holds.
       /// </summary>
       public void RefreshVipLevel(Player player)
       {
           Player curPlayer = Module<CharacterManager>.Instance.MasterPlayer();
           if (curPlayer != null)
           {
               int level = (int)curPlayer.GetAttribute(CONSTANT.LIFEATT_VIP);

               // The level event fires only when the level rises, and before CurrentVipLevel is
               // updated. Handlers therefore see the new level in the argument and the old one in
               // the property. For example, going from 2 to 3 fires with 3, a first refresh from
               // the initial 0 to 5 fires with 5, and a drop from 3 to 2 fires nothing.
               if (level > CurrentVipLevel)
               {
                   FireRefreshVipLevelEvent(level);
               }
               // CurrentVipLevel is updated before GetSalaryInfo further down, because that
               // request sends CurrentVipLevel as the level to query.
               CurrentVipLevel = level;
               CurrentRecharge = (int)curPlayer.GetAttribute(CONSTANT.LIFEATT_CHARGE_GOLD);

               //gift state
               _giftState = curPlayer.GetAttribute(CONSTANT.LIFEATT_VIP_GIFT);
               // Applies the bitmask to the per-level flags; the map must already hold levels 1
               // through VipLevelCount.
               CheckGiftState(_giftState);

               //salary state
               GetSalaryInfo();
           }
           // Refreshes CurrentVipInfo and NextVipInfo, and throws if CurrentVipLevel has no entry
           // in _vipInfos.
           GetCurrentAndNextInfo();
        }

        /// <summary>
        /// Returns true only when the current server's BingAccount is exactly 1.
        /// ServerManager.CurrentServer is dereferenced without a check, so it must be set before
        /// this is called.
        /// </summary>
        public bool CheckAccountState()
        {
            bool reg = false;
            GameServer Server = Module<GameOnlineManager>.Instance.ServerManager.CurrentServer;
            if (Server.BingAccount == 1)
            {
                reg = true;
            }

            return reg;
        }

        /// <summary>
        /// Reads the "setting_account_state" preference, whose value is 0 when the key is missing.
        /// States 1, 3 and 5 give true; 0, 2 and any other value give false, because the switch has
        /// no default and reg starts false.
        /// </summary>
        public bool CheckRegState()
        {
            bool reg = false;
            int state = PlayerPrefs.GetInt("setting_account_state");

            switch (state)
            {
                case 3:
                    reg = true;
                    break;
                case 2:
                    reg = false;
                    break;
                case 1:
                    reg = true;
                    break;
                case 0:
                    reg = false;
                    break;
                case 5:
                    reg = true;
                    break;
            }

            return reg;
        }

        /// <summary>
        /// Bit i of count sets the gift flag of level i + 1, for bits 0 through VipLevelCount − 1.
        /// For example, count = 5 (binary 101) marks levels 1 and 3 true and levels 2 and 4–11
        /// false. Level 0 is never touched, and bits at or above VipLevelCount are ignored.
        /// </summary>
        void CheckGiftState(uint count)
        {
            for (int i = 0; i < VipLevelCount; i++)
            {
                uint b = (count >> i) & 0x1;

                if (b == 1)
                {
                    _vipInfos[(Int16)(i + 1)].GetVipGift = true;
                }
                else
                {
                    _vipInfos[(Int16)(i + 1)].GetVipGift = false;
                }
            }
        }

        /// <summary>
        /// Only the entry for CurrentVipLevel takes the server's _getSalary value; every other
        /// level from 1 to VipLevelCount is cleared. Level 0 is outside the loop, so a player at
        /// level 0 has no salary flag written at all.
        /// </summary>
        void CheckSalaryState()
        {
            for (int i = 1; i <= VipLevelCount; i++)
            {
                if (i != CurrentVipLevel)
                {
                    _vipInfos[(Int16)i].GetVipSalary = false;
                }
                else
                {
                    _vipInfos[(Int16)i].GetVipSalary = _getSalary;
                }
            }
        }

        /// <summary>
        /// Shows the "vip_guest" notice whenever CheckRegState returns false.
        /// </summary>
        public void CheckVipGuest()
        {
            if (!CheckRegState())
            {
                UIMsgCenter.Notify(Localization.GetString("vip_guest"), false);
            }
        }

        /// <summary>
        /// CurrentVipInfo comes from CurrentVipLevel, and NextVipInfo from one level up. Both are
        /// direct dictionary reads, so InitialInfoData must have run first.
        /// </summary>
        public void GetCurrentAndNextInfo()
        {
            CurrentVipInfo = _vipInfos[(Int16)CurrentVipLevel];

            int nextLevel = CurrentVipLevel + 1;

            // Caps the next level at the top. With VipLevelCount = 11, level 10 gives next 11, and
            // level 11 also gives next 11, so NextVipInfo and CurrentVipInfo are the same object
            // at the top level.
            if (nextLevel > VipLevelCount)
            {
                nextLevel = VipLevelCount;
            }

            NextVipInfo = _vipInfos[(Int16)nextLevel];
        }

        #region Send Receipt
        /// <summary>
        /// Sends a purchase receipt as UTF-8 bytes together with the item id. The reply comes back
        /// on NTF_TRADE_IAP to OnWarp, which refreshes the VIP level. str must be non-empty,
        /// because ConvertToLongBytes returns null for an empty string and .Length is read right
        /// after.
        /// </summary>
        public void SendReceipt(string str, Int16 id)
        {
            CProto.CMD_TRADE_IAPCS cs = new CProto.CMD_TRADE_IAPCS();
            cs.m_dwItemId = (UInt32)id;
            cs.m_szReceipt = ConvertToLongBytes(str);
            cs.m_szReceipt_arraylen = (Int16)cs.m_szReceipt.Length;
            cs.Cmd = (Int32)CmdID.NTF_TRADE_IAP;
            GameOnlineManager.MainConnection.SendMsg(cs);
            Debug.Log("Send Receipt");
        }

        /// <summary>
        /// Returns the UTF-8 bytes of str, or null for a null or empty string. Every Send… method
        /// reads .Length on the result straight away, so the strings passed to them must be
        /// non-empty.
        /// </summary>
        public byte[] ConvertToLongBytes(string str)
        {
            byte[] bytes = null;

            if (!String.IsNullOrEmpty(str))
            {
                bytes = new byte[str.Length];
                bytes = System.Text.Encoding.UTF8.GetBytes(str);
            }
            return bytes;
        }

        /// <summary>
        /// UTF-8 decode of a protocol byte field; a null array gives a null string rather than an
        /// empty one.
        /// </summary>
        public string ConvertToString(byte[] bytes)
        {
            string str = null;

            if (bytes != null)
            {
                str = System.Text.Encoding.UTF8.GetString(bytes);
            }
            return str;
        }

        /// <summary>
        /// Same null handling as ConvertToString, but it decodes with the GB2312 code page through
        /// Encoding.GetEncoding.
        /// </summary>
        public string ConvertToGBKString(byte[] bytes)
        {
            string str = null;

            if (bytes != null)
            {
                str = System.Text.Encoding.GetEncoding("GB2312").GetString(bytes);
            }
            return str;
        }

        #endregion
        #region Receive Receipt
        /// <summary>
        /// Decodes the wallet-info reply and raises Event_MolInfo once for each currency array,
        /// thirteen times in the fixed order below. Subscribers receive the arrays one at a time
        /// and cannot tell from the call itself which currency an array belongs to.
        /// </summary>
        public void OnMol(ref byte[] data, int msgLen)
        {
            CProto.CMD_TRADE_MOL_WALLET_INFOSC info = new CProto.CMD_TRADE_MOL_WALLET_INFOSC();
         
            info.Decode(ref data, 0, msgLen);
            //数据处理
            MOLItem[] mols;
            // molitem is emptied before the arrays are published, so nothing from an earlier reply
            // stays in it.
            molitem.Clear();
            // The thirteen raises happen between m.AddMolEvent and m.SubMolEvent on this same
            // local instance, so anything that pair sets up covers all of them.
            MolData m = new MolData();
            m.AddMolEvent();
            mols = info.m_oMolWalletItemsUSD;
            SendMolInfoEvent(mols);
            mols = info.m_oMolWalletItemsMYR;
            SendMolInfoEvent(mols);
            mols = info.m_oMolWalletItemsAUD;
            SendMolInfoEvent(mols);
            mols = info.m_oMolWalletItemsBRL;
            SendMolInfoEvent(mols);
            mols = info.m_oMolWalletItemsKHR;
            SendMolInfoEvent(mols);
            mols = info.m_oMolWalletItemsTHB;
            SendMolInfoEvent(mols);

            mols = info.m_oMolWalletItemsSGD;
            SendMolInfoEvent(mols);
            mols = info.m_oMolWalletItemsINR;
            SendMolInfoEvent(mols);
            mols = info.m_oMolWalletItemsIDR;
            SendMolInfoEvent(mols);
            mols = info.m_oMolWalletItemsNZD;
            SendMolInfoEvent(mols);
            mols = info.m_oMolWalletItemsPHP;
            SendMolInfoEvent(mols);
            mols = info.m_oMolWalletItemsTWD;
            SendMolInfoEvent(mols);
            mols = info.m_oMolWalletItemsVND;
            SendMolInfoEvent(mols);


            m.SubMolEvent();
            
        }
        /// <summary>
        /// Publishes one array to Event_MolInfo; with no subscribers the call does nothing.
        /// </summary>
        public void SendMolInfoEvent(CProto.MOLItem[] molitem)
        {
            if (Event_MolInfo != null)
            {
                Event_MolInfo(molitem);
            }
        }
        /// <summary>
        /// Handles the NTF_TRADE_IAP reply to SendReceipt. Only the decode and a VIP refresh happen
        /// here, so the new level and recharge total come from the player's attributes, not from
        /// fields of the reply.
        /// </summary>
        public void OnWarp(ref byte[] data, int msgLen)
        {
            CProto.CMD_TRADE_IAPSC info = new CProto.CMD_TRADE_IAPSC();

            info.Decode(ref data, 0, msgLen);

            Player player = Module<CharacterManager>.Instance.MasterPlayer();
            RefreshVipLevel(player);

			if (IAP.Instance != null)
			{
			}
        }
        #endregion
        #region Send Order
        /// <summary>
        /// Sends a product id on NTF_TRADE_91_ORDER; the reply is handled by On91ProductOrder.
        /// </summary>
        public void SendOrder(string appleId)
        {
            Debug.Log("request order");
            CMD_TRADE_91_ORDERCS cs = new CMD_TRADE_91_ORDERCS();
            cs.m_szProductId = ConvertToLongBytes(appleId);
            cs.m_szProductId_arraylen = (Int16)cs.m_szProductId.Length;
            cs.Cmd = (Int32)CmdID.NTF_TRADE_91_ORDER;
            GameOnlineManager.MainConnection.SendMsg(cs);
        }

        /// <summary>
        /// Sends the product id, currency code and pay type as UTF-8, with accType as the SDK
        /// number. OnMolOrder ignores any reply whose SDK number is not ACCOUNT_OPT_MOL, so passing
        /// another accType leads to no payment call. All three strings must be non-empty because
        /// their .Length is read.
        /// </summary>
        public void SendMolOrder(string productId, string currencyCode, string payType, CONSTANT accType)
        {
            Debug.Log("Mol:request order ProductId " + productId);
            CMD_TRADE_MOL_ORDERCS cs = new CMD_TRADE_MOL_ORDERCS();
			cs.m_dwSDK = (int)accType;
            cs.m_szProductId = ConvertToLongBytes(productId);
            cs.m_szProductId_arraylen = (Int16)cs.m_szProductId.Length;

            cs.m_szCurrencyCode = ConvertToLongBytes(currencyCode);
            cs.m_szCurrencyCode_arraylen = (Int16)cs.m_szCurrencyCode.Length;

            cs.m_szPayType = ConvertToLongBytes(payType);
            cs.m_szPayType_arraylen = (Int16)cs.m_szPayType.Length;
            cs.Cmd = (Int32)CmdID.NTF_TRADE_MOL_ORDER;
            GameOnlineManager.MainConnection.SendMsg(cs);
        }

        /// <summary>
        /// Decodes the order reply, reads the product id and order id as UTF-8, and passes them
        /// with the matching product's BaseData to Buy91Product.
        /// </summary>
        public void On91ProductOrder(ref byte[] data, int msgLen)
        {
            Debug.Log("order feedback");
            CProto.CMD_TRADE_91_ORDERSC info = new CProto.CMD_TRADE_91_ORDERSC();
            info.Decode(ref data, 0, msgLen);

            string productId = ConvertToString(info.m_szProductId);

            string cooOrderSerial = ConvertToString(info.m_szOrderId);

            // The loop does not stop at the first match, so if two entries share a ProductID the
            // Buy method runs once for each. An id that is missing from _productList produces no
            // call. The same pattern repeats in every handler below.
            foreach (RechargeShopProduct product in _productList)
            {
                if (product.ProductID == productId)
                {
                    Buy91Product(cooOrderSerial, productId, product.BaseData);
                }
            }

        }

        void Buy91Product(string cooOrderSerial, string productId, RechargeInfoData data)
        {
            Debug.Log("call 91 sdk");
        }

        /// <summary>
        /// PP variant of SendOrder; the reply arrives on NTF_TRADE_PP_ORDER at OnPPProductOrder.
        /// </summary>
        public void SendPPOrder(string appleId)
        {
            Debug.Log("request order");
            CMD_TRADE_PP_ORDERCS cs = new CMD_TRADE_PP_ORDERCS();
            cs.m_szProductId = ConvertToLongBytes(appleId);
            cs.m_szProductId_arraylen = (short)cs.m_szProductId.Length;
            cs.Cmd = (int)CmdID.NTF_TRADE_PP_ORDER;
            GameOnlineManager.MainConnection.SendMsg(cs);
        }

        /// <summary>
        /// In this reply the order id, role id and zone id are plain integers rather than byte
        /// strings, so only the product id goes through ConvertToString.
        /// </summary>
        public void OnPPProductOrder(ref byte[] data, int msgLen)
        {
            Debug.Log("order feedback");
            CProto.CMD_TRADE_PP_ORDERSC info = new CProto.CMD_TRADE_PP_ORDERSC();
            info.Decode(ref data, 0, msgLen);

            string productId = ConvertToString(info.m_szProductId);

            int cooOrderSerial = info.m_dwOrderId;

            int roleId = info.m_dwRoleId;

            int zoneId = info.m_dwZoneId;

            foreach (RechargeShopProduct product in _productList)
            {
                if (product.ProductID == productId)
                {
                    BuyPPProduct(cooOrderSerial, productId, product.BaseData, roleId, zoneId);
                }
            }
        }

        void BuyPPProduct(int cooOrderSerial, string productId, RechargeInfoData data, int roleId, int zoneId)
        {
            Debug.Log("call PP sdk");     
        }

		/// <summary>
		/// Prepares a common-order reply for QH360Interface.QH360Pay: the amount is scaled by 100
		/// and sent as text, the order fields are packed into a pipe-separated key:value string,
		/// and the pay URL comes from the active SDK.
		/// </summary>
		void HandleQH360Order(CProto.CMD_TRADE_COMMON_ORDERSC info)
		{
			
			Debug.Log("order feedback 360");
			string productId = ConvertToString(info.m_szProductId);
            
			string cooOrderSerial = ConvertToString(info.m_szOrderId);

			string zoneId = info.m_dwZoneId.ToString();
			// The multiplication is done in int before ToString, so an m_dwAmount of 6 gives
			// "600".
			string money = (info.m_dwAmount * 100).ToString();
			string gameRole = ConvertToString(info.m_szThirdId);

			// The format is key:value pairs joined by '|', for example
			// "zoneid:3|roleid:…|guid:…|orderid:…|thirdid:…|productid:…". Several handlers below
			// build the same shape.
			string extraInfo = @"zoneid:" + zoneId + @"|roleid:" + info.m_dwRoleId + @"|guid:" + info.m_dwGuid + @"|orderid:" + cooOrderSerial + @"|thirdid:" + gameRole + @"|productid:" + productId;

			string url = string.Empty;

			// When the active SDK is not a QH360SDK the cast gives null, and url stays empty in
			// the payment call.
			QH360SDK sdk = PlatformAbstractLayer.Instance.SDK as QH360SDK;
			if (sdk != null)
			{
				url = sdk.PayUrl;
			}

			Debug.Log("appleID " + productId + " order " + cooOrderSerial + " price " + money);
			
			foreach (RechargeShopProduct product in _productList)
			{
				if (product.ProductID == productId)
				{
					BuyQH360Product(cooOrderSerial, money, productId, product.BaseData.Name, extraInfo, url);
				}
			}
		}

		/// <summary>
		/// Forwards the six strings to QH360Interface.QH360Pay in the same order it receives them.
		/// </summary>
		void BuyQH360Product(string order, string price, string id, string name, string info, string url)
		{
			Debug.Log("call 360 sdk");
			QH360Interface.QH360Pay(order, price, id, name, info, url);
		}

		/// <summary>
		/// Like HandleQH360Order, but the pay URL starts as a fixed address and is replaced by the
		/// SDK's PayUrl when the active SDK is an OPPOSDK. extraInfo here holds only zone, role and
		/// order.
		/// </summary>
		void HandleOPPOOrder(CProto.CMD_TRADE_COMMON_ORDERSC info)
		{
			
			Debug.Log("order feedback oppo");
			string productId = ConvertToString(info.m_szProductId);
            
			string cooOrderSerial = ConvertToString(info.m_szOrderId);

			string zoneId = info.m_dwZoneId.ToString();
			// Scaled by 100 as text, so an amount of 12 becomes "1200".
			string money = (info.m_dwAmount * 100).ToString();
			string gameRole = ConvertToString(info.m_szThirdId);

			string extraInfo = @"zoneid:" + zoneId + @"|roleid:" + info.m_dwRoleId + @"|orderid:" + cooOrderSerial; 

			string url = @"http://interface.payment.example/oppo/oppo_new/lp_oppo_new.php";
			OPPOSDK sdk = PlatformAbstractLayer.Instance.SDK as OPPOSDK;

			if (sdk != null)
			{
				url = sdk.PayUrl;
			}

			string callbackUrl = string.Empty;
			
			Debug.Log("appleID " + productId + " order " + cooOrderSerial + " price " + money);
			
			foreach (RechargeShopProduct product in _productList)
			{
				if (product.ProductID == productId)
				{
					// The callback URL is the empty string set above. The product's saledescribe
					// and Name come from the recharge row, and both trailing arguments are the
					// literal "1".
					BuyOPPOProduct(money, url, callbackUrl, extraInfo, product.BaseData.saledescribe, product.BaseData.Name, "1", "1");
				}
			}
		}

		/// <summary>
		/// Forwards to OPPOSDKInterface.OPPOPay, with the last two arguments given in type, count
		/// order.
		/// </summary>
		void BuyOPPOProduct(string price,string payUrl, string chargeCallbackUrl, string cpInfo, string saledescribe ,string Name,  string count, string type)
		{
			Debug.Log("call oppo sdk");
			OPPOSDKInterface.OPPOPay(price,payUrl,chargeCallbackUrl,cpInfo,saledescribe,Name,type,count);
		}

		/// <summary>
		/// Scales the amount by 100 and then passes a second figure ten times that. For an
		/// m_dwAmount of 6, amount is 600 and count is 6000. The callback info string is
		/// "orderid:…|zoneid:…|roleid:…".
		/// </summary>
		void HandleLengJingOrder(CProto.CMD_TRADE_COMMON_ORDERSC info)
		{

			Debug.Log("Order feedback LengJing");	
			string productId = ConvertToString(info.m_szProductId);
            
			string cooOrderSerial = ConvertToString(info.m_szOrderId);

			string zoneId = info.m_dwZoneId.ToString();
			int amount = info.m_dwAmount * 100;

			string extraInfo = @"orderid:" + cooOrderSerial + @"|zoneid:" + zoneId + @"|roleid:" + info.m_dwRoleId; 
			string url = @"http://203.0.113.104:9980/interface/LengJing/lp_LengJing.php";

			
			Debug.Log("productId " + productId + "order " + cooOrderSerial + "amount " + amount);
			
			foreach (RechargeShopProduct product in _productList)
			{
				string payName = product.BaseData.Name;
				if (product.ProductID == productId)
				{
					// payName is read for every product in the loop, but it is used only in the
					// branch for the matching product.
					BuyLengJingProduct(amount, payName, amount * 10, extraInfo, url);
				}
			}
		}

		void BuyLengJingProduct(int amount, string unitName, int count, string callbackInfo, string callbackUrl)
		{
		}
		
		/// <summary>
		/// Fills sdk.userpayInfo from the reply before it looks the product up, so the pay info is
		/// replaced even when no product matches. Nothing happens at all when the active SDK is not
		/// a YingYongBaoSDK.
		/// </summary>
		void HandleYingYongBao(CProto.CMD_TRADE_COMMON_ORDERSC info)
		{ 
			Debug.Log("HandleYingYongBao");	
			string productId = ConvertToString(info.m_szProductId);
            
			string cooOrderSerial = ConvertToString(info.m_szOrderId);

			string zoneId = info.m_dwZoneId.ToString();
			// Scaled by 10 rather than 100, so an m_dwAmount of 6 gives "60"; this string is both
			// userpayInfo.amt and the saveValue argument.
			string saveValue = (info.m_dwAmount * 10).ToString();
			
			// extension参数,需要外部透传, 在游戏服务器回调app服务器发货的时候, 会将其透传回去
			
			Player player = Module<CharacterManager>.Instance.MasterPlayer();
			// The role id and game zone come from the local master player and the current server,
			// not from the reply. extend still uses the reply's zone id, so the two zone values
			// can differ.
			string roleId = player.GetRoleDBID().ToString();
			string gameZone = Module<GameOnlineManager>.Instance.ServerManager.CurrentServer.ID.ToString();
			
			//这里的payZoneID可以由开发者自行取值, 和Zone实际上是一种一对多关系, 这个参数是在游戏服务器回调业务服务器是透传回去的
			string payZoneId = "1";
			
			Debug.Log("HandleYingYongBao:productId=" + productId + " orderid=" + cooOrderSerial + "serverId=" + zoneId
			                  + " saveValue=" + saveValue + " payZoneid=" + payZoneId + " roleid=" + roleId + " zoneid=" + gameZone);
			
			//微信支付必须传的参数
			byte[] gameCoinResData = new byte[1152 * 2];
			// Fills the whole 2304-byte buffer (1152 * 2) with the byte value 0x80 before it is
			// passed to BuyYingYongBao.
			for (int i = 0; i < gameCoinResData.Length; i++)
			{
				gameCoinResData[i] = 0x80;
			}
			
			YingYongBaoSDK sdk = PlatformAbstractLayer.Instance.SDK as YingYongBaoSDK;
			if (sdk != null)
			{
				// A new UserPayInfo replaces any earlier one on the SDK object on each reply.
				sdk.userpayInfo = new UserPayInfo();
				sdk.userpayInfo.extend = "orderid:" + cooOrderSerial + "|zoneid:" + zoneId + "|roleid:" + roleId;
				sdk.userpayInfo.amt = saveValue;
				Debug.Log("UserPayInfo=" + sdk.userpayInfo.ToString());

				//逐一对比, 挑出相应的货币兑换关系
				foreach (RechargeShopProduct product in _productList)
				{
					string payName = product.BaseData.Name;
					if (product.ProductID == productId)
					{
						// The session id and session type are the literal strings shown; the
						// openId_, payToken_, pf_ and pfKey_ fields are taken from the SDK object
						// as they are at this moment.
						BuyYingYongBao(sdk.openId_, sdk.payToken_, "openid", 
						               "kp_actoken", payZoneId, sdk.pf_, sdk.pfKey_, saveValue, false, gameCoinResData);
					}
				}
			}
		}
		
		void BuyYingYongBao(string userId, string userKey, string sessionId, string sessionType
		                    , string zoneId, string pf, string pfKey, string saveValue, bool isCanChange, byte[] gameCoinResData)
		{
		}
		#region GooglePlay
		/// <summary>
		/// Splits signData on "&amp;&amp;" and sends part 0 as the signed data and part 1 as the
		/// order id, along with the product id and signature. signData must contain at least one
		/// "&amp;&amp;", or data[1] throws IndexOutOfRangeException; parts after the second are
		/// ignored. For example, "X&amp;&amp;Y&amp;&amp;Z" sends X and Y.
		/// </summary>
		public void SendGooglePlayOrder(string pID, string signData, string signature)
        {
            Debug.Log("SendGooglePlayOrder order");
			string[] data = signData.Split(new []{"&&"},StringSplitOptions.None);

            CMD_TRADE_GPLAY_ORDERCS cs = new CMD_TRADE_GPLAY_ORDERCS();
            cs.m_szProductId = ConvertToLongBytes(pID);
            cs.m_szProductId_arraylen = (Int16)cs.m_szProductId.Length;
            cs.m_szSignedData = ConvertToLongBytes(data[0]);
            cs.m_szSignedData_arraylen = (Int16)cs.m_szSignedData.Length;
            cs.m_szOrderId = ConvertToLongBytes(data[1]);
            cs.m_szOrderId_arraylen = (Int16)cs.m_szOrderId.Length;

            cs.m_szSignature = ConvertToLongBytes(signature);
            cs.m_szSignature_arraylen = (Int16)cs.m_szSignature.Length;

            cs.Cmd = (Int32)CmdID.NTF_TRADE_GPLAY_ORDER;
            GameOnlineManager.MainConnection.SendMsg(cs);
        }

        /// <summary>
        /// Stores the reply's amount, order id and product id in static fields of TaiwanInterface.
        /// SendGooglePlayConsume reads them back later, so it must run after this reply and before
        /// the next one overwrites them. The verify callback gets true only when m_iStatus is 1.
        /// </summary>
        public void OnGPlayOrder(ref byte[] data, int msgLen)
        {
            Debug.Log("OnGPlayOrder");

            CProto.CMD_TRADE_GPLAY_ORDERSC info = new CProto.CMD_TRADE_GPLAY_ORDERSC();

            info.Decode(ref data, 0, msgLen);
            TaiwanInterface.amount = info.m_dwAmount;

            TaiwanInterface.orderID = ConvertToString(info.m_szOrderId);

            TaiwanInterface.productID = ConvertToString(info.m_szProductId);

            if (info.m_iStatus == 1)
            {
                TaiwanInterface.GooglePlayVerifyResult(true);
            }
            else
            {
                TaiwanInterface.GooglePlayVerifyResult(false);
            }

        }

        /// <summary>
        /// Second round trip of a Google Play purchase. It sends back the product id, order id and
        /// amount saved by OnGPlayOrder, with a signature built from the same three values.
        /// </summary>
        public void SendGooglePlayConsume()
        {
            CProto.CMD_TRADE_GPLAY_ORDER_CONFIRMCS cs = new CMD_TRADE_GPLAY_ORDER_CONFIRMCS();
            cs.m_szProductId = ConvertToLongBytes(TaiwanInterface.productID);
            cs.m_szProductId_arraylen = (Int16)cs.m_szProductId.Length;

            cs.m_szOrderId = ConvertToLongBytes(TaiwanInterface.orderID);
            cs.m_szOrderId_arraylen = (Int16)cs.m_szOrderId.Length;
            cs.m_dwAmount = TaiwanInterface.amount;

            // The signature is the Md5Sum of productID, orderID, the amount's decimal text and a
            // fixed trailing string, concatenated in that order. Changing the order or the text
            // format of any part changes the digest.
            string tempSign = DRAVEVANHelper.Md5Sum(TaiwanInterface.productID + TaiwanInterface.orderID + TaiwanInterface.amount.ToString() + "YOUR_GPLAY_SIGN_SECRET");
            cs.m_szSignature = ConvertToLongBytes(tempSign);
            cs.m_szSignature_arraylen = (Int16)cs.m_szSignature.Length;

            cs.Cmd = (Int32)CmdID.NTF_TRADE_GPLAY_ORDER_CONFIRM;
            GameOnlineManager.MainConnection.SendMsg(cs);
        }

        /// <summary>
        /// Passes true to GooglePlayConfirm only when m_iStatus is 1; any other status gives false.
        /// </summary>
        public void OnGPlayConfirm(ref byte[] data, int msgLen)
        {
            Debug.Log("OnGPlayConfirm");

            CProto.CMD_TRADE_GPLAY_ORDER_CONFIRMSC info = new CProto.CMD_TRADE_GPLAY_ORDER_CONFIRMSC();

            info.Decode(ref data, 0, msgLen);
            if (info.m_iStatus == 1)
            {
                TaiwanInterface.GooglePlayConfirm(true);
            }
            else
            {
                TaiwanInterface.GooglePlayConfirm(false);
            }
        }
		#endregion
		
		#region IAppPay
        /// <summary>
        /// IAppPay variant of SendOrder; the reply comes back to OnIAppPayProductOrder.
        /// </summary>
        public void SendIAppPayOrder(string appleId)
        {
            Debug.Log("request order");
            CMD_TRADE_IPAY_ORDERCS cs = new CMD_TRADE_IPAY_ORDERCS();
            cs.m_szProductId = ConvertToLongBytes(appleId);
            cs.m_szProductId_arraylen = (Int16)cs.m_szProductId.Length;
            cs.Cmd = (Int32)CmdID.NTF_TRADE_IPAY_ORDER;
            GameOnlineManager.MainConnection.SendMsg(cs);
        }

        /// <summary>
        /// Besides the product and order ids, this reply carries a free-form info string in
        /// m_szInfo, which is passed through unchanged as cpPrivateInfo.
        /// </summary>
        public void OnIAppPayProductOrder(ref byte[] data, int msgLen)
        {
            Debug.Log("order feedback");
            CProto.CMD_TRADE_IPAY_ORDERSC info = new CProto.CMD_TRADE_IPAY_ORDERSC();
            info.Decode(ref data, 0, msgLen);

            string productId = ConvertToString(info.m_szProductId);

            string orderID = ConvertToString(info.m_szOrderId);

            string cpPrivateInfo = ConvertToString(info.m_szInfo);

            // The int amount is passed unscaled and widened to float by the BuyIAppPayProduct
            // signature.
            int price = info.m_dwAmount;

            foreach (RechargeShopProduct product in _productList)
            {
                if (product.ProductID == productId)
                {
                    BuyIAppPayProduct(orderID, price, product.BaseData, cpPrivateInfo);
                }
            }
        }

        void BuyIAppPayProduct(string orderID, float price, RechargeInfoData data, string cpPrivateInfo)
        {
			Debug.Log("call IAppPay sdk");
        }
		#endregion

        /// <summary>
        /// Sends a product id on NTF_TRADE_MELVERO_ORDER; replies are handled by
        /// OnMelveRoProductOrder.
        /// </summary>
        public void SendMelveRoOrder(string appleId)
        {
            Debug.Log("request order appleID " + appleId);
            CMD_TRADE_MELVERO_ORDERCS cs = new CMD_TRADE_MELVERO_ORDERCS();
            cs.m_szProductId = ConvertToLongBytes(appleId);
            cs.m_szProductId_arraylen = (Int16)cs.m_szProductId.Length;
            cs.Cmd = (Int32)CmdID.NTF_TRADE_MELVERO_ORDER;
            GameOnlineManager.MainConnection.SendMsg(cs);
        }

        /// <summary>
        /// Logs each product id it compares. It then passes the unscaled amount as a float, the
        /// zone id as text and a null private-info string to BuyMelveRoProduct.
        /// </summary>
        void OnMelveRoProductOrder(ref byte[] data, int msgLen)
        {
            Debug.Log("order feedback");
            CProto.CMD_TRADE_MELVERO_ORDERSC info = new CProto.CMD_TRADE_MELVERO_ORDERSC();
            info.Decode(ref data, 0, msgLen);

            string productId = ConvertToString(info.m_szProductId);
            string cooOrderSerial = ConvertToString(info.m_szOrderId);
            string serverId = info.m_dwZoneId.ToString();
            int price = info.m_dwAmount;
            Debug.Log("appleID " + productId + " order " + cooOrderSerial + " serverId " + serverId + " roleID " + info.m_dwRoleId);

            foreach (RechargeShopProduct product in _productList)
            {
                Debug.Log("productID " + product.ProductID);

                if (product.ProductID == productId)
                {
                    BuyMelveRoProduct((float)price, product.BaseData, serverId, null);
                }
            }
        }

        void BuyMelveRoProduct(float price, RechargeInfoData data, string serverID, string cpPrivateInfo)
        {
            Debug.Log("call melvero sdk");
        }
        
        /// <summary>
        /// Decodes the order reply and hands it on only when its SDK number is ACCOUNT_OPT_MOL; any
        /// other SDK number ends here silently.
        /// </summary>
        void OnMolOrder(ref byte[] data, int msgLen)
        {
            Debug.Log("->OnMolOrder");
            CProto.CMD_TRADE_MOL_ORDERSC info = new CProto.CMD_TRADE_MOL_ORDERSC();
            info.Decode(ref data, 0, msgLen);

            int sdk = info.m_dwSDK;
            if (sdk != (int)CONSTANT.ACCOUNT_OPT_MOL)
            {
                return;
            }

            HandleMolOrder(info);
        }

        /// <summary>
        /// Unlike the other handlers, this one does not search _productList. It picks the payment
        /// call from the reply's pay type, so a reply for any product id goes through.
        /// </summary>
        private void HandleMolOrder(CProto.CMD_TRADE_MOL_ORDERSC info)
        {
            Debug.Log("HandleMolOrder");

            //基本信息
            string zoneId = info.m_dwZoneId.ToString();
            string roleId = info.m_dwRoleId.ToString();
            // Scaled by 100 in int, so an m_dwAmount of 5 gives 500. Only the wallet call receives
            // this value.
            int amount = info.m_dwAmount * 100;
            string orderId = ConvertToString(info.m_szOrderId);
            string productId = ConvertToString(info.m_szProductId);
            string payType = ConvertToString(info.m_szPayType);
            // The currency code is read from the reply's third-party id field.
            string currencyCode = ConvertToString(info.m_szThirdId);

            Debug.Log("->HandleMolOrder:zoneId=" + zoneId + " roleId=" + roleId + " amount=" + amount + " orderId=" + orderId + " productId=" + productId  
                + " payType=" + payType + " crrrencyCode=" + currencyCode);


            string referenceId = orderId; //订单编号
            // Pass-through text built as zone|role|payType|productId, for example
            // "3|1001|Wallet|p1".
            string customerId = zoneId + "|" + roleId + "|" + payType + "|" + productId; //透传
            string description = string.Empty;  //本地支付显示label

            // The comparison is exact and case-sensitive. "Wallet" goes to the wallet call with
            // the amount, "Pin" goes to the pin call without one, and any other pay type leads to
            // no payment call.
            switch (payType)
            {
                case "Wallet":
                    BuyMolWalletProduct(referenceId, amount, currencyCode, customerId, description);
                    break;

                case "Pin":
                    BuyMolPinProduct(referenceId, currencyCode, customerId, description);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Completion callback for an HttpWebRequest passed as the async state. It reads the whole
        /// body, parses it as JSON, and logs the "msg" field when the numeric "rsp" field is 0.
        /// Every exception, including one thrown by EndGetResponse, is caught and its message is
        /// written to the console.
        /// </summary>
        private static void RespCallback(IAsyncResult asyncResult)
        {
            try
            {
                HttpWebRequest request = asyncResult.AsyncState as HttpWebRequest;
                HttpWebResponse httpResponse = request.EndGetResponse(asyncResult) as HttpWebResponse;
                using (Stream stream = httpResponse.GetResponseStream())
                {
                    StreamReader sr = new StreamReader(stream);
                    string urlResponsetr = sr.ReadToEnd();
                    JSONObject js = new JSONObject(urlResponsetr);
                    int retCode = (int)js.GetField("rsp").n;
                    if (0 == retCode)
                    {
                        string url = js.GetField("msg").str;
                        Debug.Log("rsp = 0 url="+url);
                    }
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Forwards to MATInterface.U3DOnMolPinPay; no amount is passed on this path.
        /// </summary>
        void BuyMolPinProduct(string referenceId, string currencyCode, string customerId, string description)
        {
            Debug.Log("BuyMolPinProduct");
            MATInterface.U3DOnMolPinPay(referenceId, currencyCode, customerId, description);
        }
        /// <summary>
        /// Forwards to MATInterface.U3DOnMolWalletPay with the amount that was scaled in
        /// HandleMolOrder.
        /// </summary>
        void BuyMolWalletProduct(string referenceId, int amount, string currencyCode, string customerId, string description)
        {
            Debug.Log("BuyMolWalletProduct");
            MATInterface.U3DOnMolWalletPay(referenceId, amount, currencyCode, customerId, description);
        }

        /// <summary>
        /// accType is written to m_dwSDK, and OnCommonOrder switches on that field in the reply, so
        /// the value sent here decides which Handle method runs when the answer arrives.
        /// </summary>
        public void SendCommonOrder(string appleID, CONSTANT accType)
        {
            Debug.Log("request order appleID " + appleID);
            CMD_TRADE_COMMON_ORDERCS cs = new CMD_TRADE_COMMON_ORDERCS();
			cs.m_dwSDK = (int)accType;
            cs.m_szProductId = ConvertToLongBytes(appleID);
            cs.m_szProductId_arraylen = (Int16)cs.m_szProductId.Length;
            cs.Cmd = (Int32)CmdID.NTF_TRADE_COMMON_ORDER;
            GameOnlineManager.MainConnection.SendMsg(cs);
        }

        /// <summary>
        /// Dispatches the common-order reply on its SDK number. ACCOUNT_OPT_ANZHI and
        /// ACCOUNT_OPT_BACF both go to HandleAnzhiOrder, ACCOUNT_OPT_ZJ goes to
        /// HandleTBProductOrder, and unlisted numbers are dropped by the empty default.
        /// </summary>
        void OnCommonOrder(ref byte[] data, int msgLen)
        {
            CProto.CMD_TRADE_COMMON_ORDERSC info = new CProto.CMD_TRADE_COMMON_ORDERSC();
            info.Decode(ref data, 0, msgLen);

            switch (info.m_dwSDK)
            {
                case (int)CONSTANT.ACCOUNT_OPT_XIAOMI:
                    HandleXiaoMiOrder(info);
                    break;
				case (int)CONSTANT.ACCOUNT_OPT_DUOKU:
					HandleDuoKuOrder(info);
					break;
				case (int)CONSTANT.ACCOUNT_OPT_DOWNJOY:
					HandleDownjoyOrder(info);
					break;
				case (int)CONSTANT.ACCOUNT_OPT_QH360:
					HandleQH360Order(info);
					break;
				case (int)CONSTANT.ACCOUNT_OPT_OPPO:
					HandleOPPOOrder(info);
					break;
				case (int)CONSTANT.ACCOUNT_OPT_WANDOUJIA:
					HandleWandoujiaOrder(info);
					break;
                case (int)CONSTANT.ACCOUNT_OPT_ZJ:
                    HandleTBProductOrder(info);
                    break;
                case (int)CONSTANT.ACCOUNT_OPT_UC:
                    HandleUCProductOrder(info);
                    break;
                case (int)CONSTANT.ACCOUNT_OPT_ANZHI:
                    HandleAnzhiOrder(info);
                    break;
                // Shares HandleAnzhiOrder with the case above, so both SDK numbers produce the
                // same Anzhi call.
                case (int)CONSTANT.ACCOUNT_OPT_BACF:
                    HandleAnzhiOrder(info);
                    break;
				case (int)CONSTANT.ACCOUNT_OPT_SINA:
					HandleSINAOrder(info);
					break;
				case (int)CONSTANT.ACCOUNT_OPT_DIANJIN_MELVERO:
					HandleDianjinMelveRoOrder(info);
					break;
				case (int)CONSTANT.ACCOUNT_OPT_DIANJIN:
					HandleDianjinOrder(info);
					break;
				case (int)CONSTANT.ACCOUNT_OPT_CW:
					HandleCWOrder(info);
					break;
				case (int)CONSTANT.ACCOUNT_OPT_BAIDU:
					HandleBaiduOrder(info);
					break;
				case (int)CONSTANT.ACCOUNT_OPT_KUAIYONG:
					HandleKuaiYongProductOrder(info);
					break;
				case (int)CONSTANT.ACCOUNT_OPT_ELMERO:
					HandleElmeroProductOrder(info);
					break;
                case (int)CONSTANT.ACCOUNT_OPT_RUIGAO:
                    HandleRuigaoOrder(info);
                    break;
				case (int)CONSTANT.ACCOUNT_OPT_NINEONE:
					HandleNineoneOrder(info);
					break;
				case (int)CONSTANT.ACCOUNT_OPT_91DJ:
					HandleDJ91Order(info);
					break;
				case (int)CONSTANT.ACCOUNT_OPT_NAVER:
					HandleNaverProductOrder (info);
					break;
				case (int)CONSTANT.ACCOUNT_OPT_DJJ:
					HandleDJJProductOrder(info);
					break;
				case (int)CONSTANT.ACCOUNT_OPT_FORTUMO:
					HandleFortumoProductOrder(info);
					break;
				case (int)CONSTANT.ACCOUNT_OPT_HUAWEIBG:
					HandleHuaweiProductOrder(info);
				break;
				case (int)CONSTANT.ACCOUNT_OPT_KT:
					HandleKTProductOrder(info);
					break;
				case (int)CONSTANT.ACCOUNT_OPT_LG:
					HandleLGProductOrder(info);
					break;
				case (int)CONSTANT.ACCOUNT_OPT_YINGYONGBAO:
					HandleYingYongBao(info);
					break;
                default:
                    break;
            }
        }

		/// <summary>
		/// Scales the amount by 100, builds the long key:value extra string, and passes both with
		/// the product id to BuySINAProduct for every matching product.
		/// </summary>
		void HandleSINAOrder(CProto.CMD_TRADE_COMMON_ORDERSC info)
		{
			
			Debug.Log("order feedback downjoy");
			string productId = ConvertToString(info.m_szProductId);
            
			string cooOrderSerial = ConvertToString(info.m_szOrderId);

			string zoneId = info.m_dwZoneId.ToString();
			// The multiplication happens in int and only the result is widened to long, so the
			// long type does not extend the range of the product; an amount of 6 gives 600.
			long money = info.m_dwAmount * 100;
			string gameRole = ConvertToString(info.m_szThirdId);

			string extraInfo = @"zoneid:" + zoneId + @"|roleid:" + info.m_dwRoleId + @"|guid:" + info.m_dwGuid + @"|orderid:" + cooOrderSerial + @"|thirdid:" + gameRole + @"|productid:" + productId;
			
			Debug.Log("appleID " + productId + " order " + cooOrderSerial + " serverId " + zoneId + " roleID " + info.m_dwRoleId);
			
			foreach (RechargeShopProduct product in _productList)
			{
				Debug.Log("productID " + product.ProductID);

				if (product.ProductID == productId)
				{
					BuySINAProduct(money, productId, extraInfo);
				}
			}
		}
		
		void BuySINAProduct(long money, string productName, string extInfo)
		{
			Debug.Log("call SINA sdk");
		}
		
		/// <summary>
		/// Builds the same values as the other handlers and logs them, but only the reply's integer
		/// zone id reaches BuyDianjinMelveRoProduct.
		/// </summary>
		void HandleDianjinMelveRoOrder(CProto.CMD_TRADE_COMMON_ORDERSC info)
		{
			Debug.Log("order feedback DianjinMelveRo");
			string productId = ConvertToString(info.m_szProductId);
            
			string cooOrderSerial = ConvertToString(info.m_szOrderId);

			string zoneId = info.m_dwZoneId.ToString();
			int money = info.m_dwAmount * 10;
			string gameRole = ConvertToString(info.m_szThirdId);

			string extraInfo = @"zoneid:" + zoneId + @"|roleid:" + info.m_dwRoleId + @"|guid:" + info.m_dwGuid + @"|orderid:" + cooOrderSerial + @"|thirdid:" + gameRole + @"|productid:" + productId;
			
			Debug.Log("appleID " + productId + " order " + cooOrderSerial + " serverId " + zoneId + " roleID " + info.m_dwRoleId);
			
			foreach (RechargeShopProduct product in _productList)
			{
				Debug.Log("productID " + product.ProductID);

				if (product.ProductID == productId)
				{
					BuyDianjinMelveRoProduct(info.m_dwZoneId);
				}
			}
		}

		void BuyDianjinMelveRoProduct(int sid)
		{
			Debug.Log("call DIANJIN MelveRo sdk");
		}

		/// <summary>
		/// Passes the order id, the key:value extra string and the amount scaled by 10 to
		/// BuyDianjinProduct.
		/// </summary>
		void HandleDianjinOrder(CProto.CMD_TRADE_COMMON_ORDERSC info)
		{
			Debug.Log("order feedback Dianjin");
			string productId = ConvertToString(info.m_szProductId);
            
			string cooOrderSerial = ConvertToString(info.m_szOrderId);

			string zoneId = info.m_dwZoneId.ToString();
			// Scaled by 10, so an amount of 6 becomes 60.
			int money = info.m_dwAmount * 10;
			string gameRole = ConvertToString(info.m_szThirdId);

			string extraInfo = @"zoneid:" + zoneId + @"|roleid:" + info.m_dwRoleId + @"|guid:" + info.m_dwGuid + @"|orderid:" + cooOrderSerial + @"|thirdid:" + gameRole + @"|productid:" + productId;
			
			Debug.Log("appleID " + productId + " order " + cooOrderSerial + " serverId " + zoneId + " roleID " + info.m_dwRoleId);
			
			foreach (RechargeShopProduct product in _productList)
			{
				Debug.Log("productID " + product.ProductID);

				if (product.ProductID == productId)
				{
					BuyDianjinProduct(cooOrderSerial, extraInfo, money);
				}
			}
		}

		void BuyDianjinProduct(string uRechargeId, string extra, int amount)
		{
			Debug.Log("call DIANJIN sdk");
		}

		/// <summary>
		/// Passes the zone id, the extra string and the unscaled amount, plus a title made from the
		/// product's Gain.
		/// </summary>
		void HandleCWOrder(CProto.CMD_TRADE_COMMON_ORDERSC info)
		{
			Debug.Log("order feedback CW");
			string productId = ConvertToString(info.m_szProductId);
            
			string cooOrderSerial = ConvertToString(info.m_szOrderId);

			string zoneId = info.m_dwZoneId.ToString();
			int money = info.m_dwAmount;
			string gameRole = ConvertToString(info.m_szThirdId);

			string extraInfo = @"zoneid:" + zoneId + @"|roleid:" + info.m_dwRoleId + @"|guid:" + info.m_dwGuid + @"|orderid:" + cooOrderSerial + @"|thirdid:" + gameRole + @"|productid:" + productId;
			
			Debug.Log("appleID " + productId + " order " + cooOrderSerial + " serverId " + zoneId + " roleID " + info.m_dwRoleId);
			
			foreach (RechargeShopProduct product in _productList)
			{
				Debug.Log("productID " + product.ProductID);

				if (product.ProductID == productId)
				{
					// The title joins Gain with the localized "tips_crystal" text, so a Gain of 60
					// gives "60" followed by that text with no separator added.
					BuyCWProduct(info.m_dwZoneId, extraInfo, money, product.BaseData.Gain.ToString() + Localization.GetString("tips_crystal"));
				}
			}
		}

		void BuyCWProduct(int serverId, string customInfo, int charge, string productTitle)
		{
			Debug.Log("call CW sdk");
		}

		/// <summary>
		/// Uses the short "zoneid:…|roleid:…" extra string and scales the amount at the call site
		/// rather than where money is set.
		/// </summary>
		void HandleBaiduOrder(CProto.CMD_TRADE_COMMON_ORDERSC info)
		{
			Debug.Log("order feedback Baidu");
			string productId = ConvertToString(info.m_szProductId);
            
			string cooOrderSerial = ConvertToString(info.m_szOrderId);

			string zoneId = info.m_dwZoneId.ToString();
			int money = info.m_dwAmount;
			string gameRole = ConvertToString(info.m_szThirdId);

			string extraInfo = @"zoneid:" + zoneId + @"|roleid:" + info.m_dwRoleId;
			
			Debug.Log("appleID " + productId + " order " + cooOrderSerial + " serverId " + zoneId + " roleID " + info.m_dwRoleId);
			
			foreach (RechargeShopProduct product in _productList)
			{
				Debug.Log("productID " + product.ProductID);

				if (product.ProductID == productId)
				{
					// The first argument is the literal 1, the price is money * 100 (an amount of
					// 6 becomes 600), the order id goes in the orderInfo slot and the last flag is
					// true.
					BuyBaiduProduct(1, money * 100, cooOrderSerial, extraInfo, true);
				}
			}
		}

		void BuyBaiduProduct(int waresid, int price, string orderInfo, string cpInfo, bool misAysn)
		{
			Debug.Log("call Baidu sdk");
		}

        /// <summary>
        /// Passes the order id, the Gain-plus-"tips_crystal" item name, the unscaled amount and the
        /// long key:value extra string to BuyRuigaoProduct.
        /// </summary>
        void HandleRuigaoOrder(CProto.CMD_TRADE_COMMON_ORDERSC info)
        {
            Debug.Log("order feedback Ruigao");
            string productId = ConvertToString(info.m_szProductId);

            string cooOrderSerial = ConvertToString(info.m_szOrderId);

            string zoneId = info.m_dwZoneId.ToString();
            int money = info.m_dwAmount;
            string gameRole = ConvertToString(info.m_szThirdId);

            string extraInfo = @"zoneid:" + zoneId + @"|roleid:" + info.m_dwRoleId + @"|guid:" + info.m_dwGuid + @"|orderid:" + cooOrderSerial + @"|thirdid:" + gameRole + @"|productid:" + productId;

            Debug.Log("appleID " + productId + " order " + cooOrderSerial + " serverId " + zoneId + " roleID " + info.m_dwRoleId);

            foreach (RechargeShopProduct product in _productList)
            {
                Debug.Log("productID " + product.ProductID);

                if (product.ProductID == productId)
                {
                    BuyRuigaoProduct(cooOrderSerial, product.BaseData.Gain.ToString() + Localization.GetString("tips_crystal"), money, extraInfo);
                }
            }
        }

        void BuyRuigaoProduct(string orderID, string itemName, int money, string exInfo)
        {
            Debug.Log("call Ruigao sdk");
        }

		/// <summary>
		/// Uses a bare "zone|role" extra string with no keys, for example "3|1001", and a fixed
		/// quantity of 1.
		/// </summary>
		void HandleNineoneOrder(CProto.CMD_TRADE_COMMON_ORDERSC info)
		{
			Debug.Log("order feedback Nineone");
			string productId = ConvertToString(info.m_szProductId);
            
			string cooOrderSerial = ConvertToString(info.m_szOrderId);

			string zoneId = info.m_dwZoneId.ToString();
			int money = info.m_dwAmount;
			string gameRole = ConvertToString(info.m_szThirdId);

			// Unlike the key:value strings in most handlers, the values here are bare and their
			// meaning comes from position alone.
			string extraInfo = zoneId + @"|" + info.m_dwRoleId;
			
			Debug.Log("appleID " + productId + " order " + cooOrderSerial + " serverId " + zoneId + " roleID " + info.m_dwRoleId);
			
			foreach (RechargeShopProduct product in _productList)
			{
				Debug.Log("productID " + product.ProductID);

				if (product.ProductID == productId)
				{
                    BuyNineoneProduct(money, cooOrderSerial, product.BaseData.Gain.ToString() + Localization.GetString("tips_crystal"), extraInfo, cooOrderSerial, 1);
				}
			}
		}

		void BuyNineoneProduct(float money, string orderID, string productName, string extInfo, string ProductID, int num)
		{
			Debug.Log("call Nineone sdk");
		}

		/// <summary>
		/// Same argument layout as HandleNineoneOrder, including the positional "zone|role" extra
		/// string and the quantity of 1.
		/// </summary>
		void HandleDJ91Order(CProto.CMD_TRADE_COMMON_ORDERSC info)
		{
			Debug.Log("order feedback DJ91");
			string productId = ConvertToString(info.m_szProductId);
            
			string cooOrderSerial = ConvertToString(info.m_szOrderId);

			string zoneId = info.m_dwZoneId.ToString();
			int money = info.m_dwAmount;
			string gameRole = ConvertToString(info.m_szThirdId);

			string extraInfo = zoneId + @"|" + info.m_dwRoleId;
			
			Debug.Log("appleID " + productId + " order " + cooOrderSerial + " serverId " + zoneId + " roleID " + info.m_dwRoleId);
			
			foreach (RechargeShopProduct product in _productList)
			{
				Debug.Log("productID " + product.ProductID);

				if (product.ProductID == productId)
				{
                    BuyDJ91Product(money, cooOrderSerial, product.BaseData.Gain.ToString() + Localization.GetString("tips_crystal"), extraInfo, cooOrderSerial, 1);
				}
			}
		}
		
		void BuyDJ91Product(float money, string orderID, string productName, string extInfo, string ProductID, int num)
		{
			Debug.Log("call DJ91 sdk");
		}

		/// <summary>
		/// Formats the amount as text with ".00" appended and uses the same
		/// Gain-plus-"tips_crystal" text as both product name and description.
		/// </summary>
		void HandleHuaweiProductOrder(CProto.CMD_TRADE_COMMON_ORDERSC info)
		{
			Debug.Log("order feedback Huawei");
			string productId = ConvertToString(info.m_szProductId);
            
			string cooOrderSerial = ConvertToString(info.m_szOrderId);

			string zoneId = info.m_dwZoneId.ToString();
			int money = info.m_dwAmount;
			string gameRole = ConvertToString(info.m_szThirdId);

			string extraInfo = @"zoneid:" + zoneId + @"|roleid:" + info.m_dwRoleId;
		
			Debug.Log(extraInfo);
			foreach (RechargeShopProduct product in _productList)
			{
				Debug.Log("productID " + product.ProductID);

				if (product.ProductID == productId)
				{
					// money + ".00" concatenates the int's text, so an amount of 6 becomes "6.00",
					// whatever the current culture's decimal separator.
					BuyHuaweiProduct(money + ".00", product.BaseData.Gain.ToString() + Localization.GetString("tips_crystal"), product.BaseData.Gain.ToString() + Localization.GetString("tips_crystal"), extraInfo);
				}
			}
		}

		void BuyHuaweiProduct(string amount, string productName, string productDesc, string extReserved)
		{
			Debug.Log("call huawei sdk");
		}

        /// <summary>
        /// Besides the order fields, the matching branch gathers the player's gold, VIP level, role
        /// id, name, server name and army-group name at the moment the reply arrives, and passes
        /// them to BuyXiaoMiProduct.
        /// </summary>
        void HandleXiaoMiOrder(CProto.CMD_TRADE_COMMON_ORDERSC info)
        {
            Debug.Log("order feedback xiaomi");

            string productId = ConvertToString(info.m_szProductId);

            string cooOrderSerial = ConvertToString(info.m_szOrderId);

            string zoneId = info.m_dwZoneId.ToString();
            int money = info.m_dwAmount;
            string gameRole = ConvertToString(info.m_szThirdId);

			string extraInfo = @"zoneid:" + zoneId + @"|roleid:" + info.m_dwRoleId + @"|guid:" + info.m_dwGuid + @"|orderid:" + cooOrderSerial + @"|thirdid:" + gameRole + @"|productid:" + productId;
            
            Debug.Log("appleID " + productId + " order " + cooOrderSerial + " serverId " + zoneId + " roleID " + info.m_dwRoleId);
			
			foreach (RechargeShopProduct product in _productList)
			{
				Debug.Log("productID " + product.ProductID);

				if (product.ProductID == productId)
				{
					// The master player and the current server are dereferenced without null
					// checks, so this branch needs a logged-in player and a selected server.
					Player player =	Module<CharacterManager>.Instance.MasterPlayer();

					string balance = player.GetAttribute(CONSTANT.LIFEATT_GOLD).ToString();
					string vip = player.GetAttribute(CONSTANT.LIFEATT_VIP).ToString();
					// The attribute read with CONSTANT.Version is what is passed on as lv.
					string lv = player.GetAttribute(CONSTANT.Version).ToString();
					string roleID = player.GetRoleDBID().ToString();
					string roleName = player.Name;
					string serverName = Module<GameOnlineManager>.Instance.ServerManager.CurrentServer.Name;
					ArmyGroupInfo aginfo = Module<ArmyGroupManager>.Instance.CurrentAGInfo;
					// A player outside any army group sends an empty party name instead of null.
					string party = (aginfo != null) ? aginfo.AGName : string.Empty;

					BuyXiaoMiProduct(money, cooOrderSerial, extraInfo, balance, vip, lv, party, roleName, roleID, serverName);
                }
            }
        }

		void BuyXiaoMiProduct(int money, string orderID, string cpInfo, string balance, string vip, string lv, string party, string roleName, string roleID, string serverName)
        {
            Debug.Log("call xiaomi sdk");
        }

		/// <summary>
		/// Passes a fixed ratio of 10, the product name, the order id, the unscaled amount and the
		/// long key:value extra string.
		/// </summary>
		void HandleDuoKuOrder(CProto.CMD_TRADE_COMMON_ORDERSC info)
		{
			Debug.Log("order feedback duoku");
			string productId = ConvertToString(info.m_szProductId);
            
			string cooOrderSerial = ConvertToString(info.m_szOrderId);

			string zoneId = info.m_dwZoneId.ToString();
			int money = info.m_dwAmount;
			string gameRole = ConvertToString(info.m_szThirdId);
			
			string extraInfo = @"zoneid:" + zoneId + @"|roleid:" + info.m_dwRoleId + @"|guid:" + info.m_dwGuid + @"|orderid:" + cooOrderSerial + @"|thirdid:" + gameRole + @"|productid:" + productId;
			
			Debug.Log("appleID " + productId + " order " + cooOrderSerial + " serverId " + zoneId + " roleID " + info.m_dwRoleId);
			
			foreach (RechargeShopProduct product in _productList)
			{
				Debug.Log("productID " + product.ProductID);

				if (product.ProductID == productId)
				{
					BuyDuoKuProduct(10, product.BaseData.Name, cooOrderSerial, money, extraInfo);
				}
			}
		}

		void BuyDuoKuProduct(int ratio, string productName, string orderID, int amount, string cpInfo)
		{
			Debug.Log("call duoku sdk");
		}

		/// <summary>
		/// Converts the amount to float and passes it with the order id and the extra string; the
		/// order id fills BuyDownjoyProduct's productName parameter.
		/// </summary>
		void HandleDownjoyOrder(CProto.CMD_TRADE_COMMON_ORDERSC info)
		{
			Debug.Log("order feedback downjoy");
			string productId = ConvertToString(info.m_szProductId);
            
			string cooOrderSerial = ConvertToString(info.m_szOrderId);

			string zoneId = info.m_dwZoneId.ToString();
			float money = info.m_dwAmount;
			Debug.Log("price" + money);
			string gameRole = ConvertToString(info.m_szThirdId);
			
			string extraInfo = @"zoneid:" + zoneId + @"|roleid:" + info.m_dwRoleId + @"|guid:" + info.m_dwGuid + @"|orderid:" + cooOrderSerial + @"|thirdid:" + gameRole + @"|productid:" + productId;
			
			Debug.Log("appleID " + productId + " order " + cooOrderSerial + " serverId " + zoneId + " roleID " + info.m_dwRoleId);
			
			foreach (RechargeShopProduct product in _productList)
			{
				Debug.Log("productID " + product.ProductID);

				if (product.ProductID == productId)
				{
					BuyDownjoyProduct(money, cooOrderSerial, extraInfo);
				}
			}
		}

		void BuyDownjoyProduct(float money, string productName, string extInfo)
		{
			Debug.Log("call downjoy sdk");
		}

		/// <summary>
		/// Passes a fixed game-zone label, the order id, the amount and the short
		/// "zoneid:…|roleid:…" string to BuyWandoujiaProduct.
		/// </summary>
		void HandleWandoujiaOrder(CProto.CMD_TRADE_COMMON_ORDERSC info)
		{
			Debug.Log("order feedback wandoujia");
			string productId = ConvertToString(info.m_szProductId);
            
			string cooOrderSerial = ConvertToString(info.m_szOrderId);

			string zoneId = info.m_dwZoneId.ToString();
			// Convert.ToInt64 widens the int and the result is stored as a double; the call below
			// casts it back to long, so a whole-number amount such as 6 arrives as 6 again.
			double money = System.Convert.ToInt64(info.m_dwAmount);
			string gameRole = ConvertToString(info.m_szThirdId);
			
			string extraInfo = @"zoneid:" + zoneId + @"|roleid:" + info.m_dwRoleId;
			
			Debug.Log("appleID " + productId + " order " + cooOrderSerial + " serverId " + zoneId + " roleID " + info.m_dwRoleId);
			
			foreach (RechargeShopProduct product in _productList)
			{
				Debug.Log("productID " + product.ProductID);

				if (product.ProductID == productId)
				{
					BuyWandoujiaProduct("B2Game", cooOrderSerial, (long)money, extraInfo);
				}
			}
		}

		void BuyWandoujiaProduct(string gameZone, string gameOrder, long money, string cpInfo)
		{
			Debug.Log("call wandoujia sdk");
		}
        
        /// <summary>
        /// Handles both ACCOUNT_OPT_ANZHI and ACCOUNT_OPT_BACF replies; the float amount and the
        /// long key:value extra string are passed on.
        /// </summary>
        void HandleAnzhiOrder(CProto.CMD_TRADE_COMMON_ORDERSC info)
        {
            Debug.Log("order feedback anzhi");
            string productId = ConvertToString(info.m_szProductId);
            
            string cooOrderSerial = ConvertToString(info.m_szOrderId);

            string zoneId = info.m_dwZoneId.ToString();
            float money = info.m_dwAmount;
            string gameRole = ConvertToString(info.m_szThirdId);
			
			string extraInfo = @"zoneid:" + zoneId + @"|roleid:" + info.m_dwRoleId + @"|guid:" + info.m_dwGuid + @"|orderid:" + cooOrderSerial + @"|thirdid:" + gameRole + @"|productid:" + productId;
            
            Debug.Log("appleID " + productId + " order " + cooOrderSerial + " serverId " + zoneId + " roleID " + info.m_dwRoleId);
			
			foreach (RechargeShopProduct product in _productList)
			{
				Debug.Log("productID " + product.ProductID);

				if (product.ProductID == productId)
				{
					// The pay id is the literal 0 and the order id fills the describeInfo slot.
					BuyAnzhiProduct(0, money, cooOrderSerial, extraInfo);
				}
			}
        }

        void BuyAnzhiProduct(int payId, float price, string describeInfo, string extInfo)
        {
            Debug.Log("call Anzhi sdk");
        }

		#region tongbu
		/// <summary>
		/// Sends on the NTF_TRADE_MELVERO_ORDER command, so its reply is handled by
		/// OnMelveRoProductOrder. HandleTBProductOrder below is reached only through a common-order
		/// reply whose SDK number is ACCOUNT_OPT_ZJ.
		/// </summary>
		public void SendTBOrder(string appleId)
		{
		    
		    Debug.Log("request order appleID " + appleId);
		    CMD_TRADE_MELVERO_ORDERCS cs = new CMD_TRADE_MELVERO_ORDERCS();
		    cs.m_szProductId = ConvertToLongBytes(appleId);
		    cs.m_szProductId_arraylen = (Int16)cs.m_szProductId.Length;
		    cs.Cmd = (Int32)CmdID.NTF_TRADE_MELVERO_ORDER;
		    GameOnlineManager.MainConnection.SendMsg(cs);
		}

		/// <summary>
		/// Logs through UnityNSLogger instead of Debug.Log. The matching branch reads the same
		/// player details as HandleXiaoMiOrder, but only the order id, amount and short extra
		/// string go to BuyTBProduct.
		/// </summary>
		void HandleTBProductOrder(CProto.CMD_TRADE_COMMON_ORDERSC info)
		{
			UnityNSLogger.Log("order feedback tongbu");

			string productId = ConvertToString(info.m_szProductId);
            
			string cooOrderSerial = ConvertToString(info.m_szOrderId);

			string zoneId = info.m_dwZoneId.ToString();
			int money = info.m_dwAmount;
			string gameRole = ConvertToString(info.m_szThirdId);

			string extraInfo = @"zoneid:" + zoneId + @"|roleid:" + info.m_dwRoleId;
			
			UnityNSLogger.Log("appleID " + productId + " order " + cooOrderSerial + " serverId " + zoneId + " roleID " + info.m_dwRoleId);
			
			foreach (RechargeShopProduct product in _productList)
			{
				if (product.ProductID == productId)
				{
					Player player =	Module<CharacterManager>.Instance.MasterPlayer();
					string balance = player.GetAttribute(CONSTANT.LIFEATT_GOLD).ToString();
					string vip = player.GetAttribute(CONSTANT.LIFEATT_VIP).ToString();
					string lv = player.GetAttribute(CONSTANT.Version).ToString();
					string roleID = player.GetRoleDBID().ToString();
					string roleName = player.Name;
					string serverName = Module<GameOnlineManager>.Instance.ServerManager.CurrentServer.Name;
					ArmyGroupInfo aginfo = Module<ArmyGroupManager>.Instance.CurrentAGInfo;
					string party = (aginfo != null) ? aginfo.AGName : string.Empty;

					BuyTBProduct(cooOrderSerial, money, extraInfo);
				}
			}
		}

		void BuyTBProduct(string orderID, int money, string extInfo)
		{
			Debug.Log("call tongbu sdk");
		}
		#endregion

    	/// <summary>
    	/// The lv, role id and name are read from the master player, and the reply's m_dwGuid goes
    	/// in BuyUCProduct's serverID slot; the int amount is widened to float.
    	/// </summary>
    	void HandleUCProductOrder(CProto.CMD_TRADE_COMMON_ORDERSC info)
    	{
    		UnityNSLogger.Log("order feedback uc");
    		string productId = ConvertToString(info.m_szProductId);
            
    		string cooOrderSerial = ConvertToString(info.m_szOrderId);

    		int zoneId = info.m_dwZoneId;
    		int money = info.m_dwAmount;
    		string gameRole = ConvertToString(info.m_szThirdId);

    		string extraInfo = @"zoneid:" + zoneId + @"|roleid:" + info.m_dwRoleId + @"|guid:" + info.m_dwGuid + @"|orderid:" + cooOrderSerial + @"|thirdid:" + gameRole + @"|productid:" + productId;

			UnityNSLogger.Log("appleID " + productId + " order " + cooOrderSerial + " serverId " + zoneId + " roleID " + info.m_dwRoleId);
			
			foreach (RechargeShopProduct product in _productList)
			{
				if (product.ProductID == productId)
				{
					Player player =	Module<CharacterManager>.Instance.MasterPlayer();
					string lv = player.GetAttribute(CONSTANT.Version).ToString();
					string roleID = player.GetRoleDBID().ToString();
					string roleName = player.Name;

					// Needs a master player, because the role details above are read from it
					// without a null check.
					BuyUCProduct(money, roleID, roleName, lv, info.m_dwGuid, extraInfo);
				}
			}
		}
		
		void BuyUCProduct(float price, string roleId, string roleName, string lv, int serverID, string cpPrivateInfo)
		{
			Debug.Log("call uc sdk");
		}

		/// <summary>
		/// Uses the product name for both the pay name and its description and scales the amount by
		/// 10, so 6 becomes 60.
		/// </summary>
		void HandleGfanProductOrder(CProto.CMD_TRADE_COMMON_ORDERSC info)
		{
			UnityNSLogger.Log("order feedback gfan");
			string productId = ConvertToString(info.m_szProductId);
            
			string cooOrderSerial = ConvertToString(info.m_szOrderId);

			int zoneId = info.m_dwZoneId;
			int money = info.m_dwAmount;
			string gameRole = ConvertToString(info.m_szThirdId);

			UnityNSLogger.Log("appleID " + productId + " order " + cooOrderSerial + " serverId " + zoneId + " roleID " + info.m_dwRoleId);
			
			foreach (RechargeShopProduct product in _productList)
			{
				if (product.ProductID == productId)
				{
					BuyGfanProduct(product.BaseData.Name, product.BaseData.Name, money * 10, cooOrderSerial);
				}
			}
		}

		void BuyGfanProduct(string payName, string payDesc, int money, string orderId)
		{
			Debug.Log("call gfan sdk");
		}

        /// <summary>
        /// Builds a positional "order|zone|role" string and passes it, with the current account's
        /// name, the zone and the product name, to BuyKuaiYongProduct.
        /// </summary>
        void HandleKuaiYongProductOrder(CProto.CMD_TRADE_COMMON_ORDERSC info)
        {
            UnityNSLogger.Log("order feedback kuaiyong");
			int accountRoleId = info.m_dwRoleId;
			string productId = ConvertToString(info.m_szProductId);
            
			string cooOrderSerial = ConvertToString(info.m_szOrderId);
			int zoneId = info.m_dwZoneId;
			int money = info.m_dwAmount;
			string gameRole = ConvertToString(info.m_szThirdId);
			// Its fields are in a different order from the Nineone string: the order id first,
			// then zone, then role.
			string extraInfo = cooOrderSerial + @"|" + zoneId + @"|" + accountRoleId;
			UnityNSLogger.Log("appleID " + productId + " order " + cooOrderSerial + " serverId " + zoneId + " roleID " + info.m_dwRoleId);
			
			foreach (RechargeShopProduct product in _productList)
			{
				if (product.ProductID == productId)
				{
					// Requires AccountManager.CurrentAccount to be set, because AccountName is
					// read from it without a check.
					string pidStr = Module<GameOnlineManager>.Instance.AccountManager.CurrentAccount.AccountName;
					BuyKuaiYongProduct(pidStr, zoneId, product.BaseData.Name, money, extraInfo);
				}
			}
        }
		
		void BuyKuaiYongProduct(string guid, int zoneID, string productName, float money, string orderId)
		{
			Debug.Log("call kuaiyong sdk");
		}

		/// <summary>
		/// Passes the product id, product name, order id and a '^'-separated extra string to
		/// BuyElmeroProduct.
		/// </summary>
		void HandleElmeroProductOrder(CProto.CMD_TRADE_COMMON_ORDERSC info)
		{
			UnityNSLogger.Log("order feedback elmero");
			int accountRoleId = info.m_dwRoleId;
			string productId = ConvertToString(info.m_szProductId);

			string orderID = ConvertToString(info.m_szOrderId);
			int zoneId = info.m_dwZoneId;
			int amount = info.m_dwAmount;
			string gameRole = ConvertToString(info.m_szThirdId);
			// Joined with '^' rather than '|': zone, role and product id, for example "3^1001^p1".
			string extraInfo = zoneId + @"^" + accountRoleId + @"^" + productId;
			UnityNSLogger.Log("appleID " + productId + " order " + orderID + " serverId " + zoneId + " roleID " + info.m_dwRoleId);

			foreach (RechargeShopProduct product in _productList)
			{
				if (product.ProductID == productId)
				{
					string pidStr = Module<GameOnlineManager>.Instance.AccountManager.CurrentAccount.AccountName;
					BuyElmeroProduct(productId, product.BaseData.Name, orderID, extraInfo);
				}
			}
		}
		
		void BuyElmeroProduct(string productID, string productName, string orderID, string cpInfo)
		{
			Debug.Log("call elmero sdk");
		}

		/// <summary>
		/// Passes the product id, the unscaled amount and a '^'-separated extra string to
		/// BuyNaverProduct.
		/// </summary>
		void HandleNaverProductOrder(CProto.CMD_TRADE_COMMON_ORDERSC info)
		{
			UnityNSLogger.Log("order feedback naver");
			int accountRoleId = info.m_dwRoleId;
			string productId = ConvertToString(info.m_szProductId);

			string orderID = ConvertToString(info.m_szOrderId);
			int zoneId = info.m_dwZoneId;
			int money = info.m_dwAmount;
			string gameRole = ConvertToString(info.m_szThirdId);
			// Four '^'-separated fields in the order zone, role, order and amount, for example
			// "3^1001^o9^6".
			string extraInfo = zoneId + @"^" + accountRoleId + @"^" + orderID + @"^" + money;
			UnityNSLogger.Log("appleID " + productId + " order " + orderID + " serverId " + zoneId + " roleID " + info.m_dwRoleId);
			
			foreach (RechargeShopProduct product in _productList)
			{
				if (product.ProductID == productId)
				{
					string pidStr = Module<GameOnlineManager>.Instance.AccountManager.CurrentAccount.AccountName;
					BuyNaverProduct(productId, money, extraInfo);
				}
			}
		}
		
		void BuyNaverProduct(string productID, int price, string cpInfo)
		{
			Debug.Log("call naver sdk");
		}
		
		/// <summary>
		/// Passes the float amount, the product name and the long key:value extra string to
		/// BuyDJJProduct.
		/// </summary>
		void HandleDJJProductOrder(CProto.CMD_TRADE_COMMON_ORDERSC info)
		{
			UnityNSLogger.Log("order feedback DJJ");
			int accountRoleId = info.m_dwRoleId;
			string productId = ConvertToString(info.m_szProductId);

			string orderID = ConvertToString(info.m_szOrderId);
			int zoneId = info.m_dwZoneId;
			int money = info.m_dwAmount;
			string gameRole = ConvertToString(info.m_szThirdId);
			string extraInfo = @"zoneid:" + zoneId + @"|roleid:" + info.m_dwRoleId + @"|guid:" + info.m_dwGuid + @"|orderid:" + orderID + @"|thirdid:" + gameRole + @"|productid:" + productId;
			UnityNSLogger.Log("appleID " + productId + " order " + orderID + " serverId " + zoneId + " roleID " + info.m_dwRoleId);
			
			foreach (RechargeShopProduct product in _productList)
			{
				if (product.ProductID == productId)
				{
					string pidStr = Module<GameOnlineManager>.Instance.AccountManager.CurrentAccount.AccountName;
					BuyDJJProduct(money, product.BaseData.Name, extraInfo);
				}
			}
		}

		void BuyDJJProduct(float price, string productName, string cpInfo)
		{
			Debug.Log("call DJJ sdk");
		}

		/// <summary>
		/// Passes the product id, the Gain-plus-"tips_crystal" text and the short
		/// "zoneid:…|roleid:…" string to BuyFortumoProduct.
		/// </summary>
		void HandleFortumoProductOrder(CProto.CMD_TRADE_COMMON_ORDERSC info)
		{
			UnityNSLogger.Log("order feedback Fortumo");
			int accountRoleId = info.m_dwRoleId;
			string productId = ConvertToString(info.m_szProductId);
			
			string orderID = ConvertToString(info.m_szOrderId);
			int zoneId = info.m_dwZoneId;
			int money = info.m_dwAmount;
			string gameRole = ConvertToString(info.m_szThirdId);
			
			string extraInfo = @"zoneid:" + zoneId + @"|roleid:" + info.m_dwRoleId;
			UnityNSLogger.Log("appleID " + productId + " order " + orderID + " serverId " + zoneId + " roleID " + info.m_dwRoleId);
			
			foreach (RechargeShopProduct product in _productList)
			{
				if (product.ProductID == productId)
				{
					BuyFortumoProduct(productId, product.BaseData.Gain.ToString() + Localization.GetString("tips_crystal"), extraInfo);
				}
			}
		}
		
		void BuyFortumoProduct(string appleID, string displayString, string productName)
		{
			Debug.Log("call Fortumo sdk");
		}

		/// <summary>
		/// Uses '=' instead of ':' inside each pair of the extra string, and passes only the
		/// product id and that string to BuyKTProduct.
		/// </summary>
		void HandleKTProductOrder(CProto.CMD_TRADE_COMMON_ORDERSC info)
		{
			UnityNSLogger.Log("order feedback KT");
			int accountRoleId = info.m_dwRoleId;
			string productId = ConvertToString(info.m_szProductId);
			
			string orderID = ConvertToString(info.m_szOrderId);
			int zoneId = info.m_dwZoneId;
			int amount = info.m_dwAmount;
			string gameRole = ConvertToString(info.m_szThirdId);
			
			//zoneid|roleid|orderid|amount
			string extraInfo = @"zoneid=" + zoneId + @"|roleid=" + accountRoleId + @"|orderid=" + orderID + @"|amount=" + amount;
			UnityNSLogger.Log("appleID " + productId + " order " + orderID + " serverId " + zoneId + " roleID " + info.m_dwRoleId);

			foreach (RechargeShopProduct product in _productList)
			{
				if (product.ProductID == productId)
				{
					string pidStr = Module<GameOnlineManager>.Instance.AccountManager.CurrentAccount.AccountName;
					BuyKTProduct(productId, extraInfo);
				}
			}
		}
		
		void BuyKTProduct(string productID, string cpInfo)
		{
			Debug.Log("call KT sdk");
		}

		void HandleLGProductOrder(CProto.CMD_TRADE_COMMON_ORDERSC info)
		{
			UnityNSLogger.Log("order LG");
			int accountRoleId = info.m_dwRoleId;
			string productId = ConvertToString(info.m_szProductId);
			
			string orderID = ConvertToString(info.m_szOrderId);
			int zoneId = info.m_dwZoneId;
			int amount = info.m_dwAmount;
			string gameRole = ConvertToString(info.m_szThirdId);
		 
			// Same '='-based layout as the KT string, for example
			// "zoneid=3|roleid=1001|orderid=o9|amount=6".
			string extraInfo = @"zoneid=" + zoneId + @"|roleid=" + accountRoleId + @"|orderid=" + orderID + @"|amount=" + amount;
			UnityNSLogger.Log("appleID " + productId + " order " + orderID + " serverId " + zoneId + " roleID " + info.m_dwRoleId);

			foreach (RechargeShopProduct product in _productList)
			{
				if (product.ProductID == productId)
				{
					string pidStr = Module<GameOnlineManager>.Instance.AccountManager.CurrentAccount.AccountName;
					BuyLGProduct(productId, extraInfo);
				}
			}
		}
		
		void BuyLGProduct(string productID, string cpInfo)
		{
			Debug.Log("call LG sdk");
		}
		#endregion

		#region Set Data

		/// <summary>
		/// Replaces the whole product list with the server's current one; order replies that arrive
		/// before this has run match nothing.
		/// </summary>
		public void OnProductInfo(ref byte[] data, int msgLen)
		{
		    // The list is cleared here because CreateRechargeData only appends, so a second
		    // product-info message would otherwise add every product again.
		    _productList.Clear();
		    CProto.CMD_TRADE_IAP_INFOSC info = new CProto.CMD_TRADE_IAP_INFOSC();
		    info.Decode(ref data, 0, msgLen);
		    CreateRechargeData(info.m_oItems);
		}

        /// <summary>
        /// The server's salary status becomes true only when m_bVIPSalaryStatus is 1.
        /// CheckSalaryState then copies it onto the current level's entry and clears every other
        /// level.
        /// </summary>
        public void OnSalaryInfo( ref byte[] data, int msgLen)
        {         
            CProto.CMD_BENEFIT_SALARY_INFOSC info = new CProto.CMD_BENEFIT_SALARY_INFOSC();
            info.Decode(ref data, 0, msgLen);
            _getSalary = (info.m_bVIPSalaryStatus == 1 ? true : false);
            CheckSalaryState(); 
        }

        /// <summary>
        /// Reply to GetGift for the level saved in _giftLevel. Result 0 clears that level's gift
        /// flag and shows the "vip_getgift" notice with the level number, result 1 shows
        /// "bag_full", and any other result shows nothing. The panel is refreshed in every case.
        /// </summary>
        public void OnGetGift( ref byte[] data, int msgLen)
        {
            CProto.CMD_BENEFIT_GIFTSC info = new CProto.CMD_BENEFIT_GIFTSC();
            info.Decode(ref data, 0, msgLen);

            // The level formatted into the notice is _giftLevel, which holds whatever the latest
            // GetGift call stored.
            if (info.m_bResult == 0)
            {
                _vipInfos[((Int16)_giftLevel)].GetVipGift = false;
               
                UIMsgCenter.Notify(string.Format(Localization.GetString("vip_getgift"), _giftLevel), false);
            }
            else if (info.m_bResult == 1)
            {
                UIMsgCenter.Notify(Localization.GetString("bag_full"), false);
            }
            // Runs on every result, including failures, so the panel is redrawn from the current
            // flag for that level.
            RefreshPanel((Int16)_giftLevel);

        }

        /// <summary>
        /// Result 0 clears both the current level's salary flag and the cached _getSalary value,
        /// then shows the "vip_getsalary" notice. Other results only refresh the panel for
        /// CurrentVipLevel.
        /// </summary>
        public void OnGetSalary(ref byte[] data, int msgLen)
        {
            CProto.CMD_BENEFIT_VIP_DAILYSC info = new CProto.CMD_BENEFIT_VIP_DAILYSC();
            info.Decode(ref data, 0, msgLen);

            if (info.m_bResult == 0)
            {
                _vipInfos[((Int16)CurrentVipLevel)].GetVipSalary = false;

                _getSalary = false;

                UIMsgCenter.Notify(string.Format(Localization.GetString("vip_getsalary"), CurrentVipLevel), false);
            }
            RefreshPanel((Int16)CurrentVipLevel);
        }
           

        /// <summary>
        /// Saves the level before sending, because the NTF_BENEFIT_GIFT reply does not tell
        /// OnGetGift which level it answers.
        /// </summary>
        public void GetGift(int vipLevel)
        {
            _giftLevel = vipLevel;
            CProto.CMD_BENEFIT_GIFTCS cs = new CProto.CMD_BENEFIT_GIFTCS();
            cs.m_dwVipLvl = vipLevel;
            cs.Cmd = (Int32)CmdID.NTF_BENEFIT_GIFT;
            GameOnlineManager.MainConnection.SendMsg(cs);
        }

        /// <summary>
        /// Asks for the salary state of CurrentVipLevel; the answer arrives on
        /// NTF_BENEFIT_SALARY_INFO at OnSalaryInfo.
        /// </summary>
        public void GetSalaryInfo()
        {
            CProto.CMD_BENEFIT_SALARY_INFOCS cs = new CProto.CMD_BENEFIT_SALARY_INFOCS();
            cs.m_dwVipLvl = CurrentVipLevel;
            cs.Cmd = (Int32)CmdID.NTF_BENEFIT_SALARY_INFO;
            GameOnlineManager.MainConnection.SendMsg(cs);
        }

        /// <summary>
        /// Requests the daily salary for CurrentVipLevel; OnGetSalary handles the reply.
        /// </summary>
        public void GetSalary()
        {
            CProto.CMD_BENEFIT_VIP_DAILYCS cs = new CProto.CMD_BENEFIT_VIP_DAILYCS();
            cs.m_dwVipLvl = CurrentVipLevel;
            cs.Cmd = (Int32)CmdID.NTF_BENEFIT_VIP_DAILY;
            GameOnlineManager.MainConnection.SendMsg(cs);
        }

        /// <summary>
        /// Pairs each server item with the recharge-table row at the same position plus one,
        /// overwrites that row's price, gain, name, icon, discount and id with the server values,
        /// and appends a product wrapping it. An empty array adds nothing and leaves DesStr as it
        /// was.
        /// </summary>
        public void CreateRechargeData(CProto.IAPItem[] items)
        {
            RechargeShopProduct product = null;
            int count = items.Length;
            for (int i = 0; i < count; i++)
            {
                // Rows are 1-based: item 0 reads row 1 and item 2 reads row 3. The table therefore
                // needs at least as many rows as the server sends items, or info is null and the
                // next access throws.
                RechargeInfoData info = _rechargeInfoDataMgr.GetData((short)(i+1)) as RechargeInfoData;

                // DesStr is read before any field is overwritten, and saledescribe is not among
                // the fields set below, so it always keeps the table's text.
                if (i == 0) { 
                    DesStr = info.saledescribe; }

                string id = ConvertToString(items[i].m_szIAPId);
                
                
                // The server's item id is narrowed to Int16, and the other fields take the decoded
                // values, with byte strings turned into text through ConvertToString.
                info.ID = (Int16)items[i].m_wItemID;
                info.Price = items[i].m_dwPrice;
                info.Gain = items[i].m_dwGold;
                info.Discount = ConvertToString(items[i].m_szDiscount);
                info.Name = ConvertToString(items[i].m_szItemName);
                info.SpriteName = ConvertToString(items[i].m_szIcon);


                    // Each product is built from the string id, the updated row and the item's
                    // m_dwShenFlag.
                    product = new RechargeShopProduct(id, info, items[i].m_dwShenFlag);

                _productList.Add(product);
            }
        }
		#endregion

        #region Dispose

        /// <summary>
        /// Unregisters the handlers on MainConnection and then drops both collections. After this,
        /// any method that touches _vipInfos or _productList throws NullReferenceException, so
        /// Dispose has to be the last call on the instance.
        /// </summary>
        public void Dispose()
        {
            GameOnlineManager.MainConnection.UnregisterMsg((Int32)CmdID.NTF_TRADE_IAP, OnWarp);
            GameOnlineManager.MainConnection.UnregisterMsg((Int32)CmdID.NTF_TRADE_IAP_INFO, OnProductInfo);

            GameOnlineManager.MainConnection.UnregisterMsg((Int32)CmdID.NTF_BENEFIT_GIFT, OnGetGift);
            GameOnlineManager.MainConnection.UnregisterMsg((Int32)CmdID.NTF_BENEFIT_VIP_DAILY, OnGetSalary);
            GameOnlineManager.MainConnection.UnregisterMsg((Int32)CmdID.NTF_BENEFIT_SALARY_INFO, OnSalaryInfo);

            GameOnlineManager.MainConnection.UnregisterMsg((Int32)CmdID.NTF_TRADE_91_ORDER, On91ProductOrder);
            GameOnlineManager.MainConnection.UnregisterMsg((Int32)CmdID.NTF_TRADE_PP_ORDER, OnPPProductOrder);
            GameOnlineManager.MainConnection.UnregisterMsg((Int32)CmdID.NTF_TRADE_IPAY_ORDER, OnIAppPayProductOrder);
            GameOnlineManager.MainConnection.UnregisterMsg((Int32)CmdID.NTF_TRADE_MELVERO_ORDER, OnMelveRoProductOrder);

            GameOnlineManager.MainConnection.UnregisterMsg((Int32)CmdID.NTF_TRADE_MOL_ORDER, OnMolOrder);
            GameOnlineManager.MainConnection.UnregisterMsg((Int32)CmdID.NTF_TRADE_COMMON_ORDER, OnCommonOrder);

			GameOnlineManager.MainConnection.UnregisterMsg((Int32)CmdID.NTF_TRADE_GPLAY_ORDER, OnGPlayOrder);
			GameOnlineManager.MainConnection.UnregisterMsg((Int32)CmdID.NTF_TRADE_GPLAY_ORDER_CONFIRM, OnGPlayConfirm);

            GameOnlineManager.MainConnection.UnregisterMsg((Int32)CmdID.NTF_CONSUMESTAT_CONSUME, OnConsumeStat);
            GameOnlineManager.MainConnection.UnregisterMsg((Int32)CmdID.NTF_CONSUMESTAT_REWARD, OnConsumeReward);
            GameOnlineManager.MainConnection.UnregisterMsg((Int32)CmdID.NTF_CONSUMESTAT_CHARGEOK, OnChargeOK);


            // The collections are cleared before the fields are set to null.
            _vipInfos.Clear();
            _productList.Clear();

            _vipInfos = null;
            _productList = null;
        }

        #endregion

        #region Event

        /// <summary>
        /// Subscribers are notified by FireRefreshGiftStateEvent.
        /// </summary>
        public event RefreshGiftState refreshGiftStatetHandler;

        /// <summary>
        /// Raised from RefreshVipLevel only when the level read from the player is higher than the
        /// stored one.
        /// </summary>
        public event RefreshVipLevelHandler refreshVipLevelHandler;

        public delegate void RefreshGiftState();

        /// <summary>
        /// Invokes the gift-state subscribers with no arguments and does nothing when there are
        /// none.
        /// </summary>
        public void FireRefreshGiftStateEvent()
        {
            if (refreshGiftStatetHandler != null)
            {
                refreshGiftStatetHandler();
            }
        }

        public delegate void RefreshVipLevelHandler(int level);
        /// <summary>
        /// Passes the new level to the subscribers and does nothing when there are none.
        /// </summary>
        public void FireRefreshVipLevelEvent(int level)
        {
            if (refreshVipLevelHandler != null)
            {
                refreshVipLevelHandler(level);
            }
        }

        #endregion

        #region UI
        /// <summary>
        /// Redraws the open VIP panel from the entry for vipLevel; nothing happens when no
        /// VIPShowView instance exists. The level must be a key in _vipInfos.
        /// </summary>
        public void RefreshPanel(Int16 vipLevel)
        {
            if (VIPShowView.Instance != null)
            {
                VipPanel panel = VIPShowView.Instance.GetCurrentPanel();
                panel.ResetPanel(_vipInfos[vipLevel]);
            }
        }
        #endregion
		
        /// <summary>
        /// Decodes a consume notice and forwards its point name, count and price to
        /// TalkingDataFacade.Inst.OnPurchase.
        /// </summary>
        public void OnConsumeStat(ref byte[] data,int msgLen)
        {
            CProto.CMD_CONSUMESTAT_CONSUMESC info = new CProto.CMD_CONSUMESTAT_CONSUMESC();
            info.Decode(ref data, 0, msgLen);
            string consumePoint = DRAVEVANHelper.ConvertToString(info.m_szConsumePoint);
            TalkingDataFacade.Inst.OnPurchase(consumePoint, info.m_nCount, info.m_nPrice);
        }

        /// <summary>
        /// Decodes a reward notice and forwards its point name and amount to
        /// TalkingDataFacade.Inst.OnReward.
        /// </summary>
        public void OnConsumeReward(ref byte[] data,int msgLen)
        {
            CProto.CMD_CONSUMESTAT_REWARDSC info = new CProto.CMD_CONSUMESTAT_REWARDSC();
            info.Decode(ref data,0,msgLen);
            string consumePoint = DRAVEVANHelper.ConvertToString(info.m_szConsumePoint);
            TalkingDataFacade.Inst.OnReward(consumePoint, info.m_nAmount);
        }

        /// <summary>
        /// Reports a completed charge to TalkingDataFacade as a request followed by a success for
        /// the same order id. The pay type "mol" uses the currency amount and code from the
        /// message; any other pay type takes its amount from the item name.
        /// </summary>
        public void OnChargeOK(ref byte[] data,int msgLen)
        {
            CProto.CMD_CONSUMESTAT_CHARGEOKSC info = new CProto.CMD_CONSUMESTAT_CHARGEOKSC();
            info.Decode(ref data,0,msgLen);
            string orderId = DRAVEVANHelper.ConvertToString(info.m_szOrderId);
            string itemName = DRAVEVANHelper.ConvertToString(info.m_szItemName);
            string payType = DRAVEVANHelper.ConvertToString(info.m_szPayType);
            string currenceCode = DRAVEVANHelper.ConvertToString(info.m_szCurrencyCode);
            // The comparison is exact and case-sensitive, so only the lowercase "mol" takes this
            // branch.
            if(payType == "mol")
            {
                TalkingDataFacade.Inst.OnChargeRequest(orderId,itemName, info.m_nCurrency,currenceCode, info.m_nVCurrency, payType);
                TalkingDataFacade.Inst.OnChargeSuccess(orderId);
            }
            else
            {
                double amount = 0;

                // Each item name maps to one fixed amount, and several names share a case. For
                // example, "com.cylabex.uph.usd5" gives 30 and "cn.lordabex.uf.product1" gives 6.
                // Any name not listed leaves amount at 0.
                switch (itemName)
                {
                    case "cn.lordabex.uf.product7":    //6元
                    case "cn.lordabex.uf.product1":
                    case "com.cylabex.uph.usd1":
                        amount = 6;
                        break;
                    case "cn.lordabex.uf.product2": //30元
                    case "com.cylabex.uph.usd5":
                        amount = 30;
                        break;
                    case "cn.lordabex.uf.product3": //98元
                    case "com.cylabex.uph.usd15":
                        amount = 98;
                        break;
                    case "cn.lordabex.uf.product4":    //148元
                    case "com.cylabex.uph.usd22":
                        amount = 148;
                        break;
                    case "cn.lordabex.uf.product5":    //298元
                    case "com.cylabex.uph.usd47":

                        amount = 298;
                        break;
                    case "cn.lordabex.uf.product6": //648元
                    case "com.cylabex.uph.usd100":
                        amount = 648;
                        break;
                }

                // An item name that is not listed only logs "amount = 0", so nothing is sent to
                // TalkingDataFacade or MATInterface for that charge.
                if (amount != 0)
                {
                    Debug.Log(itemName + "|" + amount);
                    TalkingDataFacade.Inst.OnChargeRequest(orderId, itemName, amount, "RMB", info.m_nVCurrency, payType);
                    TalkingDataFacade.Inst.OnChargeSuccess(orderId);
					PayTrackOfOverseaEn(amount, "RMB");
                }
                else
                {
                    Debug.Log("amount = 0");
                }
            }
        }

		/// <summary>
		/// Sends the purchase to MATInterface three times: it sets the currency code, tracks
		/// "purchase" with the amount as text, and records the action with the amount and "RMB".
		/// </summary>
		private void PayTrackOfOverseaEn(double amount, string currenceCode)
		{
			MATInterface.SetCurrenceCodeAndroid(currenceCode);
			// amount + string.Empty turns the double into its default text, so 30 becomes "30" and
			// 6 becomes "6".
			MATInterface.TrackAndroid("purchase", amount + string.Empty);
			MATInterface.MATActionAndroid("purchase", amount, "RMB");
		}

        /// <summary>
        /// Every member has an explicit value from 0 to 13, so reordering the members does not
        /// change their numbers.
        /// </summary>
        public enum VipFunction
	    {
	        welfareTimes=0,
		    endBattleTime= 1,     
		    resetEliteTimes= 2 ,  
		    buySPTimes= 3    ,    
		    arenaTimes     = 4,     
		    forgeTimes     = 5,     
		    openPracticsMode=6, 
		    discountFeatShop= 7, 
		    disableTacticsCD= 8, 
		    refreshActivity= 9 , 
		    openTattooOnekey=10, 
		    refreshBlackShop=11, 
		    disableAutoBattleCD=12, 
		    openActivityOnekey=13
	    }

    }
}
