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
        private List<Commodity> _commodities = new List<Commodity>();

        private ShopModule()
        {
        }

        public Commodity GetCommodity(PackObject obj)
        {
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
