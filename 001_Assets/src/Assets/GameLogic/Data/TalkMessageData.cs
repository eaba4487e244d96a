/*
 * Decodes one dialogue row through TableReader: an Int16 ID, then the text, which is stored in
 * name. Key returns the ID.
 */
using System;
using System.IO;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
    /// <summary>
    /// One line of dialogue text.
    /// </summary>
    public class TalkMessageData : DataBase
    {
        public Int16 ID;
        public string name;

        public Int16 Key()
        {
            return ID;
        }

        public void Decode(MemoryStream s)
        {
            ID = TableReader.Int16(s);
            name = TableReader.String(s);
        }
    }
}
