using System;
using System.IO;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
    /// <summary>
    /// One wing row: ID, name, then base and per-star values of the six fighting attributes, the item
    /// and crystal an upgrade costs, the luck needed for a sure upgrade and the seconds after which
    /// gathered luck is reset.
    /// </summary>
    public class MiracleWingData : DataBase
    {
        public Int16 ID;
        public string miracleName;
        public Int32 physicalAtkBase;
        public Int32 physicalAtkAdd;
        public Int32 physicalDefBase;
        public Int32 physicalDefAdd;
        public Int32 magicAtkBase;
        public Int32 magicAtkAdd;
        public Int32 magicDefBase;
        public Int32 magicDefAdd;
        public Int32 SkillAtkBase;
        public Int32 SkillAtkAdd;
        public Int32 SkillDefBase;
        public Int32 SkillDefAdd;
        public Int32 upgradeItemId;
        public Int32 upgradeItemNum;
        public Int32 upgradeGoldNum;
        public Int32 maxLucky;
        public Int32 upgradeResetTime;

        public Int16 Key()
        {
            return ID;
        }

        public void Decode(MemoryStream s)
        {
            ID = TableReader.Int16(s);
            miracleName = TableReader.String(s);
            physicalAtkBase = TableReader.Int32(s);
            physicalAtkAdd = TableReader.Int32(s);
            physicalDefBase = TableReader.Int32(s);
            physicalDefAdd = TableReader.Int32(s);
            magicAtkBase = TableReader.Int32(s);
            magicAtkAdd = TableReader.Int32(s);
            magicDefBase = TableReader.Int32(s);
            magicDefAdd = TableReader.Int32(s);
            SkillAtkBase = TableReader.Int32(s);
            SkillAtkAdd = TableReader.Int32(s);
            SkillDefBase = TableReader.Int32(s);
            SkillDefAdd = TableReader.Int32(s);
            upgradeItemId = TableReader.Int32(s);
            upgradeItemNum = TableReader.Int32(s);
            upgradeGoldNum = TableReader.Int32(s);
            maxLucky = TableReader.Int32(s);
            upgradeResetTime = TableReader.Int32(s);
        }
    }
}
