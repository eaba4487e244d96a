/*
 * Asks the server for the list of the shop type in CurrentShopType, rebuilds the commodities from
 * the base ids it returns and hands them to the view through the sale-list event. Buying and
 * selling only send requests; their answers are not handled here. CurrentShopType has to be set
 * before RequestList, since a list for any other type is dropped.
 */
using System;
using System.Collections.Generic;
using Assets.GameLogic.GameModules.GameOnlineModule;
using Assets.GameLogic.GameModules.PackModule;
using CProto;

namespace Assets.GameLogic.GameModules.ShopModule
{
    /// <summary>
    /// A shop's offer of one item.
    /// </summary>
    public class Commodity
    {
        public PackObject Item;
    }

    /// <summary>
    /// The commodities of the open shop and the requests that sell bag objects to it and buy from it.
    /// </summary>
    public class ShopModule
    {
        public delegate void RefreshShopSaleListEventHandler(Commodity[] comms);

        public event RefreshShopSaleListEventHandler refreshShopSaleListEventHandler;

        /// <summary>
        /// Commodities of the last accepted list, each holding its own PackObject built from a base
        /// id.
        /// </summary>
        private List<Commodity> _commodities = new List<Commodity>();

        public static ShopModule Instance
        {
            get { return Assets.Core.Module<ShopModule>.Instance; }
        }

        public int CurrentShopType { get; set; }

        private ShopModule()
        {
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_SHOP_LIST, OnShopList);
        }

        public void RequestList()
        {
            CMD_SHOP_LISTCS cmd = new CMD_SHOP_LISTCS();
            cmd.Cmd = (int)CmdID.NTF_SHOP_LIST;
            cmd.m_bShopType = (byte)CurrentShopType;
            GameOnlineManager.MainConnection.SendMsg(cmd);
        }

        private void OnShopList(ref byte[] data, int msgLen)
        {
            CMD_SHOP_LISTSC msg = new CMD_SHOP_LISTSC();
            msg.Decode(ref data, 0, msgLen);
            // A list answer for a shop type other than the current one is ignored, and the old
            // commodities stay.
            if (msg.m_bShopType != CurrentShopType)
            {
                return;
            }
            _commodities.Clear();
            foreach (uint baseId in msg.m_adwBaseID)
            {
                Commodity comm = new Commodity();
                // Each item is set up from its base id alone, with BaseID set before Initialize.
                comm.Item = new PackObject();
                comm.Item.BaseID = baseId;
                comm.Item.Initialize();
                _commodities.Add(comm);
            }
            if (refreshShopSaleListEventHandler != null)
            {
                // The array is a copy, but the commodities in it are shared with this module.
                refreshShopSaleListEventHandler(_commodities.ToArray());
            }
        }

        public Commodity GetCommodity(PackObject obj)
        {
            // Matches by reference, so only a PackObject taken from this module's commodities is
            // found; any other object gives null.
            return _commodities.Find(c => c.Item == obj);
        }

        public void SellOperation(PackObject obj)
        {
            CMD_SHOP_SELLCS cmd = new CMD_SHOP_SELLCS();
            cmd.Cmd = (int)CmdID.NTF_SHOP_SELL;
            cmd.m_dwBaseID = obj.BaseID;
            cmd.m_bPos = obj.Pos;
            GameOnlineManager.MainConnection.SendMsg(cmd);
        }

        public void BuyOperation(Commodity com)
        {
            // A null commodity, as GetCommodity returns for an unknown object, sends nothing.
            if (com == null)
            {
                return;
            }
            CMD_SHOP_BUYCS cmd = new CMD_SHOP_BUYCS();
            cmd.Cmd = (int)CmdID.NTF_SHOP_BUY;
            cmd.m_dwBaseID = com.Item.BaseID;
            GameOnlineManager.MainConnection.SendMsg(cmd);
        }
    }
}
