/*
 * Encodes and decodes the reward messages: gift codes, daily benefits and logins, gift bags, the
 * seven days gift, new player rewards, daily goal awards and stamina purchase. Each message packs
 * its body with a TPackBuffer starting ProtocolHead.Size bytes after startIndex, then reads back
 * the body size. It stores header plus body in Len, and only after that has ProtocolHead encode
 * the header at index 0, because Len is unknown until the body is packed. Decoding mirrors this
 * with a TUnpackBuffer bounded by tailIndex and returns the body size alone. Lists go as a short
 * count followed by the elements, and record elements are encoded into the same buffer at the
 * packer's current position, which is then moved past them.
 */
using System;

namespace CProto
{
    /// <summary>
    /// Request to redeem a gift code; the code travels as its bytes after their count.
    /// </summary>
    public class CMD_GIFTCODECS : ProtocolHead
    {
        /// <summary>
        /// Count of code bytes, sent ahead of them. Decode reads exactly this many bytes back, so
        /// when encoding it has to equal the number of bytes PackByteArray writes for m_szCode.
        /// </summary>
        public short m_szCode_arraylen;
        public byte[] m_szCode;

        /// <summary>
        /// On entry buffersize bounds the room the packer may use, and on return it holds the whole
        /// message length. For a 6-byte code the body is the short count plus the 6 bytes, and Len
        /// adds ProtocolHead.Size to that.
        /// </summary>
        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            // The body starts past the header's slot, which is filled last.
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackShort(m_szCode_arraylen);
            tpack.PackByteArray(ref m_szCode);

            // GetSize gives the body bytes packed so far. The header can only be encoded now,
            // because its Len depends on this number.
            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            // The separate local gives the header exactly ProtocolHead.Size bytes of room from
            // index 0. It also keeps base.Encode from changing buffersize, which already holds the
            // total.
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        /// <summary>
        /// Returns the body bytes read, not counting the header, while Len is set to both together.
        /// </summary>
        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            // Reading starts past the header slot and may not go beyond tailIndex.
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_szCode_arraylen = tpack.UnPackShort();
            m_szCode = tpack.UnPackByteArray(m_szCode_arraylen);

            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            // Reads the header from index 0, limited to ProtocolHead.Size bytes, once the body is
            // done.
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// A message with no body: the command id alone says what it is.
    /// </summary>
    public class EmptyBodyMsg : ProtocolHead
    {
        /// <summary>
        /// With nothing to pack, the whole message is the header. Len and buffersize both equal
        /// ProtocolHead.Size, and startIndex plays no part.
        /// </summary>
        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Len = (UInt16)ProtocolHead.Size;
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        /// <summary>
        /// Returns 0 because no body bytes are consumed; only the header at index 0 is read.
        /// </summary>
        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Len = (UInt16)ProtocolHead.Size;
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return 0;
        }
    }

    /// <summary>
    /// Reply to a gift code that was taken.
    /// </summary>
    public class CMD_GIFTCODESC : EmptyBodyMsg
    {
    }

    /// <summary>
    /// Adds nothing to EmptyBodyMsg, so it travels as the header alone. The same holds for the
    /// other empty subclasses in this file.
    /// </summary>
    public class CMD_BENEFIT_INFOCS : EmptyBodyMsg
    {
    }

    public class CMD_BENEFIT_LOGINCS : EmptyBodyMsg
    {
    }

    public class CMD_BENEFIT_DETAILCS : EmptyBodyMsg
    {
    }

    /// <summary>
    /// One daily benefit: its BENEFIT_ type, its BENEFIT_AWARD_ state, the coins it gives, the uses
    /// left today and the diamonds one use costs.
    /// </summary>
    public class BenefitAward
    {
        public byte m_cType;
        public byte m_cState;
        public uint m_dwCoin;
        public uint m_dwTimes;
        public uint m_dwGold;

        /// <summary>
        /// Writes the record with no header at startIndex. On entry buffersize is the room left; on
        /// return it is set to the bytes written, which the calling message uses to move its own
        /// packer past the record.
        /// </summary>
        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer buffer2 = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
            buffer2.PackByte(m_cType);
            buffer2.PackByte(m_cState);
            // The uint is cast to int unchecked, so its bits go across unchanged: 3000000000 is
            // packed as -1294967296, and Decode's cast back to uint restores it.
            buffer2.PackInt((int)m_dwCoin);
            buffer2.PackInt((int)m_dwTimes);
            buffer2.PackInt((int)m_dwGold);
            buffersize = buffer2.GetSize();
        }

        /// <summary>
        /// Reads the fields in the order Encode wrote them and returns the bytes consumed, which
        /// the caller adds to its unpacker's position.
        /// </summary>
        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer buffer2 = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
            m_cType = buffer2.UnPackByte();
            m_cState = buffer2.UnPackByte();
            m_dwCoin = (uint)buffer2.UnPackInt();
            m_dwTimes = (uint)buffer2.UnPackInt();
            m_dwGold = (uint)buffer2.UnPackInt();
            return buffer2.GetSize();
        }
    }

    /// <summary>
    /// The daily benefits of the player, count-prefixed.
    /// </summary>
    public class CMD_BENEFIT_INFOSC : ProtocolHead
    {
        /// <summary>
        /// Number of entries encoded. Encode loops on this rather than on m_stAward.Length, so a
        /// larger count throws IndexOutOfRangeException and a smaller one leaves the extra entries
        /// out.
        /// </summary>
        public short m_stAward_arraylen;
        public BenefitAward[] m_stAward;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackShort(m_stAward_arraylen);
            for (int i = 0; i < m_stAward_arraylen; i++)
            {
                // Each element gets its own packer, starting where the outer packer now stands.
                var pointSave = tpack.GetCurrentPosition();
                // buffersize is still the caller's bound here, so this is the room left for the
                // element. The element then overwrites restSize with the bytes it used.
                var restSize = buffersize - pointSave;
                m_stAward[i].Encode(ref buffer, ref restSize, pointSave);
                // Moves the outer packer past the element's bytes so the next element follows
                // directly.
                tpack.SetPointOffset(restSize);
            }

            // From here on buffersize stops being a bound and becomes the message length.
            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_stAward_arraylen = tpack.UnPackShort();
            // A negative count read from the wire makes this allocation throw OverflowException. A
            // zero count gives an empty array and skips the loop.
            m_stAward = new BenefitAward[m_stAward_arraylen];
            for (int i = 0; i < m_stAward_arraylen; i++)
            {
                var pointSave = tpack.GetCurrentPosition();
                var subObj = new BenefitAward();
                // The element reads from the current position up to tailIndex, and its returned
                // size advances the unpacker to the next element.
                tpack.SetPointOffset(subObj.Decode(ref buffer, pointSave, tailIndex));
                m_stAward[i] = subObj;
            }

            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// Claim of one daily benefit by its BENEFIT_ type.
    /// </summary>
    public class CMD_BENEFIT_GETCS : ProtocolHead
    {
        /// <summary>
        /// BENEFIT_ type of the benefit being claimed; this single byte is the whole body.
        /// </summary>
        public byte m_cType;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            // The body is packed first so that its size is known when Len is set for the header.
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackByte(m_cType);

            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_cType = tpack.UnPackByte();

            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// Answer to a claim: the type claimed and RESPONSE_ result, 0 for success.
    /// </summary>
    public class CMD_BENEFIT_GETSC : ProtocolHead
    {
        public byte m_cType;
        /// <summary>
        /// Packed after m_cType, and Decode reads the two bytes back in that same order.
        /// </summary>
        public byte m_cResult;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackByte(m_cType);
            tpack.PackByte(m_cResult);

            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_cType = tpack.UnPackByte();
            m_cResult = tpack.UnPackByte();

            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// Answer to the claim of today's login reward: RESPONSE_ result, 0 for success.
    /// </summary>
    public class CMD_BENEFIT_LOGINSC : ProtocolHead
    {
        /// <summary>
        /// The body is this one byte, so Len is ProtocolHead.Size plus the size of a packed byte.
        /// </summary>
        public byte m_cResult;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackByte(m_cResult);

            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_cResult = tpack.UnPackByte();

            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// The week of login rewards: which day, counted from 1, today is.
    /// </summary>
    public class CMD_BENEFIT_DETAILSC : ProtocolHead
    {
        public uint m_dwDay;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            // Sent through an int cast; values above int.MaxValue keep their bits and come back
            // intact through Decode's uint cast.
            tpack.PackInt((int)m_dwDay);

            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            // Returns the size of the one int read, leaving the header to be decoded from index 0.
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_dwDay = (uint)tpack.UnPackInt();

            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    public class CMD_GIFTBAG_LISTCS : EmptyBodyMsg
    {
    }

    public class CMD_SEVENDAYS_GIFT_INFOCS : EmptyBodyMsg
    {
    }

    /// <summary>
    /// The gift bags waiting for the player, by id.
    /// </summary>
    public class CMD_GIFTBAG_LISTSC : ProtocolHead
    {
        /// <summary>
        /// Count of ids. Encode packs exactly this many, so it must not exceed m_dwGiftID.Length.
        /// </summary>
        public short m_dwGiftID_arraylen;
        public uint[] m_dwGiftID;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackShort(m_dwGiftID_arraylen);
            // Ids are plain ints packed in place, so unlike record lists no per-element packer or
            // position moving is needed.
            for (int i = 0; i < m_dwGiftID_arraylen; i++)
            {
                tpack.PackInt((int)m_dwGiftID[i]);
            }

            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_dwGiftID_arraylen = tpack.UnPackShort();
            // A negative count from the wire makes this allocation throw OverflowException; zero
            // gives an empty list.
            m_dwGiftID = new uint[m_dwGiftID_arraylen];
            for (int i = 0; i < m_dwGiftID_arraylen; i++)
            {
                m_dwGiftID[i] = (uint)tpack.UnPackInt();
            }

            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// The day, counted from 1, of the player's seven days gift.
    /// </summary>
    public class CMD_SEVENDAYS_GIFT_INFOSC : ProtocolHead
    {
        /// <summary>
        /// The body is this single int, packed after the header slot.
        /// </summary>
        public uint m_dwDay;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackInt((int)m_dwDay);

            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_dwDay = (uint)tpack.UnPackInt();

            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    public class CMD_NEW_AWARD_INFOCS : EmptyBodyMsg
    {
    }

    public class CMD_NEW_AWARD_GETCS : EmptyBodyMsg
    {
    }

    /// <summary>
    /// The new player's next reward: SC_NEW_AWARD_ result, seconds until it can be taken, and its
    /// items, count-prefixed.
    /// </summary>
    public class CMD_NEW_AWARD_INFOSC : ProtocolHead
    {
        public byte m_cResult;
        public uint m_dwCoolDown;
        public short m_stReward_arraylen;
        public NewReward[] m_stReward;

        /// <summary>
        /// Layout is the result byte, the cooldown, the reward count, then each NewReward record at
        /// the packer's position. CMD_NEW_AWARD_GETSC inherits this unchanged.
        /// </summary>
        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackByte(m_cResult);
            tpack.PackInt((int)m_dwCoolDown);
            tpack.PackShort(m_stReward_arraylen);
            for (int i = 0; i < m_stReward_arraylen; i++)
            {
                var pointSave = tpack.GetCurrentPosition();
                // Room left for this record, measured against the caller's bound before buffersize
                // is reused as the total length.
                var restSize = buffersize - pointSave;
                m_stReward[i].Encode(ref buffer, ref restSize, pointSave);
                tpack.SetPointOffset(restSize);
            }

            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_cResult = tpack.UnPackByte();
            m_dwCoolDown = (uint)tpack.UnPackInt();
            // The count follows the two fixed fields, so they have to be read first for the count
            // to come from the right bytes.
            m_stReward_arraylen = tpack.UnPackShort();
            // A negative count makes this allocation throw OverflowException; zero skips the loop.
            m_stReward = new NewReward[m_stReward_arraylen];
            for (int i = 0; i < m_stReward_arraylen; i++)
            {
                var pointSave = tpack.GetCurrentPosition();
                var subObj = new NewReward();
                tpack.SetPointOffset(subObj.Decode(ref buffer, pointSave, tailIndex));
                m_stReward[i] = subObj;
            }

            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// Answer to taking the new player's reward, laid out as CMD_NEW_AWARD_INFOSC with the reward
    /// after it.
    /// </summary>
    public class CMD_NEW_AWARD_GETSC : CMD_NEW_AWARD_INFOSC
    {
    }

    public class CMD_ENLIVEN_QUEST_QUERYCS : EmptyBodyMsg
    {
    }

    /// <summary>
    /// The daily goals: the activity points gathered today, then the quests and the awards, each
    /// list count-prefixed.
    /// </summary>
    public class CMD_ENLIVEN_QUEST_QUERYSC : ProtocolHead
    {
        public uint m_uiEnlivenValue;
        public short m_stQuest_arraylen;
        public SDailyQuest[] m_stQuest;
        public short m_stAward_arraylen;
        public SDailyAward[] m_stAward;

        /// <summary>
        /// The points come first, then the two lists one after the other. The award count is packed
        /// only after every quest record, so Decode has to keep the same order.
        /// </summary>
        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackInt((int)m_uiEnlivenValue);
            tpack.PackShort(m_stQuest_arraylen);
            for (int i = 0; i < m_stQuest_arraylen; i++)
            {
                var pointSave = tpack.GetCurrentPosition();
                var restSize = buffersize - pointSave;
                m_stQuest[i].Encode(ref buffer, ref restSize, pointSave);
                tpack.SetPointOffset(restSize);
            }
            // The outer packer has already been moved past the last quest, so the award count
            // lands right after it.
            tpack.PackShort(m_stAward_arraylen);
            for (int i = 0; i < m_stAward_arraylen; i++)
            {
                var pointSave = tpack.GetCurrentPosition();
                var restSize = buffersize - pointSave;
                m_stAward[i].Encode(ref buffer, ref restSize, pointSave);
                tpack.SetPointOffset(restSize);
            }

            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_uiEnlivenValue = (uint)tpack.UnPackInt();
            m_stQuest_arraylen = tpack.UnPackShort();
            m_stQuest = new SDailyQuest[m_stQuest_arraylen];
            for (int i = 0; i < m_stQuest_arraylen; i++)
            {
                var pointSave = tpack.GetCurrentPosition();
                var subObj = new SDailyQuest();
                tpack.SetPointOffset(subObj.Decode(ref buffer, pointSave, tailIndex));
                m_stQuest[i] = subObj;
            }
            // Read only after all quest records have advanced the unpacker; reading it earlier
            // would take bytes from inside the quest list.
            m_stAward_arraylen = tpack.UnPackShort();
            // As with the quest list, a negative count throws OverflowException here and zero
            // leaves the array empty.
            m_stAward = new SDailyAward[m_stAward_arraylen];
            for (int i = 0; i < m_stAward_arraylen; i++)
            {
                var pointSave = tpack.GetCurrentPosition();
                var subObj = new SDailyAward();
                tpack.SetPointOffset(subObj.Decode(ref buffer, pointSave, tailIndex));
                m_stAward[i] = subObj;
            }

            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// Claim of one daily goal award by its ID.
    /// </summary>
    public class CMD_ENLIVEN_AWARD_GETCS : ProtocolHead
    {
        /// <summary>
        /// ID of the award being claimed; this one int is the whole body.
        /// </summary>
        public uint m_uiID;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackInt((int)m_uiID);

            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_uiID = (uint)tpack.UnPackInt();

            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// Answer to an award claim: RESPONSE_ result, 0 for success, and the award's ID.
    /// </summary>
    public class CMD_ENLIVEN_AWARD_GETSC : ProtocolHead
    {
        public byte m_cResult;
        public uint m_uiID;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            // The result comes first, then the ID, and Decode reads them in that order.
            tpack.PackByte(m_cResult);
            tpack.PackInt((int)m_uiID);

            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_cResult = tpack.UnPackByte();
            m_uiID = (uint)tpack.UnPackInt();

            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// Purchase of stamina (SP) for diamonds, in units of one purchase.
    /// </summary>
    public class CMD_BENEFIT_BUYSPCS : ProtocolHead
    {
        /// <summary>
        /// Number of purchases asked for, sent as an int. A value above int.MaxValue keeps its bits
        /// through the casts.
        /// </summary>
        public uint m_dwCount;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackInt((int)m_dwCount);

            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        /// <summary>
        /// Reads the count back and returns the body size, the count alone, before the header is
        /// decoded from index 0.
        /// </summary>
        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_dwCount = (uint)tpack.UnPackInt();

            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }
}
