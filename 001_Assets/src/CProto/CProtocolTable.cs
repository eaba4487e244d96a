/*
 * Defines record classes that write themselves into and read themselves out of a shared byte array
 * through the Protocol pack and unpack helpers. In each class, Encode packs the fields in a fixed
 * order from startIndex and writes the pack buffer's size back through buffersize. Decode reads
 * the same fields in the same order between startIndex and tailIndex and returns the unpack
 * buffer's size. Variable-length data travels as a short count followed by its elements. Records
 * that hold other records pass the shared array to the child at the outer buffer's current
 * position, then hand the child's reported size to SetPointOffset, so nested data is walked
 * depth-first through one buffer.
 */
namespace CProto
{
    using System.Runtime.CompilerServices;

    /// <summary>
    /// The wire order is set by Encode and Decode, not by the field declarations: position, GUID,
    /// added-by byte, then name, mood and army group as length-prefixed byte strings, then level,
    /// online byte and job byte. Both methods must list the fields identically. A field added to
    /// only one of them misaligns every field after it.
    /// </summary>
    public class GameFriend
    {
        public byte m_cAddedByHer;
        public byte m_cJob;
        public byte m_cOnline;
        public int m_dwPos;
        public uint m_dwGUID;
        /// <summary>
        /// Each byte string here is paired with a separate short count. Encode packs the count
        /// first and then the array exactly as given, and Decode uses only the count to decide how
        /// many bytes to take. So the count must equal the number of bytes in the array, or every
        /// later field is read from the wrong offset.
        /// </summary>
        public byte[] m_szArmyGroup;
        public short m_szArmyGroup_arraylen;
        public byte[] m_szMood;
        public short m_szMood_arraylen;
        public byte[] m_szName;
        public short m_szName_arraylen;
        public uint m_nLevel;

        /// <summary>
        /// Builds a pack buffer over the caller's array starting at startIndex with the incoming
        /// buffersize. It packs each field in turn, then overwrites buffersize with GetSize, so the
        /// caller receives the result through the same ref argument it passed in.
        /// </summary>
        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer buffer2 = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
            buffer2.PackInt(this.m_dwPos);
            // The uint is reinterpreted as int with its bits unchanged in the default unchecked
            // context. For example, a GUID of 4000000000 is packed as -294967296, and the (uint)
            // cast in Decode turns it back into 4000000000.
            buffer2.PackInt((int) this.m_dwGUID);
            buffer2.PackByte(this.m_cAddedByHer);
            buffer2.PackShort(this.m_szName_arraylen);
            buffer2.PackByteArray(ref this.m_szName);
            buffer2.PackShort(this.m_szMood_arraylen);
            buffer2.PackByteArray(ref this.m_szMood);
            buffer2.PackShort(this.m_szArmyGroup_arraylen);
            buffer2.PackByteArray(ref this.m_szArmyGroup);
            buffer2.PackInt((int) this.m_nLevel);
            buffer2.PackByte(this.m_cOnline);
            buffer2.PackByte(this.m_cJob);
            buffersize = buffer2.GetSize();
        }

        /// <summary>
        /// Reads through an unpack buffer bounded by startIndex and tailIndex and returns GetSize.
        /// The container classes below pass that return value to SetPointOffset to step past this
        /// record.
        /// </summary>
        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer buffer2 = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
            this.m_dwPos = buffer2.UnPackInt();
            this.m_dwGUID = (uint) buffer2.UnPackInt();
            this.m_cAddedByHer = buffer2.UnPackByte();
            // The count must be read before the bytes because it is the length argument for the
            // next call. Whatever arrays were held before are replaced by newly returned ones.
            this.m_szName_arraylen = buffer2.UnPackShort();
            this.m_szName = buffer2.UnPackByteArray(this.m_szName_arraylen);
            this.m_szMood_arraylen = buffer2.UnPackShort();
            this.m_szMood = buffer2.UnPackByteArray(this.m_szMood_arraylen);
            this.m_szArmyGroup_arraylen = buffer2.UnPackShort();
            this.m_szArmyGroup = buffer2.UnPackByteArray(this.m_szArmyGroup_arraylen);
            this.m_nLevel = (uint) buffer2.UnPackInt();
            this.m_cOnline = buffer2.UnPackByte();
            this.m_cJob = buffer2.UnPackByte();
            return buffer2.GetSize();
        }
    }

    /// <summary>
    /// Carries only the GUID and a length-prefixed name, in that order. Unlike GameFriend, there is
    /// no leading position int, so the two layouts cannot be decoded as each other.
    /// </summary>
    public class GameFriendBrief
    {
        public uint m_dwGUID;
        public byte[] m_szName;
        public short m_szName_arraylen;
        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer buffer2 = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
            buffer2.PackInt((int) this.m_dwGUID);
            buffer2.PackShort(this.m_szName_arraylen);
            buffer2.PackByteArray(ref this.m_szName);
            buffersize = buffer2.GetSize();
        }

        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer buffer2 = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
            this.m_dwGUID = (uint) buffer2.UnPackInt();
            this.m_szName_arraylen = buffer2.UnPackShort();
            this.m_szName = buffer2.UnPackByteArray(this.m_szName_arraylen);
            return buffer2.GetSize();
        }
    }

    /// <summary>
    /// Wire form is the GUID as an int followed by a single status byte.
    /// </summary>
    public class FriendOnlineInfo
    {
        public uint m_dwGUID;
        public byte m_cOnline;
        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer buffer2 = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
            buffer2.PackInt((int) this.m_dwGUID);
            buffer2.PackByte(this.m_cOnline);
            buffersize = buffer2.GetSize();
        }

        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer buffer2 = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
            this.m_dwGUID = (uint) buffer2.UnPackInt();
            this.m_cOnline = buffer2.UnPackByte();
            return buffer2.GetSize();
        }
    }

    /// <summary>
    /// Holds a counted list of PackObj records. Each element is encoded and decoded by PackObj
    /// itself, and this class only writes the count and keeps the outer buffer's position in step
    /// between elements.
    /// </summary>
    public class FriendWearInfo
    {
        /// <summary>
        /// Encode reads exactly m_astWear_arraylen entries from this array. Every one of those
        /// entries must be non-null and the array must be at least that long, or the loop throws.
        /// Decode replaces the array with newly created PackObj instances.
        /// </summary>
        public PackObj[] m_astWear;
        public short m_astWear_arraylen;
        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer buffer2 = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
            // The count is packed before any element so that Decode can allocate the array before
            // reading the elements.
            buffer2.PackShort(this.m_astWear_arraylen);
            for (int index = 0; index < this.m_astWear_arraylen; index++)
            {
                PackObj obj2 = this.m_astWear[index];
                // The element gets the outer buffer's current position as its start and buffersize
                // minus that position as its size argument. For example, a buffersize of 512 at
                // position 20 gives the element 492. The element overwrites num3 with its own
                // GetSize, and that value goes to SetPointOffset before the next element is
                // packed.
                int currentPosition = buffer2.GetCurrentPosition();
                int num3 = buffersize - currentPosition;
                obj2.Encode(ref buffer, ref num3, currentPosition);
                buffer2.SetPointOffset(num3);
            }
            buffersize = buffer2.GetSize();
        }

        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer buffer2 = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
            this.m_astWear_arraylen = buffer2.UnPackShort();
            // The array is sized from the count just read. A count of zero gives an empty array
            // and no element is read. A negative short makes the array creation throw
            // OverflowException.
            this.m_astWear = new PackObj[this.m_astWear_arraylen];
            for (int index = 0; index < this.m_astWear_arraylen; index++)
            {
                int currentPosition = buffer2.GetCurrentPosition();
                PackObj obj2 = new PackObj();
                // Each element is decoded from the outer buffer's current position using the
                // parent's tailIndex as its limit. Its returned size is passed to SetPointOffset
                // so the outer unpack buffer moves on before the next element.
                int num3 = obj2.Decode(ref buffer, currentPosition, tailIndex);
                buffer2.SetPointOffset(num3);
                this.m_astWear[index] = obj2;
            }
            return buffer2.GetSize();
        }
    }
    /// <summary>
    /// Wire order is base ID, length-prefixed name, length-prefixed army group, level, job byte and
    /// rank. Rank comes last, after the single job byte.
    /// </summary>
    public class FriendNearby
    {
        public byte m_cJob;
        public uint m_dwBaseID;
        public uint m_dwRank;
        public byte[] m_szArmyGroup;
        public short m_szArmyGroup_arraylen;
        public byte[] m_szName;
        public short m_szName_arraylen;
        public uint m_nLevel;

        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer buffer2 = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
            buffer2.PackInt((int) this.m_dwBaseID);
            buffer2.PackShort(this.m_szName_arraylen);
            buffer2.PackByteArray(ref this.m_szName);
            buffer2.PackShort(this.m_szArmyGroup_arraylen);
            buffer2.PackByteArray(ref this.m_szArmyGroup);
            buffer2.PackInt((int) this.m_nLevel);
            buffer2.PackByte(this.m_cJob);
            buffer2.PackInt((int) this.m_dwRank);
            buffersize = buffer2.GetSize();
        }

        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer buffer2 = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
            this.m_dwBaseID = (uint) buffer2.UnPackInt();
            this.m_szName_arraylen = buffer2.UnPackShort();
            this.m_szName = buffer2.UnPackByteArray(this.m_szName_arraylen);
            this.m_szArmyGroup_arraylen = buffer2.UnPackShort();
            this.m_szArmyGroup = buffer2.UnPackByteArray(this.m_szArmyGroup_arraylen);
            this.m_nLevel = (uint) buffer2.UnPackInt();
            this.m_cJob = buffer2.UnPackByte();
            this.m_dwRank = (uint) buffer2.UnPackInt();
            return buffer2.GetSize();
        }
    }

    /// <summary>
    /// A type byte comes first, followed by the ID and the value. Both are uints packed as ints,
    /// with the bits kept unchanged.
    /// </summary>
    public class NewReward
    {
        public byte m_bType;
        public uint m_nID;
        public uint m_nVal;

        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer buffer2 = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
            buffer2.PackByte(this.m_bType);
            buffer2.PackInt((int) this.m_nID);
            buffer2.PackInt((int) this.m_nVal);
            buffersize = buffer2.GetSize();
        }

        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer buffer2 = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
            this.m_bType = buffer2.UnPackByte();
            this.m_nID = (uint) buffer2.UnPackInt();
            this.m_nVal = (uint) buffer2.UnPackInt();
            return buffer2.GetSize();
        }
    }

    /// <summary>
    /// Unlike most records here, this one starts with its length-prefixed name. After the name come
    /// a short base ID, a level byte, four uints packed as ints, and a trailing short.
    /// </summary>
    public class RobRole
    {
        /// <summary>
        /// Despite its prefix, this field is a ushort, and it travels as a short at the very end of
        /// the record.
        /// </summary>
        public ushort m_bFakePlayer;
        public byte m_bLevel;
        public ushort m_baseID;
        public uint m_dwArmyRank;
        public uint m_dwCombat;
        public uint m_nSuRate;
        public uint m_RoleID;
        public byte[] m_szName;
        public short m_szName_arraylen;
        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer buffer2 = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
            buffer2.PackShort(this.m_szName_arraylen);
            buffer2.PackByteArray(ref this.m_szName);
            // The ushort is reinterpreted as a short with its bits unchanged. For example, 40000
            // is packed as -25536, and the (ushort) cast in Decode gives back 40000.
            buffer2.PackShort((short) this.m_baseID);
            buffer2.PackByte(this.m_bLevel);
            buffer2.PackInt((int) this.m_RoleID);
            buffer2.PackInt((int) this.m_dwCombat);
            buffer2.PackInt((int) this.m_dwArmyRank);
            buffer2.PackInt((int) this.m_nSuRate);
            buffer2.PackShort((short) this.m_bFakePlayer);
            buffersize = buffer2.GetSize();
        }

        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer buffer2 = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
            this.m_szName_arraylen = buffer2.UnPackShort();
            this.m_szName = buffer2.UnPackByteArray(this.m_szName_arraylen);
            this.m_baseID = (ushort) buffer2.UnPackShort();
            this.m_bLevel = buffer2.UnPackByte();
            this.m_RoleID = (uint) buffer2.UnPackInt();
            this.m_dwCombat = (uint) buffer2.UnPackInt();
            this.m_dwArmyRank = (uint) buffer2.UnPackInt();
            this.m_nSuRate = (uint) buffer2.UnPackInt();
            this.m_bFakePlayer = (ushort) buffer2.UnPackShort();
            return buffer2.GetSize();
        }
    }

    /// <summary>
    /// A RobRole record is nested first, followed by a counted list of uint gem values.
    /// </summary>
    public class RobRoleData
    {
        public uint[] m_nGemList;
        public short m_nGemList_arraylen;
        public RobRole m_stRoleInfo;
        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer buffer2 = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
            // m_stRoleInfo must be assigned before Encode, because it is dereferenced here. It
            // receives the current position as its start and buffersize minus that position as its
            // size argument. Its reported size then goes to SetPointOffset, so the gem count is
            // packed after the role bytes.
            int currentPosition = buffer2.GetCurrentPosition();
            int num2 = buffersize - currentPosition;
            this.m_stRoleInfo.Encode(ref buffer, ref num2, currentPosition);
            buffer2.SetPointOffset(num2);
            buffer2.PackShort(this.m_nGemList_arraylen);
            // The loop indexes m_nGemList up to the count field, so the array needs at least that
            // many entries. Each uint is reinterpreted as an int.
            for (int index = 0; index < this.m_nGemList_arraylen; index++)
            {
                buffer2.PackInt((int) this.m_nGemList[index]);
            }
            buffersize = buffer2.GetSize();
        }

        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer buffer2 = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
            // Decode always creates a new RobRole and decodes it from the current position under
            // the parent's tailIndex. The role's size is applied to the outer buffer before the
            // gem count is read.
            this.m_stRoleInfo = new RobRole();
            int currentPosition = buffer2.GetCurrentPosition();
            int num2 = this.m_stRoleInfo.Decode(ref buffer, currentPosition, tailIndex);
            buffer2.SetPointOffset(num2);
            this.m_nGemList_arraylen = buffer2.UnPackShort();
            // A zero count gives an empty gem array. A negative count makes the allocation throw
            // OverflowException.
            this.m_nGemList = new uint[this.m_nGemList_arraylen];
            for (int index = 0; index < this.m_nGemList_arraylen; index++)
            {
                this.m_nGemList[index] = (uint) buffer2.UnPackInt();
            }
            return buffer2.GetSize();
        }
    }

    /// <summary>
    /// Holds a counted list of RobRoleData records, each of which nests its own RobRole. Encoding
    /// and decoding therefore go three levels deep through the same buffer, with each level passing
    /// its size up to the level above through SetPointOffset.
    /// </summary>
    public class RobData
    {
        public RobRoleData[] m_stData;
        public short m_stData_arraylen;
        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer buffer2 = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
            buffer2.PackShort(this.m_stData_arraylen);
            for (int index = 0; index < this.m_stData_arraylen; index++)
            {
                // Each entry must be non-null. Its nested RobRole must also be set, because
                // RobRoleData.Encode dereferences it.
                RobRoleData data = this.m_stData[index];
                int currentPosition = buffer2.GetCurrentPosition();
                int num3 = buffersize - currentPosition;
                data.Encode(ref buffer, ref num3, currentPosition);
                buffer2.SetPointOffset(num3);
            }
            buffersize = buffer2.GetSize();
        }

        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer buffer2 = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
            this.m_stData_arraylen = buffer2.UnPackShort();
            // The entries are newly created objects. Decoding into an existing RobData discards
            // its previous list.
            this.m_stData = new RobRoleData[this.m_stData_arraylen];
            for (int index = 0; index < this.m_stData_arraylen; index++)
            {
                int currentPosition = buffer2.GetCurrentPosition();
                RobRoleData data = new RobRoleData();
                int num3 = data.Decode(ref buffer, currentPosition, tailIndex);
                buffer2.SetPointOffset(num3);
                this.m_stData[index] = data;
            }
            return buffer2.GetSize();
        }
    }

    /// <summary>
    /// Four uints packed as ints: map ID, owner, challenger and bid. A single byte flag comes last.
    /// </summary>
    public class MapData
    {
        public byte m_bCanDrop;
        public uint m_dwBid;
        public uint m_dwChallengeGangID;
        public uint m_dwMapID;
        public uint m_dwOwnerGangID;

        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer buffer2 = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
            buffer2.PackInt((int) this.m_dwMapID);
            buffer2.PackInt((int) this.m_dwOwnerGangID);
            buffer2.PackInt((int) this.m_dwChallengeGangID);
            buffer2.PackInt((int) this.m_dwBid);
            buffer2.PackByte(this.m_bCanDrop);
            buffersize = buffer2.GetSize();
        }

        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer buffer2 = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
            this.m_dwMapID = (uint) buffer2.UnPackInt();
            this.m_dwOwnerGangID = (uint) buffer2.UnPackInt();
            this.m_dwChallengeGangID = (uint) buffer2.UnPackInt();
            this.m_dwBid = (uint) buffer2.UnPackInt();
            this.m_bCanDrop = buffer2.UnPackByte();
            return buffer2.GetSize();
        }
    }
    /// <summary>
    /// Two header ints, the stat value and its time, come before the counted list of MapData
    /// records.
    /// </summary>
    public class GangMaps
    {
        /// <summary>
        /// This field is already a signed int and is packed without a cast. The next field is a
        /// uint and goes through the unchecked int cast.
        /// </summary>
        public int m_dwMapStat;
        public uint m_dwStatLastTime;
        public MapData[] m_stMaps;
        public short m_stMaps_arraylen;
        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer buffer2 = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
            buffer2.PackInt(this.m_dwMapStat);
            buffer2.PackInt((int) this.m_dwStatLastTime);
            buffer2.PackShort(this.m_stMaps_arraylen);
            for (int index = 0; index < this.m_stMaps_arraylen; index++)
            {
                MapData data = this.m_stMaps[index];
                int currentPosition = buffer2.GetCurrentPosition();
                int num3 = buffersize - currentPosition;
                data.Encode(ref buffer, ref num3, currentPosition);
                // Each MapData writes a fixed set of four ints and one byte. The record's size is
                // still taken from its own Encode, not computed here.
                buffer2.SetPointOffset(num3);
            }
            buffersize = buffer2.GetSize();
        }

        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer buffer2 = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
            this.m_dwMapStat = buffer2.UnPackInt();
            this.m_dwStatLastTime = (uint) buffer2.UnPackInt();
            this.m_stMaps_arraylen = buffer2.UnPackShort();
            this.m_stMaps = new MapData[this.m_stMaps_arraylen];
            for (int index = 0; index < this.m_stMaps_arraylen; index++)
            {
                int currentPosition = buffer2.GetCurrentPosition();
                MapData data = new MapData();
                int num3 = data.Decode(ref buffer, currentPosition, tailIndex);
                buffer2.SetPointOffset(num3);
                this.m_stMaps[index] = data;
            }
            return buffer2.GetSize();
        }
    }

    /// <summary>
    /// Three uints packed as ints, in the order map ID, owner and win-streak count. There is no bid
    /// and no flag, so it cannot be decoded as MapData.
    /// </summary>
    public class MapDataNew
    {
        public uint m_dwContinueWin;
        public uint m_dwMapID;
        public uint m_dwOwnerGangID;
        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer buffer2 = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
            buffer2.PackInt((int) this.m_dwMapID);
            buffer2.PackInt((int) this.m_dwOwnerGangID);
            buffer2.PackInt((int) this.m_dwContinueWin);
            buffersize = buffer2.GetSize();
        }

        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer buffer2 = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
            this.m_dwMapID = (uint) buffer2.UnPackInt();
            this.m_dwOwnerGangID = (uint) buffer2.UnPackInt();
            this.m_dwContinueWin = (uint) buffer2.UnPackInt();
            return buffer2.GetSize();
        }
    }

    /// <summary>
    /// Unlike GangMaps, this wire form has no header ints. It holds only the count and the
    /// MapDataNew records.
    /// </summary>
    public class GangMapsNew
    {
        public MapDataNew[] m_stMaps;
        public short m_stMaps_arraylen;
        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer buffer2 = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
            buffer2.PackShort(this.m_stMaps_arraylen);
            for (int index = 0; index < this.m_stMaps_arraylen; index++)
            {
                MapDataNew nnew = this.m_stMaps[index];
                int currentPosition = buffer2.GetCurrentPosition();
                int num3 = buffersize - currentPosition;
                nnew.Encode(ref buffer, ref num3, currentPosition);
                buffer2.SetPointOffset(num3);
            }
            buffersize = buffer2.GetSize();
        }

        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer buffer2 = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
            this.m_stMaps_arraylen = buffer2.UnPackShort();
            this.m_stMaps = new MapDataNew[this.m_stMaps_arraylen];
            for (int index = 0; index < this.m_stMaps_arraylen; index++)
            {
                int currentPosition = buffer2.GetCurrentPosition();
                MapDataNew nnew = new MapDataNew();
                int num3 = nnew.Decode(ref buffer, currentPosition, tailIndex);
                buffer2.SetPointOffset(num3);
                this.m_stMaps[index] = nnew;
            }
            return buffer2.GetSize();
        }
    }

    /// <summary>
    /// Two signed ints, item ID then amount, packed without casts.
    /// </summary>
    public class FirstChargeGiftItem
    {
        public int m_dwItemID;
        public int m_dwNum;
        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer buffer2 = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
            buffer2.PackInt(this.m_dwItemID);
            buffer2.PackInt(this.m_dwNum);
            buffersize = buffer2.GetSize();
        }

        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer buffer2 = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
            this.m_dwItemID = buffer2.UnPackInt();
            this.m_dwNum = buffer2.UnPackInt();
            return buffer2.GetSize();
        }
    }

    /// <summary>
    /// Same wire layout as FirstChargeGiftItem, so bytes encoded by one decode field-for-field as
    /// the other.
    /// </summary>
    public class SevenDaysGift
    {
        public int m_dwItemID;
        public int m_dwNum;
        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer buffer2 = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
            buffer2.PackInt(this.m_dwItemID);
            buffer2.PackInt(this.m_dwNum);
            buffersize = buffer2.GetSize();
        }

        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer buffer2 = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
            this.m_dwItemID = buffer2.UnPackInt();
            this.m_dwNum = buffer2.UnPackInt();
            return buffer2.GetSize();
        }
    }

    /// <summary>
    /// The day int comes first, then the base ID, then a length-prefixed description.
    /// </summary>
    public class SevenDaysBuddy
    {
        public byte[] m_aszBuddyDesc;
        public short m_aszBuddyDesc_arraylen;
        public uint m_dwBuddyBaseID;
        public int m_dwBuddyDay;
        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer buffer2 = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
            buffer2.PackInt(this.m_dwBuddyDay);
            buffer2.PackInt((int) this.m_dwBuddyBaseID);
            buffer2.PackShort(this.m_aszBuddyDesc_arraylen);
            buffer2.PackByteArray(ref this.m_aszBuddyDesc);
            buffersize = buffer2.GetSize();
        }

        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer buffer2 = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
            this.m_dwBuddyDay = buffer2.UnPackInt();
            this.m_dwBuddyBaseID = (uint) buffer2.UnPackInt();
            this.m_aszBuddyDesc_arraylen = buffer2.UnPackShort();
            this.m_aszBuddyDesc = buffer2.UnPackByteArray(this.m_aszBuddyDesc_arraylen);
            return buffer2.GetSize();
        }
    }

    /// <summary>
    /// Wire form is a single length-prefixed byte string. name_arraylen must match the number of
    /// bytes in name.
    /// </summary>
    public class NPCName
    {
        public byte[] name;
        public short name_arraylen;
        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer buffer2 = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
            buffer2.PackShort(this.name_arraylen);
            buffer2.PackByteArray(ref this.name);
            buffersize = buffer2.GetSize();
        }

        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer buffer2 = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
            this.name_arraylen = buffer2.UnPackShort();
            this.name = buffer2.UnPackByteArray(this.name_arraylen);
            return buffer2.GetSize();
        }
    }

    /// <summary>
    /// Five uints packed as ints, in the order type, item, rare, present and show. This differs
    /// from the alphabetical declaration order.
    /// </summary>
    public class TreasureItem
    {
        public uint m_dwIsRare;
        public uint m_dwItemId;
        public uint m_dwPresent;
        public uint m_dwShow;
        public uint m_dwTreasureType;
        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer buffer2 = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
            buffer2.PackInt((int) this.m_dwTreasureType);
            buffer2.PackInt((int) this.m_dwItemId);
            buffer2.PackInt((int) this.m_dwIsRare);
            buffer2.PackInt((int) this.m_dwPresent);
            buffer2.PackInt((int) this.m_dwShow);
            buffersize = buffer2.GetSize();
        }

        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer buffer2 = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
            this.m_dwTreasureType = (uint) buffer2.UnPackInt();
            this.m_dwItemId = (uint) buffer2.UnPackInt();
            this.m_dwIsRare = (uint) buffer2.UnPackInt();
            this.m_dwPresent = (uint) buffer2.UnPackInt();
            this.m_dwShow = (uint) buffer2.UnPackInt();
            return buffer2.GetSize();
        }
    }

    /// <summary>
    /// Four uints in the order ID, available, completion count and completed count.
    /// </summary>
    public class SDailyQuest
    {
        public uint m_uiAvailable;
        public uint m_uiCompNums;
        public uint m_uiHasCompNums;
        public uint m_uiID;
        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer buffer2 = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
            buffer2.PackInt((int) this.m_uiID);
            buffer2.PackInt((int) this.m_uiAvailable);
            buffer2.PackInt((int) this.m_uiCompNums);
            buffer2.PackInt((int) this.m_uiHasCompNums);
            buffersize = buffer2.GetSize();
        }

        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer buffer2 = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
            this.m_uiID = (uint) buffer2.UnPackInt();
            this.m_uiAvailable = (uint) buffer2.UnPackInt();
            this.m_uiCompNums = (uint) buffer2.UnPackInt();
            this.m_uiHasCompNums = (uint) buffer2.UnPackInt();
            return buffer2.GetSize();
        }
    }
    /// <summary>
    /// Three uints in the order ID, award value and accept flag.
    /// </summary>
    public class SDailyAward
    {
        public uint m_uiAcceptFlag;
        public uint m_uiAwardValue;
        public uint m_uiID;
        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer buffer2 = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
            buffer2.PackInt((int) this.m_uiID);
            buffer2.PackInt((int) this.m_uiAwardValue);
            buffer2.PackInt((int) this.m_uiAcceptFlag);
            buffersize = buffer2.GetSize();
        }

        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer buffer2 = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
            this.m_uiID = (uint) buffer2.UnPackInt();
            this.m_uiAwardValue = (uint) buffer2.UnPackInt();
            this.m_uiAcceptFlag = (uint) buffer2.UnPackInt();
            return buffer2.GetSize();
        }
    }

    /// <summary>
    /// Two length-prefixed byte strings and two counted uint lists sit between a leading type int
    /// and two trailing ints. Every variable part must be decoded in sequence before the trailing
    /// ints can be located.
    /// </summary>
    public class ActivityBoardBlock
    {
        public int m_dwBtnState;
        public int m_dwRewardType;
        public int m_dwType;
        public byte[] m_szDesc;
        public short m_szDesc_arraylen;
        public byte[] m_szGoal;
        public short m_szGoal_arraylen;
        public uint[] m_rewards;
        public short m_rewards_arraylen;
        public uint[] m_rewardsCount;
        public short m_rewardsCount_arraylen;
        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer buffer2 = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
            buffer2.PackInt(this.m_dwType);
            buffer2.PackShort(this.m_szDesc_arraylen);
            buffer2.PackByteArray(ref this.m_szDesc);
            buffer2.PackShort(this.m_szGoal_arraylen);
            buffer2.PackByteArray(ref this.m_szGoal);
            // Each uint list has its own count on the wire. Decode sizes each list from its own
            // count, and nothing in this class ties the two lengths together.
            buffer2.PackShort(this.m_rewards_arraylen);
            for (int index = 0; index < this.m_rewards_arraylen; index++)
            {
                // The loop reads m_rewards up to its count, so the array must hold at least that
                // many entries. The same holds for m_rewardsCount in the second loop.
                buffer2.PackInt((int) this.m_rewards[index]);
            }
            buffer2.PackShort(this.m_rewardsCount_arraylen);
            for (int index = 0; index < this.m_rewardsCount_arraylen; index++)
            {
                buffer2.PackInt((int) this.m_rewardsCount[index]);
            }
            buffer2.PackInt(this.m_dwBtnState);
            buffer2.PackInt(this.m_dwRewardType);
            buffersize = buffer2.GetSize();
        }

        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer buffer2 = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
            this.m_dwType = buffer2.UnPackInt();
            this.m_szDesc_arraylen = buffer2.UnPackShort();
            this.m_szDesc = buffer2.UnPackByteArray(this.m_szDesc_arraylen);
            this.m_szGoal_arraylen = buffer2.UnPackShort();
            this.m_szGoal = buffer2.UnPackByteArray(this.m_szGoal_arraylen);
            this.m_rewards_arraylen = buffer2.UnPackShort();
            this.m_rewards = new uint[this.m_rewards_arraylen];
            for (int index = 0; index < this.m_rewards_arraylen; index++)
            {
                this.m_rewards[index] = (uint) buffer2.UnPackInt();
            }
            this.m_rewardsCount_arraylen = buffer2.UnPackShort();
            this.m_rewardsCount = new uint[this.m_rewardsCount_arraylen];
            for (int index = 0; index < this.m_rewardsCount_arraylen; index++)
            {
                this.m_rewardsCount[index] = (uint) buffer2.UnPackInt();
            }
            // These two ints are read only after both lists. A count that does not match the bytes
            // written for either list shifts them to the wrong offset.
            this.m_dwBtnState = buffer2.UnPackInt();
            this.m_dwRewardType = buffer2.UnPackInt();
            return buffer2.GetSize();
        }
    }
    /// <summary>
    /// The activity ID int is followed by a length-prefixed name.
    /// </summary>
    public class ActivityBoardInfo
    {
        public uint m_dwActivityID;
        public byte[] m_szName;
        public short m_szName_arraylen;
        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer buffer2 = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
            buffer2.PackInt((int) this.m_dwActivityID);
            buffer2.PackShort(this.m_szName_arraylen);
            buffer2.PackByteArray(ref this.m_szName);
            buffersize = buffer2.GetSize();
        }

        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer buffer2 = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
            this.m_dwActivityID = (uint) buffer2.UnPackInt();
            this.m_szName_arraylen = buffer2.UnPackShort();
            this.m_szName = buffer2.UnPackByteArray(this.m_szName_arraylen);
            return buffer2.GetSize();
        }
    }

    /// <summary>
    /// Three length-prefixed byte strings, in the order description, icon name and tips. A quality
    /// int comes last.
    /// </summary>
    public class ChargeGiftItem
    {
        public byte[] m_szDec;
        public short m_szDec_arraylen;
        public byte[] m_szIconName;
        public short m_szIconName_arraylen;
        public byte[] m_szTips;
        public short m_szTips_arraylen;
        public int m_dwQuality;
        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer buffer2 = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
            buffer2.PackShort(this.m_szDec_arraylen);
            buffer2.PackByteArray(ref this.m_szDec);
            buffer2.PackShort(this.m_szIconName_arraylen);
            buffer2.PackByteArray(ref this.m_szIconName);
            buffer2.PackShort(this.m_szTips_arraylen);
            buffer2.PackByteArray(ref this.m_szTips);
            buffer2.PackInt(this.m_dwQuality);
            buffersize = buffer2.GetSize();
        }

        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer buffer2 = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
            this.m_szDec_arraylen = buffer2.UnPackShort();
            this.m_szDec = buffer2.UnPackByteArray(this.m_szDec_arraylen);
            this.m_szIconName_arraylen = buffer2.UnPackShort();
            this.m_szIconName = buffer2.UnPackByteArray(this.m_szIconName_arraylen);
            this.m_szTips_arraylen = buffer2.UnPackShort();
            this.m_szTips = buffer2.UnPackByteArray(this.m_szTips_arraylen);
            this.m_dwQuality = buffer2.UnPackInt();
            return buffer2.GetSize();
        }
    }

    /// <summary>
    /// A type int comes before a nested SimpleRoleBase record, which encodes and decodes itself at
    /// the outer buffer's current position.
    /// </summary>
    public class StatueInfo
    {
        public int m_dwType;
        public SimpleRoleBase m_info;
        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer buffer2 = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
            buffer2.PackInt(this.m_dwType);
            int currentPosition = buffer2.GetCurrentPosition();
            int num2 = buffersize - currentPosition;
            // m_info must be assigned before Encode is called, because it is dereferenced here.
            // Its reported size goes to SetPointOffset before the final GetSize is taken.
            this.m_info.Encode(ref buffer, ref num2, currentPosition);
            buffer2.SetPointOffset(num2);
            buffersize = buffer2.GetSize();
        }

        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer buffer2 = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
            this.m_dwType = buffer2.UnPackInt();
            // Decode always replaces m_info with a new SimpleRoleBase. It decodes from the
            // position after the type int, using the parent's tailIndex as its limit.
            this.m_info = new SimpleRoleBase();
            int currentPosition = buffer2.GetCurrentPosition();
            int num2 = this.m_info.Decode(ref buffer, currentPosition, tailIndex);
            buffer2.SetPointOffset(num2);
            return buffer2.GetSize();
        }
    }
}
