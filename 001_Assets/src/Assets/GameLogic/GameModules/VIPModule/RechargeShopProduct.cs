using Assets.GameLogic.Data;

namespace Assets.GameLogic.GameModules.VIPModule
{
    /// <summary>
    /// A product of the recharge shop: the store's product id and its shop row.
    /// </summary>
    public class RechargeShopProduct
    {
        public string ProductID;
        public RechargeInfoData BaseData;
        public int ShenFlag;

        public RechargeShopProduct(string productID, RechargeInfoData baseData, int shenFlag)
        {
            ProductID = productID;
            BaseData = baseData;
            ShenFlag = shenFlag;
        }
    }
}
