using System;

namespace CProto
{
    /// <summary>
    /// Dungeon command ids, as the dungeon messages name them; each is the CmdID its message
    /// travels under.
    /// </summary>
    public enum CMD_DUNGEON
    {
        CS_QUICK_REVIVE = CmdID.NTF_DUNGEON_QUICK_REVIVE,
    }

    /// <summary>
    /// Revive at once on the map: with the revive item (m_bCurr 0) or paying gold (1).
    /// </summary>
    public class CMD_DUNGEON_QUICK_REVIVECS : ActivityMsg
    {
        public uint m_dwMapID;
        public byte m_bCurr;

        protected override void PackBody(Protocol.TPackBuffer tpack, ref byte[] buffer, int buffersize)
        {
            tpack.PackInt((int)m_dwMapID);
            tpack.PackByte(m_bCurr);
        }

        protected override void UnpackBody(Protocol.TUnpackBuffer tpack, ref byte[] buffer, int tailIndex)
        {
            m_dwMapID = (uint)tpack.UnPackInt();
            m_bCurr = tpack.UnPackByte();
        }
    }

    /// <summary>
    /// The world boss damage ranking, and the player's own rank, damage and share (hundredths of a
    /// percent).
    /// </summary>
    public class CMD_DUNGEON_WORLDBOSS_INFOSC : ActivityMsg
    {
        public ushort m_wMyRank;
        public uint m_dwMyDamage;
        public ushort m_wMyRatio;
        public short m_players_arraylen;
        public HurtRankInfo[] m_players;

        protected override void PackBody(Protocol.TPackBuffer tpack, ref byte[] buffer, int buffersize)
        {
            tpack.PackShort((short)m_wMyRank);
            tpack.PackInt((int)m_dwMyDamage);
            tpack.PackShort((short)m_wMyRatio);
            tpack.PackShort(m_players_arraylen);
            for (int i = 0; i < m_players_arraylen; i++)
            {
                int position = tpack.GetCurrentPosition();
                int rest = buffersize - position;
                m_players[i].Encode(ref buffer, ref rest, position);
                tpack.SetPointOffset(rest);
            }
        }

        protected override void UnpackBody(Protocol.TUnpackBuffer tpack, ref byte[] buffer, int tailIndex)
        {
            m_wMyRank = (ushort)tpack.UnPackShort();
            m_dwMyDamage = (uint)tpack.UnPackInt();
            m_wMyRatio = (ushort)tpack.UnPackShort();
            m_players_arraylen = tpack.UnPackShort();
            m_players = new HurtRankInfo[m_players_arraylen];
            for (int i = 0; i < m_players_arraylen; i++)
            {
                m_players[i] = new HurtRankInfo();
                tpack.SetPointOffset(m_players[i].Decode(ref buffer, tpack.GetCurrentPosition(), tailIndex));
            }
        }
    }

    /// <summary>
    /// A countdown on the map: its seconds and its CONSTANT.COUNTDOWNTYPE_ACTIVITY_* type.
    /// </summary>
    public class CMD_DUNGEON_COUNTDOWNSC : ActivityMsg
    {
        public uint m_dwTime;
        public byte m_bType;

        protected override void PackBody(Protocol.TPackBuffer tpack, ref byte[] buffer, int buffersize)
        {
            tpack.PackInt((int)m_dwTime);
            tpack.PackByte(m_bType);
        }

        protected override void UnpackBody(Protocol.TUnpackBuffer tpack, ref byte[] buffer, int tailIndex)
        {
            m_dwTime = (uint)tpack.UnPackInt();
            m_bType = tpack.UnPackByte();
        }
    }

    /// <summary>
    /// Seconds left before the lord boss leaves.
    /// </summary>
    public class CMD_DUNGEON_LORDBOSS_INFOSC : ActivityMsg
    {
        public uint m_dwCountdown;

        protected override void PackBody(Protocol.TPackBuffer tpack, ref byte[] buffer, int buffersize)
        {
            tpack.PackInt((int)m_dwCountdown);
        }

        protected override void UnpackBody(Protocol.TUnpackBuffer tpack, ref byte[] buffer, int tailIndex)
        {
            m_dwCountdown = (uint)tpack.UnPackInt();
        }
    }

    /// <summary>
    /// A change in the running dungeon, of the CONSTANT DUNGEONREFRESH_ kind m_bType; with
    /// DUNGEONREFRESH_CHANGE_OWNER, m_dwOwner is the new owner's role DB id.
    /// </summary>
    public class CMD_DUNGEON_REFRESHSC : ActivityMsg
    {
        public byte m_bType;
        public uint m_dwOwner;

        protected override void PackBody(Protocol.TPackBuffer tpack, ref byte[] buffer, int buffersize)
        {
            tpack.PackByte(m_bType);
            tpack.PackInt((int)m_dwOwner);
        }

        protected override void UnpackBody(Protocol.TUnpackBuffer tpack, ref byte[] buffer, int tailIndex)
        {
            m_bType = tpack.UnPackByte();
            m_dwOwner = (uint)tpack.UnPackInt();
        }
    }

    /// <summary>
    /// Asks friends and guild members for help (m_bType 0: in the lord boss dungeon).
    /// </summary>
    public class CMD_RELATION_INVITATIONCS : ActivityMsg
    {
        public byte m_bType;

        protected override void PackBody(Protocol.TPackBuffer tpack, ref byte[] buffer, int buffersize)
        {
            tpack.PackByte(m_bType);
        }

        protected override void UnpackBody(Protocol.TUnpackBuffer tpack, ref byte[] buffer, int tailIndex)
        {
            m_bType = tpack.UnPackByte();
        }
    }

    /// <summary>
    /// A guild's name and score in the guild battle.
    /// </summary>
    public class CrystalGangInfo
    {
        public short m_szName_arraylen;
        public byte[] m_szName;
        public uint m_dwScore;

        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer buffer2 = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
            buffer2.PackShort(this.m_szName_arraylen);
            buffer2.PackByteArray(ref this.m_szName);
            buffer2.PackInt((int)this.m_dwScore);
            buffersize = buffer2.GetSize();
        }

        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer buffer2 = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
            this.m_szName_arraylen = buffer2.UnPackShort();
            this.m_szName = buffer2.UnPackByteArray(this.m_szName_arraylen);
            this.m_dwScore = (uint)buffer2.UnPackInt();
            return buffer2.GetSize();
        }
    }

    /// <summary>
    /// The guild battle standing, best first, and the player's own score.
    /// </summary>
    public class CMD_DUNGEON_GANG_BATTLE_INFOSC : ActivityMsg
    {
        public uint m_dwMyscore;
        public short m_gangs_arraylen;
        public CrystalGangInfo[] m_gangs;

        protected override void PackBody(Protocol.TPackBuffer tpack, ref byte[] buffer, int buffersize)
        {
            tpack.PackInt((int)m_dwMyscore);
            tpack.PackShort(m_gangs_arraylen);
            for (int i = 0; i < m_gangs_arraylen; i++)
            {
                int position = tpack.GetCurrentPosition();
                int rest = buffersize - position;
                m_gangs[i].Encode(ref buffer, ref rest, position);
                tpack.SetPointOffset(rest);
            }
        }

        protected override void UnpackBody(Protocol.TUnpackBuffer tpack, ref byte[] buffer, int tailIndex)
        {
            m_dwMyscore = (uint)tpack.UnPackInt();
            m_gangs_arraylen = tpack.UnPackShort();
            m_gangs = new CrystalGangInfo[m_gangs_arraylen];
            for (int i = 0; i < m_gangs_arraylen; i++)
            {
                m_gangs[i] = new CrystalGangInfo();
                tpack.SetPointOffset(m_gangs[i].Decode(ref buffer, tpack.GetCurrentPosition(), tailIndex));
            }
        }
    }

    /// <summary>
    /// The guild battle's winner; 0 is a draw.
    /// </summary>
    public class CMD_DUNGEON_GANG_BATTLE_RESULTSC : ActivityMsg
    {
        public uint m_dwWinGangId;

        protected override void PackBody(Protocol.TPackBuffer tpack, ref byte[] buffer, int buffersize)
        {
            tpack.PackInt((int)m_dwWinGangId);
        }

        protected override void UnpackBody(Protocol.TUnpackBuffer tpack, ref byte[] buffer, int tailIndex)
        {
            m_dwWinGangId = (uint)tpack.UnPackInt();
        }
    }

    /// <summary>
    /// Score the player just earned in the guild battle.
    /// </summary>
    public class CMD_DUNGEON_GANG_BATTLE_SCORESC : ActivityMsg
    {
        public uint m_dwScore;

        protected override void PackBody(Protocol.TPackBuffer tpack, ref byte[] buffer, int buffersize)
        {
            tpack.PackInt((int)m_dwScore);
        }

        protected override void UnpackBody(Protocol.TUnpackBuffer tpack, ref byte[] buffer, int tailIndex)
        {
            m_dwScore = (uint)tpack.UnPackInt();
        }
    }

    /// <summary>
    /// Battlefield state: of type 2, the level of each fight buff, one byte per buff id.
    /// </summary>
    public class CMD_DUNGEON_BATTLEFIELD_INFOSC : ActivityMsg
    {
        public byte m_bType;
        public short m_fightBuff_arraylen;
        public byte[] m_fightBuff;

        protected override void PackBody(Protocol.TPackBuffer tpack, ref byte[] buffer, int buffersize)
        {
            tpack.PackByte(m_bType);
            tpack.PackShort(m_fightBuff_arraylen);
            tpack.PackByteArray(ref m_fightBuff);
        }

        protected override void UnpackBody(Protocol.TUnpackBuffer tpack, ref byte[] buffer, int tailIndex)
        {
            m_bType = tpack.UnPackByte();
            m_fightBuff_arraylen = tpack.UnPackShort();
            m_fightBuff = tpack.UnPackByteArray(m_fightBuff_arraylen);
        }
    }

    /// <summary>
    /// A settled battlefield: the guild it was settled for.
    /// </summary>
    public class BattleFieldDungeonRefresh
    {
        public uint m_dwGang;
    }
}
