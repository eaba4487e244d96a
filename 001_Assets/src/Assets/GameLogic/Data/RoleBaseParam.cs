using System;
using System.IO;
using Assets.Core.DataManager;

namespace Assets.GameLogic.Data
{
    /// <summary>
    /// One role row: ID, role and short names, then Int16 fields. ocupation runs from 1 (see
    /// GameDefines.OcupationName); offsetY is in tenths and orthographicSize in hundredths.
    /// </summary>
    public class RoleBaseParam : DataBase
    {
        public Int16 ID;
        public string roleName;
        public string shortName;
        public Int16 roleType;
        public Int16 ocupation;
        public Int16 iconID;
        public Int16 skillID;
        public Int16 offsetY;
        public Int16 orthographicSize;
        public Int16 recruitLevel;

        public Int16 Key()
        {
            return ID;
        }

        public void Decode(MemoryStream s)
        {
            ID = TableReader.Int16(s);
            roleName = TableReader.String(s);
            shortName = TableReader.String(s);
            roleType = TableReader.Int16(s);
            ocupation = TableReader.Int16(s);
            iconID = TableReader.Int16(s);
            skillID = TableReader.Int16(s);
            offsetY = TableReader.Int16(s);
            orthographicSize = TableReader.Int16(s);
            recruitLevel = TableReader.Int16(s);
        }
    }
}
