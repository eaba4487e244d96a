using System;
using System.IO;

namespace Assets.Core.DataManager
{
    /// <summary>
    /// One record of a data table: Decode reads it from the table stream, Key gives its id.
    /// </summary>
    public interface DataBase
    {
        Int16 Key();
        void Decode(MemoryStream s);
    }
}
