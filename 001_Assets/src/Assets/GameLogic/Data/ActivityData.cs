using System;
using System.IO;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
    /// <summary>
    /// One activity: its name, description, icon, level range, whether the main UI hides it, its kind (queryString: gangboss, babel, ...) and whether it is a multiplayer dungeon.
    /// </summary>
    public class ActivityData : DataBase
    {
        public Int16 ID;
        public string activityName;
        public string desc;
        public string activityIcon;
        public Int32 minLevel;
        public Int32 maxLevel;
        public Int32 dontShowInMainUI;
        public string queryString;
        public Int32 MultiPlayerDungeon;

        public Int16 Key()
        {
            return ID;
        }

        public void Decode(MemoryStream s)
        {
            ID = TableReader.Int16(s);
            activityName = TableReader.String(s);
            desc = TableReader.String(s);
            activityIcon = TableReader.String(s);
            minLevel = TableReader.Int32(s);
            maxLevel = TableReader.Int32(s);
            dontShowInMainUI = TableReader.Int32(s);
            queryString = TableReader.String(s);
            MultiPlayerDungeon = TableReader.Int32(s);
        }
    }
}
