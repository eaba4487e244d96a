using System.Collections.Generic;
using System.Text;
using CProto;

namespace Assets.GameLogic.GameModules.ArmyGroupModule
{
    /// <summary>
    /// A guild as the client keeps it: its summary, and for the master's own guild the members and
    /// the players applying to join.
    /// </summary>
    public class ArmyGroupInfo
    {
        public int ID;
        public string AGName;
        public int AGLevel;
        public string LeaderName;
        public int MemberCount;
        public int JuLongCount;
        public List<GangRole> memberList = new List<GangRole>();
        public List<GangRole> JoinList = new List<GangRole>();

        public ArmyGroupInfo(GangInfo info)
        {
            ID = (int)info.m_dwGangId;
            AGName = Encoding.UTF8.GetString(info.m_szGangName ?? new byte[0]);
            AGLevel = (int)info.m_dwLvl;
            LeaderName = Encoding.UTF8.GetString(info.m_szLeaderName ?? new byte[0]);
            MemberCount = (int)info.m_dwRoleCnt;
        }
    }
}
