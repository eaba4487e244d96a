/*
 * Keeps the data of the four prize wheels and sends spin requests. At construction it registers
 * two server handlers. The info message refills every wheel's prize list and replaces the spin
 * costs and key item IDs. The hunt reply stores the won item and passes the result code to
 * LotteryUI_Content. LotteryHuntSend records the wheel type, which getTreasureNum then reads, so
 * that count follows the last spin sent, while the numbered getters give each wheel's prizes,
 * counts and cost directly.
 */
using System;
using System.Collections.Generic;
using Assets.Core;
using Assets.GameLogic.GameModules.GameOnlineModule;
using CProto;

namespace Assets.GameLogic.GameModules.LotteryManager
{
    /// <summary>
    /// The four prize wheels as the server sends them at login (1 hero, 2 dragon, 3 god, 4 gold
    /// country): their prizes, the crystal cost of a spin and the key items; and the spin request,
    /// whose result reaches LotteryUI_Content.LotteryHuntResult.
    /// </summary>
    public class LotteryManager
    {
        private const int WheelCount = 4;

        /// <summary>
        /// Indexed by wheel type, so types 1 to 4 index directly and slot 0 is never filled and
        /// stays empty.
        /// </summary>
        private List<TreasureItem>[] _treasure = new List<TreasureItem>[WheelCount + 1];
        /// <summary>
        /// Starts empty, so GoldPerTime returns 0 for every wheel until the info message arrives.
        /// </summary>
        private uint[] _goldPerTime = new uint[0];
        private uint _heroKeyID;
        private uint _dragonKeyID;
        /// <summary>
        /// Wheel type of the last spin sent; it is 0 before any spin, which points getTreasureNum
        /// at the empty slot 0 and gives 0.
        /// </summary>
        private int _huntType;
        private int _presentID;

        public static LotteryManager Instance
        {
            get { return Module<LotteryManager>.Instance; }
        }

        /// <summary>
        /// Every list is made before the handlers are registered, so the info handler can always
        /// clear and fill them.
        /// </summary>
        private LotteryManager()
        {
            for (int i = 0; i <= WheelCount; i++)
            {
                _treasure[i] = new List<TreasureItem>();
            }
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_LOTTERY_INFO, OnLotteryInfo);
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_LOTTERY_HUNT, OnLotteryHunt);
        }

        private void OnLotteryInfo(ref byte[] data, int msgLen)
        {
            CMD_LOTTERY_INFOSC result = new CMD_LOTTERY_INFOSC();
            result.Decode(ref data, 0, msgLen);
            // Clearing first makes each info message replace the previous prizes rather than add
            // to them.
            foreach (List<TreasureItem> list in _treasure)
            {
                list.Clear();
            }
            foreach (TreasureItem item in result.m_astTreasure)
            {
                // Prizes whose type is outside 1 to 4 are dropped.
                if (item.m_dwTreasureType >= 1 && item.m_dwTreasureType <= WheelCount)
                {
                    _treasure[item.m_dwTreasureType].Add(item);
                }
            }
            _goldPerTime = result.m_adwGoldPerTime;
            _heroKeyID = result.m_dwHeroKeyID;
            _dragonKeyID = result.m_dwDragonKeyID;
        }

        private void OnLotteryHunt(ref byte[] data, int msgLen)
        {
            CMD_LOTTERY_HUNTSC result = new CMD_LOTTERY_HUNTSC();
            result.Decode(ref data, 0, msgLen);
            _presentID = (int)result.m_dwItemId;
            // The UI reads this static field, and getPresentID returns the won item ID stored just
            // above.
            LotteryUI_Content.LotteryHuntResult = (int)result.m_dwResult;
        }

        public void LotteryHuntSend(int type, int times)
        {
            // Stored before sending, so the count getTreasureNum gives matches the wheel this spin
            // used.
            _huntType = type;
            CMD_LOTTERY_HUNTCS msg = new CMD_LOTTERY_HUNTCS();
            msg.m_dwType = (uint)type;
            msg.m_dwTimes = (uint)times;
            msg.Cmd = (UInt16)CmdID.NTF_LOTTERY_HUNT;
            GameOnlineManager.MainConnection.SendMsg(msg);
        }

        private int GoldPerTime(int type)
        {
            // Wheel type 1 reads index 0: with costs {10, 90}, type 2 gives 90 and types 3 and 4
            // give 0 because they are past the end of the array.
            return type - 1 < _goldPerTime.Length ? (int)_goldPerTime[type - 1] : 0;
        }

        public int getHeroKeyID() { return (int)_heroKeyID; }
        public int getDragonKeyID() { return (int)_dragonKeyID; }
        public int getPresentID() { return _presentID; }
        public int getTreasureNum() { return _treasure[_huntType].Count; }

        public int getGoldPerTime1() { return GoldPerTime(1); }
        public int getGoldPerTime2() { return GoldPerTime(2); }
        public int getGoldPerTime3() { return GoldPerTime(3); }
        public int getGoldPerTime4() { return GoldPerTime(4); }

        public TreasureItem[] getTreasureItem1() { return _treasure[1].ToArray(); }
        public TreasureItem[] getTreasureItem2() { return _treasure[2].ToArray(); }
        public TreasureItem[] getTreasureItem3() { return _treasure[3].ToArray(); }
        public TreasureItem[] getTreasureItem4() { return _treasure[4].ToArray(); }

        public int getTreasureNum1() { return _treasure[1].Count; }
        public int getTreasureNum2() { return _treasure[2].Count; }
        public int getTreasureNum3() { return _treasure[3].Count; }
        public int getTreasureNum4() { return _treasure[4].Count; }
    }
}
