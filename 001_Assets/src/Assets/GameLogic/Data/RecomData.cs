using System;
using System.IO;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
    /// <summary>
    /// Growth advice for one player level: what to train, forge, tattoo, arrange and star.
    /// </summary>
    public class RecomData : DataBase
    {
        public Int16 ID;
        public string practice;
        public string forge;
        public string tattoo;
        public string formation;
        public string star;

        public Int16 Key()
        {
            return ID;
        }

        public void Decode(MemoryStream s)
        {
            ID = TableReader.Int16(s);
            practice = TableReader.String(s);
            forge = TableReader.String(s);
            tattoo = TableReader.String(s);
            formation = TableReader.String(s);
            star = TableReader.String(s);
        }
    }
}
