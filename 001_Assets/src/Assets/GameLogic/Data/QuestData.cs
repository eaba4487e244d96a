using System;
using System.IO;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
    /// <summary>
    /// A quest: its theme (EnumQuestConstellationType), goal text, the buildings that give and take
    /// it, the level it needs, the quests before and after it and the map it leads to.
    /// </summary>
    public class QuestData : DataBase
    {
        public Int16 ID;
        public string name;
        public Int16 theme;
        public string targetDesc;
        public Int16 supplyBuildingID;
        public Int16 submitBuildingID;
        public Int16 levelLimit;
        public Int16 preQuestID;
        public Int16 postQuestID;
        public Int16 QuestMapID;

        public Int16 Key()
        {
            return ID;
        }

        public void Decode(MemoryStream s)
        {
            ID = TableReader.Int16(s);
            name = TableReader.String(s);
            theme = TableReader.Int16(s);
            targetDesc = TableReader.String(s);
            supplyBuildingID = TableReader.Int16(s);
            submitBuildingID = TableReader.Int16(s);
            levelLimit = TableReader.Int16(s);
            preQuestID = TableReader.Int16(s);
            postQuestID = TableReader.Int16(s);
            QuestMapID = TableReader.Int16(s);
        }
    }
}
