using System;

namespace CProto
{
    /// <summary>
    /// The world map as the player stands on it: the main city, the current map and the maps open to travel.
    /// </summary>
    public class CMD_WORLDMAP_INFOSC : ActivityMsg
    {
        public uint m_dwMainCityID;
        public uint m_dwCurMapID;
        public short m_adwOpenMapIDs_arraylen;
        public Int32[] m_adwOpenMapIDs;

        protected override void PackBody(Protocol.TPackBuffer tpack, ref byte[] buffer, int buffersize)
        {
            tpack.PackInt((int)m_dwMainCityID);
            tpack.PackInt((int)m_dwCurMapID);
            PackInts(tpack, m_adwOpenMapIDs_arraylen, m_adwOpenMapIDs);
        }

        protected override void UnpackBody(Protocol.TUnpackBuffer tpack, ref byte[] buffer, int tailIndex)
        {
            m_dwMainCityID = (uint)tpack.UnPackInt();
            m_dwCurMapID = (uint)tpack.UnPackInt();
            m_adwOpenMapIDs = UnpackInts(tpack, out m_adwOpenMapIDs_arraylen);
        }
    }

    /// <summary>
    /// Answer to CMD_WORLDMAP_WARPCS: the result (0 is success) and the map the player is now on.
    /// </summary>
    public class CMD_WORLDMAP_WARPSC : ActivityMsg
    {
        public uint m_dwResult;
        public uint m_dwMapID;

        protected override void PackBody(Protocol.TPackBuffer tpack, ref byte[] buffer, int buffersize)
        {
            tpack.PackInt((int)m_dwResult);
            tpack.PackInt((int)m_dwMapID);
        }

        protected override void UnpackBody(Protocol.TUnpackBuffer tpack, ref byte[] buffer, int tailIndex)
        {
            m_dwResult = (uint)tpack.UnPackInt();
            m_dwMapID = (uint)tpack.UnPackInt();
        }
    }

    /// <summary>
    /// A sweep request: the map (or elite chapter), the action (AUTOBATTLE_ACTION_*) and the run count.
    /// </summary>
    public class CMD_WORLDMAP_AUTOBATTLECS : ActivityMsg
    {
        public uint m_dwMapID;
        public byte m_byAction;
        public byte m_byElite;
        public UInt16 m_wRepeat;

        protected override void PackBody(Protocol.TPackBuffer tpack, ref byte[] buffer, int buffersize)
        {
            tpack.PackInt((int)m_dwMapID);
            tpack.PackByte(m_byAction);
            tpack.PackByte(m_byElite);
            tpack.PackShort((short)m_wRepeat);
        }

        protected override void UnpackBody(Protocol.TUnpackBuffer tpack, ref byte[] buffer, int tailIndex)
        {
            m_dwMapID = (uint)tpack.UnPackInt();
            m_byAction = tpack.UnPackByte();
            m_byElite = tpack.UnPackByte();
            m_wRepeat = (UInt16)tpack.UnPackShort();
        }
    }

    /// <summary>
    /// Answer to CMD_WORLDMAP_AUTOBATTLECS: the action answered, its result (AUTOBATTLE_RESULT_*) and the
    /// seconds left of the sweep.
    /// </summary>
    public class CMD_WORLDMAP_AUTOBATTLESC : ActivityMsg
    {
        public byte m_byAction;
        public byte m_byResult;
        public uint m_dwLeftSeconds;

        protected override void PackBody(Protocol.TPackBuffer tpack, ref byte[] buffer, int buffersize)
        {
            tpack.PackByte(m_byAction);
            tpack.PackByte(m_byResult);
            tpack.PackInt((int)m_dwLeftSeconds);
        }

        protected override void UnpackBody(Protocol.TUnpackBuffer tpack, ref byte[] buffer, int tailIndex)
        {
            m_byAction = tpack.UnPackByte();
            m_byResult = tpack.UnPackByte();
            m_dwLeftSeconds = (uint)tpack.UnPackInt();
        }
    }

    /// <summary>
    /// Request for the elite stages of the world map.
    /// </summary>
    public class CMD_WORLDMAP_ELITEINFOCS : ActivityMsg
    {
        public uint m_dwRoleID;

        protected override void PackBody(Protocol.TPackBuffer tpack, ref byte[] buffer, int buffersize)
        {
            tpack.PackInt((int)m_dwRoleID);
        }

        protected override void UnpackBody(Protocol.TUnpackBuffer tpack, ref byte[] buffer, int tailIndex)
        {
            m_dwRoleID = (uint)tpack.UnPackInt();
        }
    }

    /// <summary>
    /// Answer to CMD_WORLDMAP_ELITEINFOCS: per elite stage, in the same order, its map, its monster group, the
    /// group's quality, and whether it is open and already swept (1) or not (0).
    /// </summary>
    public class CMD_WORLDMAP_ELITEINFOSC : ActivityMsg
    {
        public short m_adwMapIDs_arraylen;
        public Int32[] m_adwMapIDs;
        public short m_adwMonGrpIDs_arraylen;
        public Int32[] m_adwMonGrpIDs;
        public short m_adwQualities_arraylen;
        public Int32[] m_adwQualities;
        public short m_adwAvail_arraylen;
        public Int32[] m_adwAvail;
        public short m_adwSweep_arraylen;
        public Int32[] m_adwSweep;

        protected override void PackBody(Protocol.TPackBuffer tpack, ref byte[] buffer, int buffersize)
        {
            PackInts(tpack, m_adwMapIDs_arraylen, m_adwMapIDs);
            PackInts(tpack, m_adwMonGrpIDs_arraylen, m_adwMonGrpIDs);
            PackInts(tpack, m_adwQualities_arraylen, m_adwQualities);
            PackInts(tpack, m_adwAvail_arraylen, m_adwAvail);
            PackInts(tpack, m_adwSweep_arraylen, m_adwSweep);
        }

        protected override void UnpackBody(Protocol.TUnpackBuffer tpack, ref byte[] buffer, int tailIndex)
        {
            m_adwMapIDs = UnpackInts(tpack, out m_adwMapIDs_arraylen);
            m_adwMonGrpIDs = UnpackInts(tpack, out m_adwMonGrpIDs_arraylen);
            m_adwQualities = UnpackInts(tpack, out m_adwQualities_arraylen);
            m_adwAvail = UnpackInts(tpack, out m_adwAvail_arraylen);
            m_adwSweep = UnpackInts(tpack, out m_adwSweep_arraylen);
        }
    }
}
