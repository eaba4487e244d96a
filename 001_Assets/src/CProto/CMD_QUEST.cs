/*
 * Lays out quests on the wire. Goal and reward records pack and unpack themselves field by field.
 * ActivityMsg bodies carry the held-quest list, one goal's progress, the bulletin board list, and
 * its list and reset requests. Each PackBody writes in the order its UnpackBody reads, and nested
 * records go inline through the same buffer, so reordering one side shifts every later field. List
 * counts travel in separate _arraylen fields, and the loops trust those counts rather than the
 * arrays' lengths. Unsigned values pass through signed casts and are restored when read.
 */
using System;

namespace CProto
{
    public enum EnumQuestConstellationType
    {
        QUEST_CONSTELLATION_TYPE_MAIN = 1,
        QUEST_CONSTELLATION_TYPE_SIDE = 2,
        QUEST_CONSTELLATION_TYPE_DAILY = 3,
        QUEST_CONSTELLATION_TYPE_LEVEL = 4,
        QUEST_CONSTELLATION_TYPE_FESTIVAL = 5,
    }

    /// <summary>
    /// Goal kinds, numbered as CONSTANT.QUEST_TARGET_*.
    /// </summary>
    public enum QuestTargetType
    {
        QUEST_STT_KILLMONSTER = 0,
        QUEST_STT_GOTOMAP = 2,
        QUEST_STT_HIRESERVANT = 4,
        QUEST_STT_GIFTEXCHANGE = 5,
        QUEST_STT_EXAMINE = 6,
        QUEST_STT_EXCHANGE = 8,
    }

    /// <summary>
    /// The item-style reading of a goal's two words; killMonster and exchangeItem share this shape.
    /// </summary>
    public class QuestTargetItem
    {
        public uint m_dwBaseID;
        public uint m_dwCount;
    }

    /// <summary>
    /// The map-style reading of the same two words.
    /// </summary>
    public class QuestTargetMap
    {
        public uint m_dwMapID;
        public uint m_dwNode;
    }

    /// <summary>
    /// A quest goal: its kind, then two words that read as killMonster, exchangeItem or gotoMap (one union).
    /// </summary>
    public class QuestTarget
    {
        /// <summary>
        /// Chooses which view Pack writes; Unpack fills all three views whatever this holds.
        /// </summary>
        public byte bTargetType;
        public QuestTargetItem killMonster = new QuestTargetItem();
        public QuestTargetItem exchangeItem = new QuestTargetItem();
        public QuestTargetMap gotoMap = new QuestTargetMap();

        public void Pack(Protocol.TPackBuffer tpack)
        {
            tpack.PackByte(bTargetType);
            if (bTargetType == (byte)QuestTargetType.QUEST_STT_GOTOMAP)
            {
                tpack.PackInt((int)gotoMap.m_dwMapID);
                tpack.PackInt((int)gotoMap.m_dwNode);
            }
            else
            {
                // Every non-map type goes out through an item view: exchangeItem for
                // QUEST_STT_EXCHANGE, killMonster for anything else. So a hire-servant goal (4)
                // and the unnamed values 1, 3 and 7 all send killMonster's words.
                QuestTargetItem item = bTargetType == (byte)QuestTargetType.QUEST_STT_EXCHANGE ? exchangeItem : killMonster;
                tpack.PackInt((int)item.m_dwBaseID);
                tpack.PackInt((int)item.m_dwCount);
            }
        }

        public void Unpack(Protocol.TUnpackBuffer tpack)
        {
            bTargetType = tpack.UnPackByte();
            // Two words always follow the type byte, so reading never branches. A goto-map goal
            // read as map 1001, node 3 also shows killMonster with base id 1001 and count 3.
            uint first = (uint)tpack.UnPackInt();
            uint second = (uint)tpack.UnPackInt();
            // New objects replace the views, so references taken before Unpack keep their former
            // values.
            killMonster = new QuestTargetItem { m_dwBaseID = first, m_dwCount = second };
            exchangeItem = new QuestTargetItem { m_dwBaseID = first, m_dwCount = second };
            gotoMap = new QuestTargetMap { m_dwMapID = first, m_dwNode = second };
        }
    }

    public class Item
    {
        public ushort m_wBaseID;
        public byte m_bCount;
    }

    public class QuestAward
    {
        public uint m_experience;
        public uint m_money;
        public uint m_contribution;
        public uint m_reputation;
        /// <summary>
        /// A byte, so a reward lists at most 255 items.
        /// </summary>
        public byte m_AwardItem_arraylen;
        public Item[] m_AwardItem;

        public void Pack(Protocol.TPackBuffer tpack)
        {
            tpack.PackInt((int)m_experience);
            tpack.PackInt((int)m_money);
            tpack.PackInt((int)m_contribution);
            tpack.PackInt((int)m_reputation);
            tpack.PackByte(m_AwardItem_arraylen);
            // The loop indexes m_AwardItem up to the count, so the array must hold at least
            // m_AwardItem_arraylen items before Pack.
            for (int i = 0; i < m_AwardItem_arraylen; i++)
            {
                // An id of 40000 is cast to short and sent as -25536; Unpack's (ushort) cast gives
                // back 40000.
                tpack.PackShort((short)m_AwardItem[i].m_wBaseID);
                tpack.PackByte(m_AwardItem[i].m_bCount);
            }
        }

        public void Unpack(Protocol.TUnpackBuffer tpack)
        {
            m_experience = (uint)tpack.UnPackInt();
            m_money = (uint)tpack.UnPackInt();
            m_contribution = (uint)tpack.UnPackInt();
            m_reputation = (uint)tpack.UnPackInt();
            m_AwardItem_arraylen = tpack.UnPackByte();
            // Any earlier array is replaced by one with exactly as many slots as the count byte
            // says, zero included.
            m_AwardItem = new Item[m_AwardItem_arraylen];
            for (int i = 0; i < m_AwardItem_arraylen; i++)
            {
                // Object initializers run in written order, so the id is read before the count;
                // swapping them would swap the wire order.
                m_AwardItem[i] = new Item { m_wBaseID = (ushort)tpack.UnPackShort(), m_bCount = tpack.UnPackByte() };
            }
        }
    }

    /// <summary>
    /// Has no Pack of its own; CMD_QUEST_LISTSC writes the id and then calls the target's and the
    /// award's Pack.
    /// </summary>
    public class SimpleQuestInfo
    {
        public uint m_dwQuestID;
        public QuestTarget m_QuestTarget = new QuestTarget();
        public QuestAward m_QuestAward = new QuestAward();
    }

    /// <summary>
    /// A bulletin board quest: its stars (5 at most) and its status (5 is handed in).
    /// </summary>
    public class RandomQuestInfo
    {
        public uint m_dwQuestID;
        public byte m_star;
        public byte m_bQuestStatus;
        public QuestAward m_QuestAward = new QuestAward();
    }

    /// <summary>
    /// The master's quests: the held ones with their goals and rewards, and the ids of those handed in.
    /// </summary>
    public class CMD_QUEST_LISTSC : ActivityMsg
    {
        public short m_QuestList_arraylen;
        public SimpleQuestInfo[] m_QuestList;
        public short m_SubmittedIDs_arraylen;
        public Int32[] m_SubmittedIDs;

        protected override void PackBody(Protocol.TPackBuffer tpack, ref byte[] buffer, int buffersize)
        {
            tpack.PackShort(m_QuestList_arraylen);
            for (int i = 0; i < m_QuestList_arraylen; i++)
            {
                // Per quest: id, then goal, then reward, the same order UnpackBody reads.
                tpack.PackInt((int)m_QuestList[i].m_dwQuestID);
                m_QuestList[i].m_QuestTarget.Pack(tpack);
                m_QuestList[i].m_QuestAward.Pack(tpack);
            }
            // The count is passed beside the array, so m_SubmittedIDs_arraylen must match the ids
            // meant to go out.
            PackInts(tpack, m_SubmittedIDs_arraylen, m_SubmittedIDs);
        }

        protected override void UnpackBody(Protocol.TUnpackBuffer tpack, ref byte[] buffer, int tailIndex)
        {
            m_QuestList_arraylen = tpack.UnPackShort();
            // A negative count read from the wire makes this allocation throw OverflowException.
            m_QuestList = new SimpleQuestInfo[m_QuestList_arraylen];
            for (int i = 0; i < m_QuestList_arraylen; i++)
            {
                // The id is read in the initializer, before the default target and award are
                // filled from the stream.
                m_QuestList[i] = new SimpleQuestInfo { m_dwQuestID = (uint)tpack.UnPackInt() };
                m_QuestList[i].m_QuestTarget.Unpack(tpack);
                m_QuestList[i].m_QuestAward.Unpack(tpack);
            }
            // UnpackInts returns the ids and sets their count through the out argument.
            m_SubmittedIDs = UnpackInts(tpack, out m_SubmittedIDs_arraylen);
        }
    }

    /// <summary>
    /// Progress of one quest's goal: the goal and the count the server has reached.
    /// </summary>
    public class CMD_QUEST_TARGETSC : ActivityMsg
    {
        public uint m_dwQuestID;
        public QuestTarget m_QuestTarget = new QuestTarget();
        /// <summary>
        /// A goal always takes one type byte and two words, so this count sits at a fixed distance
        /// after the quest id.
        /// </summary>
        public uint m_dwAccomplishCount;

        protected override void PackBody(Protocol.TPackBuffer tpack, ref byte[] buffer, int buffersize)
        {
            tpack.PackInt((int)m_dwQuestID);
            m_QuestTarget.Pack(tpack);
            tpack.PackInt((int)m_dwAccomplishCount);
        }

        protected override void UnpackBody(Protocol.TUnpackBuffer tpack, ref byte[] buffer, int tailIndex)
        {
            m_dwQuestID = (uint)tpack.UnPackInt();
            m_QuestTarget.Unpack(tpack);
            m_dwAccomplishCount = (uint)tpack.UnPackInt();
        }
    }

    /// <summary>
    /// Both bodies are empty, and CMD_RANDOMQUEST_RESETCS inherits that by deriving from this
    /// class.
    /// </summary>
    public class CMD_RANDOMQUEST_LISTCS : ActivityMsg
    {
        protected override void PackBody(Protocol.TPackBuffer tpack, ref byte[] buffer, int buffersize)
        {
        }

        protected override void UnpackBody(Protocol.TUnpackBuffer tpack, ref byte[] buffer, int tailIndex)
        {
        }
    }

    /// <summary>
    /// Shares the list request's empty body; only the type differs.
    /// </summary>
    public class CMD_RANDOMQUEST_RESETCS : CMD_RANDOMQUEST_LISTCS
    {
    }

    /// <summary>
    /// The bulletin board: its quests and how many times it was reset today.
    /// </summary>
    public class CMD_RANDOMQUEST_LISTSC : ActivityMsg
    {
        public byte m_resetCount;
        public short m_QuestList_arraylen;
        public RandomQuestInfo[] m_QuestList;

        protected override void PackBody(Protocol.TPackBuffer tpack, ref byte[] buffer, int buffersize)
        {
            // Reset count first, then the quest count, then per quest the id, stars, status and
            // reward.
            tpack.PackByte(m_resetCount);
            tpack.PackShort(m_QuestList_arraylen);
            for (int i = 0; i < m_QuestList_arraylen; i++)
            {
                tpack.PackInt((int)m_QuestList[i].m_dwQuestID);
                tpack.PackByte(m_QuestList[i].m_star);
                tpack.PackByte(m_QuestList[i].m_bQuestStatus);
                m_QuestList[i].m_QuestAward.Pack(tpack);
            }
        }

        protected override void UnpackBody(Protocol.TUnpackBuffer tpack, ref byte[] buffer, int tailIndex)
        {
            m_resetCount = tpack.UnPackByte();
            m_QuestList_arraylen = tpack.UnPackShort();
            m_QuestList = new RandomQuestInfo[m_QuestList_arraylen];
            for (int i = 0; i < m_QuestList_arraylen; i++)
            {
                // Initializers run left to right, so id, star and status are read in that order,
                // matching PackBody.
                m_QuestList[i] = new RandomQuestInfo { m_dwQuestID = (uint)tpack.UnPackInt(), m_star = tpack.UnPackByte(), m_bQuestStatus = tpack.UnPackByte() };
                m_QuestList[i].m_QuestAward.Unpack(tpack);
            }
        }
    }
}
