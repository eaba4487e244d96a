using CProto;

namespace Assets.GameLogic.GameModules.QUAinshowModule
{
    public enum cdstate
    {
        NULL,
        join,
    }

    /// <summary>
    /// One arena fight as the log shows it; WinOrLose is 1 when the attacker won.
    /// </summary>
    public class QUAinshowLogClass
    {
        public string AttName;
        public int AttWinValues;
        public string DeName;
        public int DeWinValues;
        public byte WinOrLose;
        public byte[] LogID;

        public QUAinshowLogClass(string attName, int attWinValues, string deName, int deWinValues, byte winOrLose, byte[] logID)
        {
            AttName = attName;
            AttWinValues = attWinValues;
            DeName = deName;
            DeWinValues = deWinValues;
            WinOrLose = winOrLose;
            LogID = logID;
        }
    }

    /// <summary>
    /// The role's arena counts and rewards.
    /// </summary>
    public class QUAinshowClass
    {
        public uint AllWarTimes;
        public uint WinValues;
        public uint Gold;
        public uint ItemId;
        public uint AllGold;
        public uint ItemNumber;

        public QUAinshowClass(uint allWarTimes, uint winValues, uint gold, uint itemId, uint allGold, uint itemNumber)
        {
            AllWarTimes = allWarTimes;
            WinValues = winValues;
            Gold = gold;
            ItemId = itemId;
            AllGold = allGold;
            ItemNumber = itemNumber;
        }
    }

    /// <summary>
    /// The final arena ranking: the top roles and the role's own result.
    /// </summary>
    public class QUARankClass
    {
        public AbattoirResultsInfo[] Alluser;
        public AbattoirResultsInfo me;

        public QUARankClass(AbattoirResultsInfo[] alluser, AbattoirResultsInfo self)
        {
            Alluser = alluser;
            me = self;
        }
    }
}
