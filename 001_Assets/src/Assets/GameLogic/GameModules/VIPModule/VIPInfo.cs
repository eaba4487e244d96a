using Assets.GameLogic.Data;

namespace Assets.GameLogic.GameModules.VIPModule
{
    /// <summary>
    /// One VIP level: its table rows and whether its gift and today's salary can be taken.
    /// </summary>
    public class VIPInfo
    {
        public VipData BasData;
        public VipSalaryData SalaryData;
        public bool GetVipGift;
        public bool GetVipSalary;

        public VIPInfo(bool getVipGift, bool getVipSalary, VipData basData, VipSalaryData salaryData)
        {
            GetVipGift = getVipGift;
            GetVipSalary = getVipSalary;
            BasData = basData;
            SalaryData = salaryData;
        }
    }
}
