/*
 * Wire messages for activities, boss settlements and missed-reward recovery. Plain record classes
 * pack and unpack at a given index with no header and report the bytes they used. ActivityMsg
 * holds the header handling once, so each message writes only PackBody and UnpackBody; Encode and
 * Decode call these between placing the body after the header gap and writing the header at index
 * 0. Lists go as a short count followed by their elements, and several messages reuse a whole
 * layout by inheriting from another message.
 */
using System;

namespace CProto
{
    /// <summary>
    /// One activity's state: its table id, its packed start and end times, the open, all-day and
    /// start flags, and the boss HP percent.
    /// </summary>
    public class ActivityInfo
    {
        /// <summary>
        /// The uint fields travel as signed ints; with the default unchecked casts the bits are
        /// kept, so 4294967295 goes out as -1 and reads back as 4294967295.
        /// </summary>
        public uint m_BaseID;
        public uint m_dwStartTime;
        public uint m_dwEndTime;
        public byte m_cOpen;
        public byte m_cAllDay;
        public byte m_cStart;
        public uint m_dwBlossHP;

        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            // Field order here is the wire format: id, start, end, the three flag bytes, then boss
            // HP. Decode reads them in the same order.
            Protocol.TPackBuffer buffer2 = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
            buffer2.PackInt((int)this.m_BaseID);
            buffer2.PackInt((int)this.m_dwStartTime);
            buffer2.PackInt((int)this.m_dwEndTime);
            buffer2.PackByte(this.m_cOpen);
            buffer2.PackByte(this.m_cAllDay);
            buffer2.PackByte(this.m_cStart);
            buffer2.PackInt((int)this.m_dwBlossHP);
            buffersize = buffer2.GetSize();
        }

        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer buffer2 = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
            this.m_BaseID = (uint)buffer2.UnPackInt();
            this.m_dwStartTime = (uint)buffer2.UnPackInt();
            this.m_dwEndTime = (uint)buffer2.UnPackInt();
            this.m_cOpen = buffer2.UnPackByte();
            this.m_cAllDay = buffer2.UnPackByte();
            this.m_cStart = buffer2.UnPackByte();
            this.m_dwBlossHP = (uint)buffer2.UnPackInt();
            // Returns the bytes used so the enclosing message can advance its cursor.
            return buffer2.GetSize();
        }
    }

    /// <summary>
    /// A missed-reward entry: the activity, whether its reward was taken (1) or the player took
    /// part (2), its state (0 not started, 1 running, 2 ended) and its hour*100+minute times.
    /// </summary>
    public class ActivityRewardRecoveryInfo
    {
        public uint m_BaseID;
        public byte m_cHasGot;
        public byte m_cState;
        /// <summary>
        /// Under the hour*100+minute rule, a value of 2030 is 20:30 and 930 is 9:30.
        /// </summary>
        public uint m_dwStartTime;
        public uint m_dwEndTime;

        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer buffer2 = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
            buffer2.PackInt((int)this.m_BaseID);
            buffer2.PackByte(this.m_cHasGot);
            buffer2.PackByte(this.m_cState);
            buffer2.PackInt((int)this.m_dwStartTime);
            buffer2.PackInt((int)this.m_dwEndTime);
            buffersize = buffer2.GetSize();
        }

        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer buffer2 = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
            this.m_BaseID = (uint)buffer2.UnPackInt();
            this.m_cHasGot = buffer2.UnPackByte();
            this.m_cState = buffer2.UnPackByte();
            this.m_dwStartTime = (uint)buffer2.UnPackInt();
            this.m_dwEndTime = (uint)buffer2.UnPackInt();
            return buffer2.GetSize();
        }
    }

    /// <summary>
    /// One line of a boss damage ranking: the player's name, damage and share in hundredths of a
    /// percent.
    /// </summary>
    public class HurtRankInfo
    {
        public short m_szName_arraylen;
        /// <summary>
        /// Unlike the arena records this starts as null; Decode replaces it with the bytes read.
        /// </summary>
        public byte[] m_szName;
        public uint m_dwDamage;
        /// <summary>
        /// The share is in hundredths of a percent, so 2550 is 25.50%. It travels as a short and
        /// the casts keep the bits, so 65535 goes out as -1 and comes back as 65535.
        /// </summary>
        public ushort m_wRatio;

        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer buffer2 = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
            buffer2.PackShort(this.m_szName_arraylen);
            buffer2.PackByteArray(ref this.m_szName);
            buffer2.PackInt((int)this.m_dwDamage);
            buffer2.PackShort((short)this.m_wRatio);
            buffersize = buffer2.GetSize();
        }

        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer buffer2 = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
            this.m_szName_arraylen = buffer2.UnPackShort();
            this.m_szName = buffer2.UnPackByteArray(this.m_szName_arraylen);
            this.m_dwDamage = (uint)buffer2.UnPackInt();
            this.m_wRatio = (ushort)buffer2.UnPackShort();
            return buffer2.GetSize();
        }
    }

    /// <summary>
    /// What one ranked player earns when a boss fight is settled.
    /// </summary>
    public class GangBossSettlement
    {
        /// <summary>
        /// Packed as two ints in this order, gold coin then mine coin.
        /// </summary>
        public uint m_dwGoldCoin;
        public uint m_dwMineCoin;

        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer buffer2 = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
            buffer2.PackInt((int)this.m_dwGoldCoin);
            buffer2.PackInt((int)this.m_dwMineCoin);
            buffersize = buffer2.GetSize();
        }

        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer buffer2 = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
            this.m_dwGoldCoin = (uint)buffer2.UnPackInt();
            this.m_dwMineCoin = (uint)buffer2.UnPackInt();
            return buffer2.GetSize();
        }
    }

    /// <summary>
    /// A boss fight's settlement: the ranked players with what each earns (same order), and the
    /// local player's rank and earnings, which the client fills in from the list.
    /// </summary>
    public class WorldBossDungeonRefresh
    {
        /// <summary>
        /// Unsigned but packed as a short, so 40000 goes out as -25536 and reads back as 40000.
        /// </summary>
        public ushort m_wMyRank;
        public GangBossSettlement m_mySettlement = new GangBossSettlement();
        public short m_players_arraylen;
        /// <summary>
        /// m_players and m_settlement start as null; Encode indexes them only up to their counts,
        /// so with zero counts it never touches them.
        /// </summary>
        public HurtRankInfo[] m_players;
        public short m_settlement_arraylen;
        public GangBossSettlement[] m_settlement;

        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer buffer2 = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
            buffer2.PackShort((short)this.m_wMyRank);
            // The local settlement is nested at the cursor: rest starts as the room left, comes
            // back as the bytes written, and then advances the cursor.
            int position = buffer2.GetCurrentPosition();
            int rest = buffersize - position;
            this.m_mySettlement.Encode(ref buffer, ref rest, position);
            buffer2.SetPointOffset(rest);
            buffer2.PackShort(this.m_players_arraylen);
            // Players and settlements are packed as two separate lists, players first, each with
            // its own count.
            for (int i = 0; i < this.m_players_arraylen; i++)
            {
                position = buffer2.GetCurrentPosition();
                rest = buffersize - position;
                this.m_players[i].Encode(ref buffer, ref rest, position);
                buffer2.SetPointOffset(rest);
            }
            buffer2.PackShort(this.m_settlement_arraylen);
            for (int i = 0; i < this.m_settlement_arraylen; i++)
            {
                position = buffer2.GetCurrentPosition();
                rest = buffersize - position;
                this.m_settlement[i].Encode(ref buffer, ref rest, position);
                buffer2.SetPointOffset(rest);
            }
            buffersize = buffer2.GetSize();
        }

        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer buffer2 = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
            this.m_wMyRank = (ushort)buffer2.UnPackShort();
            this.m_mySettlement = new GangBossSettlement();
            buffer2.SetPointOffset(this.m_mySettlement.Decode(ref buffer, buffer2.GetCurrentPosition(), tailIndex));
            this.m_players_arraylen = buffer2.UnPackShort();
            // Arrays are sized from the counts read, so a zero count gives an empty array, not
            // null.
            this.m_players = new HurtRankInfo[this.m_players_arraylen];
            for (int i = 0; i < this.m_players_arraylen; i++)
            {
                this.m_players[i] = new HurtRankInfo();
                buffer2.SetPointOffset(this.m_players[i].Decode(ref buffer, buffer2.GetCurrentPosition(), tailIndex));
            }
            this.m_settlement_arraylen = buffer2.UnPackShort();
            this.m_settlement = new GangBossSettlement[this.m_settlement_arraylen];
            for (int i = 0; i < this.m_settlement_arraylen; i++)
            {
                this.m_settlement[i] = new GangBossSettlement();
                buffer2.SetPointOffset(this.m_settlement[i].Decode(ref buffer, buffer2.GetCurrentPosition(), tailIndex));
            }
            return buffer2.GetSize();
        }
    }

    /// <summary>
    /// Base of the activity messages: the body is packed by PackBody and read by UnpackBody, and
    /// the header is written around it as the CProto messages do.
    /// </summary>
    public abstract class ActivityMsg : ProtocolHead
    {
        /// <summary>
        /// Called by Encode with the pack buffer already placed after the header gap. buffersize is
        /// the room the caller passed in, which nested records need in order to work out what is
        /// left.
        /// </summary>
        protected abstract void PackBody(Protocol.TPackBuffer tpack, ref byte[] buffer, int buffersize);

        /// <summary>
        /// Called by Decode with the cursor past the header; tailIndex is handed on to nested
        /// records as their read limit.
        /// </summary>
        protected abstract void UnpackBody(Protocol.TUnpackBuffer tpack, ref byte[] buffer, int tailIndex);

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            // The body has to go through tpack, or through nested Encode calls followed by
            // SetPointOffset, so that GetSize below includes it in Len.
            PackBody(tpack, ref buffer, buffersize);
            buffersize = tpack.GetSize();
            // From here the steps match the arena messages: Len is body plus header, buffersize
            // becomes the full size, and the header is written at index 0 through a copy of the
            // header size.
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            UnpackBody(tpack, ref buffer, tailIndex);
            // The return value is the body size only, without the header.
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }

        /// <summary>
        /// Writes count and then count ints from values, so count must not exceed values.Length;
        /// the array's own length is never sent.
        /// </summary>
        protected static void PackInts(Protocol.TPackBuffer tpack, short count, Int32[] values)
        {
            tpack.PackShort(count);
            for (int i = 0; i < count; i++)
            {
                tpack.PackInt(values[i]);
            }
        }

        /// <summary>
        /// Reads a short count and then that many ints. The count comes back through out, so the
        /// caller's _arraylen field stays equal to the array it receives, and a negative count
        /// makes the allocation throw.
        /// </summary>
        protected static Int32[] UnpackInts(Protocol.TUnpackBuffer tpack, out short count)
        {
            count = tpack.UnPackShort();
            Int32[] values = new Int32[count];
            for (int i = 0; i < count; i++)
            {
                values[i] = tpack.UnPackInt();
            }
            return values;
        }
    }

    public class CMD_QUERY_ACTIVITYCS : ActivityMsg
    {
        /// <summary>
        /// A short count followed by raw bytes, the same layout as the names in the record classes.
        /// </summary>
        public short m_queryKey_arraylen;
        public byte[] m_queryKey;

        protected override void PackBody(Protocol.TPackBuffer tpack, ref byte[] buffer, int buffersize)
        {
            tpack.PackShort(m_queryKey_arraylen);
            tpack.PackByteArray(ref m_queryKey);
        }

        protected override void UnpackBody(Protocol.TUnpackBuffer tpack, ref byte[] buffer, int tailIndex)
        {
            m_queryKey_arraylen = tpack.UnPackShort();
            m_queryKey = tpack.UnPackByteArray(m_queryKey_arraylen);
        }
    }

    public class CMD_QUERY_ACTIVITYSC : ActivityMsg
    {
        public short m_activityInfo_arraylen;
        public ActivityInfo[] m_activityInfo;

        protected override void PackBody(Protocol.TPackBuffer tpack, ref byte[] buffer, int buffersize)
        {
            tpack.PackShort(m_activityInfo_arraylen);
            for (int i = 0; i < m_activityInfo_arraylen; i++)
            {
                // Each ActivityInfo packs at the cursor with rest as the room left, reports its
                // size back through rest, and that size moves the cursor.
                int position = tpack.GetCurrentPosition();
                int rest = buffersize - position;
                m_activityInfo[i].Encode(ref buffer, ref rest, position);
                tpack.SetPointOffset(rest);
            }
        }

        protected override void UnpackBody(Protocol.TUnpackBuffer tpack, ref byte[] buffer, int tailIndex)
        {
            m_activityInfo_arraylen = tpack.UnPackShort();
            // A fresh array on each Decode, sized from the count on the wire.
            m_activityInfo = new ActivityInfo[m_activityInfo_arraylen];
            for (int i = 0; i < m_activityInfo_arraylen; i++)
            {
                m_activityInfo[i] = new ActivityInfo();
                tpack.SetPointOffset(m_activityInfo[i].Decode(ref buffer, tpack.GetCurrentPosition(), tailIndex));
            }
        }
    }

    public class CMD_CHANGE_ACTIVITYSC : ActivityMsg
    {
        /// <summary>
        /// Carries a single ActivityInfo with no count in front, unlike the list in the query
        /// reply.
        /// </summary>
        public ActivityInfo m_activityInfo = new ActivityInfo();

        protected override void PackBody(Protocol.TPackBuffer tpack, ref byte[] buffer, int buffersize)
        {
            int position = tpack.GetCurrentPosition();
            int rest = buffersize - position;
            m_activityInfo.Encode(ref buffer, ref rest, position);
            tpack.SetPointOffset(rest);
        }

        protected override void UnpackBody(Protocol.TUnpackBuffer tpack, ref byte[] buffer, int tailIndex)
        {
            m_activityInfo = new ActivityInfo();
            tpack.SetPointOffset(m_activityInfo.Decode(ref buffer, tpack.GetCurrentPosition(), tailIndex));
        }
    }

    public class CMD_ENTER_ACTIVITYCS : ActivityMsg
    {
        /// <summary>
        /// The activity id is 16-bit here while ActivityInfo's id is 32-bit. The cast keeps only
        /// the low 16 bits, so 70000 would go out as 4464.
        /// </summary>
        public UInt16 m_ActivityID;
        public uint m_RoomID;

        protected override void PackBody(Protocol.TPackBuffer tpack, ref byte[] buffer, int buffersize)
        {
            // Wire order is activity id, then room id.
            tpack.PackShort((short)m_ActivityID);
            tpack.PackInt((int)m_RoomID);
        }

        protected override void UnpackBody(Protocol.TUnpackBuffer tpack, ref byte[] buffer, int tailIndex)
        {
            m_ActivityID = (UInt16)tpack.UnPackShort();
            m_RoomID = (uint)tpack.UnPackInt();
        }
    }

    public class CMD_ENTER_ACTIVITYSC : ActivityMsg
    {
        public UInt16 m_ActivityID;
        /// <summary>
        /// Uses the request's 16-bit activity id layout, followed by one result byte.
        /// </summary>
        public byte m_Result;

        protected override void PackBody(Protocol.TPackBuffer tpack, ref byte[] buffer, int buffersize)
        {
            tpack.PackShort((short)m_ActivityID);
            tpack.PackByte(m_Result);
        }

        protected override void UnpackBody(Protocol.TUnpackBuffer tpack, ref byte[] buffer, int tailIndex)
        {
            m_ActivityID = (UInt16)tpack.UnPackShort();
            m_Result = tpack.UnPackByte();
        }
    }

    /// <summary>
    /// Derives from EmptyBodyMsg rather than ActivityMsg and declares no fields of its own.
    /// </summary>
    public class CMD_NEEDWARPOUT_ACTIVITYSC : EmptyBodyMsg
    {
    }

    public class CMD_SSID_GANG_BOSS_SETTLE_QUERYCS : ActivityMsg
    {
        /// <summary>
        /// A single byte body, which the recovery query request inherits unchanged.
        /// </summary>
        public byte m_dummy;

        protected override void PackBody(Protocol.TPackBuffer tpack, ref byte[] buffer, int buffersize)
        {
            tpack.PackByte(m_dummy);
        }

        protected override void UnpackBody(Protocol.TUnpackBuffer tpack, ref byte[] buffer, int tailIndex)
        {
            m_dummy = tpack.UnPackByte();
        }
    }

    public class CMD_SSID_GANG_BOSS_SETTLE_QUERYSC : ActivityMsg
    {
        /// <summary>
        /// The result byte comes first, then the whole settlement nested after it.
        /// </summary>
        public byte m_cResult;
        public WorldBossDungeonRefresh m_stGangBossSettle = new WorldBossDungeonRefresh();

        protected override void PackBody(Protocol.TPackBuffer tpack, ref byte[] buffer, int buffersize)
        {
            tpack.PackByte(m_cResult);
            int position = tpack.GetCurrentPosition();
            int rest = buffersize - position;
            m_stGangBossSettle.Encode(ref buffer, ref rest, position);
            tpack.SetPointOffset(rest);
        }

        protected override void UnpackBody(Protocol.TUnpackBuffer tpack, ref byte[] buffer, int tailIndex)
        {
            m_cResult = tpack.UnPackByte();
            m_stGangBossSettle = new WorldBossDungeonRefresh();
            tpack.SetPointOffset(m_stGangBossSettle.Decode(ref buffer, tpack.GetCurrentPosition(), tailIndex));
        }
    }

    public class CMD_ACTIVITY_QUERYSETTLECS : ActivityMsg
    {
        /// <summary>
        /// The activity id is a signed 32-bit int here, unlike the 16-bit id of the enter request.
        /// </summary>
        public Int32 m_ActivityID;

        protected override void PackBody(Protocol.TPackBuffer tpack, ref byte[] buffer, int buffersize)
        {
            tpack.PackInt(m_ActivityID);
        }

        protected override void UnpackBody(Protocol.TUnpackBuffer tpack, ref byte[] buffer, int tailIndex)
        {
            m_ActivityID = tpack.UnPackInt();
        }
    }

    /// <summary>
    /// Adds nothing, so its body is byte for byte the gang boss settlement reply.
    /// </summary>
    public class CMD_ACTIVITY_QUERYSETTLESC : CMD_SSID_GANG_BOSS_SETTLE_QUERYSC
    {
    }

    public class CMD_ACTIVITY_BOSSHITCOUNTSC : ActivityMsg
    {
        public Int32 m_BossHitCount;

        protected override void PackBody(Protocol.TPackBuffer tpack, ref byte[] buffer, int buffersize)
        {
            tpack.PackInt(m_BossHitCount);
        }

        protected override void UnpackBody(Protocol.TUnpackBuffer tpack, ref byte[] buffer, int tailIndex)
        {
            m_BossHitCount = tpack.UnPackInt();
        }
    }

    /// <summary>
    /// Same one-byte body as the gang boss settlement query.
    /// </summary>
    public class CMD_QUERY_ACTIVITY_REWARD_RECOVERYCS : CMD_SSID_GANG_BOSS_SETTLE_QUERYCS
    {
    }

    public class CMD_QUERY_ACTIVITY_REWARD_RECOVERYSC : ActivityMsg
    {
        public short m_activityRewardRecoveryInfo_arraylen;
        /// <summary>
        /// Starts as null; Decode fills it, and Encode needs it to hold at least the counted
        /// entries.
        /// </summary>
        public ActivityRewardRecoveryInfo[] m_activityRewardRecoveryInfo;

        protected override void PackBody(Protocol.TPackBuffer tpack, ref byte[] buffer, int buffersize)
        {
            tpack.PackShort(m_activityRewardRecoveryInfo_arraylen);
            for (int i = 0; i < m_activityRewardRecoveryInfo_arraylen; i++)
            {
                int position = tpack.GetCurrentPosition();
                int rest = buffersize - position;
                m_activityRewardRecoveryInfo[i].Encode(ref buffer, ref rest, position);
                tpack.SetPointOffset(rest);
            }
        }

        protected override void UnpackBody(Protocol.TUnpackBuffer tpack, ref byte[] buffer, int tailIndex)
        {
            m_activityRewardRecoveryInfo_arraylen = tpack.UnPackShort();
            m_activityRewardRecoveryInfo = new ActivityRewardRecoveryInfo[m_activityRewardRecoveryInfo_arraylen];
            for (int i = 0; i < m_activityRewardRecoveryInfo_arraylen; i++)
            {
                m_activityRewardRecoveryInfo[i] = new ActivityRewardRecoveryInfo();
                tpack.SetPointOffset(m_activityRewardRecoveryInfo[i].Decode(ref buffer, tpack.GetCurrentPosition(), tailIndex));
            }
        }
    }

    public class CMD_QUERY_GET_ACTIVITY_REWARDCS : ActivityMsg
    {
        /// <summary>
        /// Wire order is activity id, then the type byte.
        /// </summary>
        public Int32 m_nActID;
        public byte m_cType;

        protected override void PackBody(Protocol.TPackBuffer tpack, ref byte[] buffer, int buffersize)
        {
            tpack.PackInt(m_nActID);
            tpack.PackByte(m_cType);
        }

        protected override void UnpackBody(Protocol.TUnpackBuffer tpack, ref byte[] buffer, int tailIndex)
        {
            m_nActID = tpack.UnPackInt();
            m_cType = tpack.UnPackByte();
        }
    }

    /// <summary>
    /// A claim's result (0 done, 1 already taken, 2 bag full, 3 lacking crystals, 4 error), its
    /// type, what it gave, and the missed-reward list as it now stands.
    /// </summary>
    public class CMD_QUERY_GET_ACTIVITY_REWARDSC : CMD_QUERY_ACTIVITY_REWARD_RECOVERYSC
    {
        public byte m_cResult;
        public byte m_cType;
        public Int32 m_nGold;
        public Int32 m_nExp;
        public Int32 m_nContribution;
        public short m_nItemID_arraylen;
        public Int32[] m_nItemID;
        public short m_nItemCnt_arraylen;
        public Int32[] m_nItemCnt;

        /// <summary>
        /// The reward fields come first and base.PackBody appends the missed-reward list after
        /// them, so a reader has to consume the reward fields before the list.
        /// </summary>
        protected override void PackBody(Protocol.TPackBuffer tpack, ref byte[] buffer, int buffersize)
        {
            tpack.PackByte(m_cResult);
            tpack.PackByte(m_cType);
            tpack.PackInt(m_nGold);
            tpack.PackInt(m_nExp);
            tpack.PackInt(m_nContribution);
            // Item ids and counts go as two separate int lists, each with its own count; pairing
            // them by index needs both counts to be equal.
            PackInts(tpack, m_nItemID_arraylen, m_nItemID);
            PackInts(tpack, m_nItemCnt_arraylen, m_nItemCnt);
            base.PackBody(tpack, ref buffer, buffersize);
        }

        protected override void UnpackBody(Protocol.TUnpackBuffer tpack, ref byte[] buffer, int tailIndex)
        {
            m_cResult = tpack.UnPackByte();
            m_cType = tpack.UnPackByte();
            m_nGold = tpack.UnPackInt();
            m_nExp = tpack.UnPackInt();
            m_nContribution = tpack.UnPackInt();
            m_nItemID = UnpackInts(tpack, out m_nItemID_arraylen);
            m_nItemCnt = UnpackInts(tpack, out m_nItemCnt_arraylen);
            // Calling the base last keeps unpacking in the same order PackBody used.
            base.UnpackBody(tpack, ref buffer, tailIndex);
        }
    }

    public class CMD_QUERY_GET_DAILYMULTIDUNGEON_INFOCS : ActivityMsg
    {
        public uint m_ActivityID;

        protected override void PackBody(Protocol.TPackBuffer tpack, ref byte[] buffer, int buffersize)
        {
            tpack.PackInt((int)m_ActivityID);
        }

        protected override void UnpackBody(Protocol.TUnpackBuffer tpack, ref byte[] buffer, int tailIndex)
        {
            m_ActivityID = (uint)tpack.UnPackInt();
        }
    }

    /// <summary>
    /// The dungeons of a multiplayer activity and how many runs the player made today.
    /// </summary>
    public class CMD_QUERY_GET_DAILYMULTIDUNGEON_INFOSC : ActivityMsg
    {
        /// <summary>
        /// The dungeon list goes as a short count and ints through PackInts, followed by the daily
        /// count.
        /// </summary>
        public short m_DungeonList_arraylen;
        public Int32[] m_DungeonList;
        public Int32 m_DailyCount;

        protected override void PackBody(Protocol.TPackBuffer tpack, ref byte[] buffer, int buffersize)
        {
            PackInts(tpack, m_DungeonList_arraylen, m_DungeonList);
            tpack.PackInt(m_DailyCount);
        }

        protected override void UnpackBody(Protocol.TUnpackBuffer tpack, ref byte[] buffer, int tailIndex)
        {
            m_DungeonList = UnpackInts(tpack, out m_DungeonList_arraylen);
            m_DailyCount = tpack.UnPackInt();
        }
    }

    public class CMD_QUERY_GET_MULTYDUNGEON_ROOMLISTCS : ActivityMsg
    {
        public uint m_ActivityID;
        /// <summary>
        /// Activity id then dungeon index, both unsigned but sent as ints.
        /// </summary>
        public uint m_nDungeonIdx;

        protected override void PackBody(Protocol.TPackBuffer tpack, ref byte[] buffer, int buffersize)
        {
            tpack.PackInt((int)m_ActivityID);
            tpack.PackInt((int)m_nDungeonIdx);
        }

        protected override void UnpackBody(Protocol.TUnpackBuffer tpack, ref byte[] buffer, int tailIndex)
        {
            m_ActivityID = (uint)tpack.UnPackInt();
            m_nDungeonIdx = (uint)tpack.UnPackInt();
        }
    }

    /// <summary>
    /// Request to travel to a map, or into an activity's map when the activity id is set.
    /// </summary>
    public class CMD_WORLDMAP_WARPCS : ActivityMsg
    {
        /// <summary>
        /// Map id travels as 32 bits and activity id as 16. An activity id above 32767, such as
        /// 40000, goes out as a negative short, -25536, and reads back as the same UInt16.
        /// </summary>
        public uint m_dwMapID;
        public UInt16 m_dwActivityID;

        protected override void PackBody(Protocol.TPackBuffer tpack, ref byte[] buffer, int buffersize)
        {
            tpack.PackInt((int)m_dwMapID);
            tpack.PackShort((short)m_dwActivityID);
        }

        protected override void UnpackBody(Protocol.TUnpackBuffer tpack, ref byte[] buffer, int tailIndex)
        {
            m_dwMapID = (uint)tpack.UnPackInt();
            m_dwActivityID = (UInt16)tpack.UnPackShort();
        }
    }
}
