/*
 * One delayed-reward table record, decoded field by field from the table stream. ID is its
 * dictionary key, and activityID names the activity it belongs to.
 */
using System;
using System.IO;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
    /// <summary>
    /// What a missed activity gives when claimed in full (coins, experience, stars, up to two items) and its crystal cost.
    /// </summary>
    public class ActivityDelayedRewardData : DataBase
    {
        public Int16 ID;
        public Int32 activityID;
        public Int32 costCrystalCnt;
        public Int32 perfectRewardCoin;
        public Int32 perfectRewardExp;
        public Int32 perfectRewardStar;
        /// <summary>
        /// Two item slots, each an item ID followed by its count.
        /// </summary>
        public Int32 perfectRewardItemID1;
        public Int32 perfectRewardItemCnt1;
        public Int32 perfectRewardItemID2;
        public Int32 perfectRewardItemCnt2;

        public Int16 Key()
        {
            return ID;
        }

        public void Decode(MemoryStream s)
        {
            // Fields are read in the table's order; reading one out of place shifts every field
            // after it.
            ID = TableReader.Int16(s);
            activityID = TableReader.Int32(s);
            costCrystalCnt = TableReader.Int32(s);
            perfectRewardCoin = TableReader.Int32(s);
            perfectRewardExp = TableReader.Int32(s);
            perfectRewardStar = TableReader.Int32(s);
            perfectRewardItemID1 = TableReader.Int32(s);
            perfectRewardItemCnt1 = TableReader.Int32(s);
            perfectRewardItemID2 = TableReader.Int32(s);
            perfectRewardItemCnt2 = TableReader.Int32(s);
        }
    }
}
