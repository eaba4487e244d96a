/*
 * Decodes one skill row from a stream, reading its Int16 ID, name and UI description in that order
 * through TableReader; Key returns the ID.
 */
using System;
using System.IO;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
    public class SkillData : DataBase
    {
        public Int16 ID;
        public string name;
        public string uidescription;

        public Int16 Key()
        {
            return ID;
        }

        public void Decode(MemoryStream s)
        {
            ID = TableReader.Int16(s);
            name = TableReader.String(s);
            uidescription = TableReader.String(s);
        }
    }
}
