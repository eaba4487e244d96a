using UnityEngine;

namespace Assets.GameLogic.GameModules.BenefitModule
{
    /// <summary>
    /// One entry of the daily sign-in list. State 0 is unavailable, 1 claimable, 2 claimed;
    /// FunctionName names the SignInItem handler a click sends.
    /// </summary>
    public class DailyReward
    {
        public BenefitModule.RewardType Type;
        public int state;
        public int CoinGain;
        public int CurrentTimes;
        public uint ConsumeGold;
        public string icon;
        public string name;
        public string msg;
        public string FunctionName;
        public GameObject EevenReceiver;
    }
}
