/*
 * Messages for the bag, worn equipment, forging, assembly, the master role, the team and the shop.
 * Every class derived from ProtocolHead works the same way: Encode packs the body at startIndex
 * plus ProtocolHead.Size, sets Len to body plus header and writes the header at index 0, and
 * Decode reads the fields back in the same order and returns the body size. RoleDynamicInfo has no
 * header. It packs straight at startIndex and is placed inside CMD_MASTER_INFOSC, which encodes it
 * at its own current position and advances past the bytes it reports. CMD_PACKOBJ_INFOSC does the
 * same for each PackObj, after a short count. The wire order is set by Encode, not by the order of
 * declarations.
 */
using System;

namespace CProto
{
    /// <summary>
    /// The whole content of one container: m_bConType 1 is the bag, 2 the worn equipment of the
    /// role m_dwObjectID; m_bCapacity is the number of slots.
    /// </summary>
    public class CMD_PACKOBJ_INFOSC : ProtocolHead
    {
        /// <summary>
        /// On the wire this byte comes first, then m_dwObjectID as an int and m_bCapacity as a
        /// byte, all before the element count.
        /// </summary>
        public byte m_bConType;
        public uint m_dwObjectID;
        public byte m_bCapacity;
        /// <summary>
        /// This is declared before its count, but the short count is packed first and the elements
        /// follow. Encode loops over m_astPackObj_arraylen, so that count must not exceed this
        /// array's length.
        /// </summary>
        public PackObj[] m_astPackObj = new PackObj[0];
        public short m_astPackObj_arraylen;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackByte(m_bConType);
            tpack.PackInt((int)m_dwObjectID);
            tpack.PackByte(m_bCapacity);
            tpack.PackShort(m_astPackObj_arraylen);
            for (int i = 0; i < m_astPackObj_arraylen; i++)
            {
                // objSize starts as the bytes left from the current position. For example, a
                // 512-byte buffer with the packer at 20 leaves 492. The element's Encode reports
                // through objSize the bytes it wrote, as RoleDynamicInfo.Encode does, and
                // SetPointOffset moves the packer that far so the next element starts right after.
                int pointSave = tpack.GetCurrentPosition();
                int objSize = buffersize - pointSave;
                m_astPackObj[i].Encode(ref buffer, ref objSize, pointSave);
                tpack.SetPointOffset(objSize);
            }
            // The packer was advanced past every element, so this body size includes them. Len
            // adds the header, and because Len is 16 bits a full bag must keep the total under
            // 65536 bytes.
            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            // The header is written at index 0 only after the body and Len are complete.
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_bConType = tpack.UnPackByte();
            m_dwObjectID = (uint)tpack.UnPackInt();
            m_bCapacity = tpack.UnPackByte();
            m_astPackObj_arraylen = tpack.UnPackShort();
            // The array is rebuilt at the received size, replacing any earlier contents. A zero
            // count leaves it empty, and a negative count makes the allocation throw.
            m_astPackObj = new PackObj[m_astPackObj_arraylen];
            for (int i = 0; i < m_astPackObj_arraylen; i++)
            {
                m_astPackObj[i] = new PackObj();
                // Each PackObj returns the bytes it consumed, which moves the packer to the next
                // element. One element that misreports its size shifts every later one.
                tpack.SetPointOffset(m_astPackObj[i].Decode(ref buffer, tpack.GetCurrentPosition(), tailIndex));
            }
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            // The header is read from index 0 after the body. The returned size does not include
            // it.
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// Uses m_bNum items of the bag slot m_bPos, on the role m_dwObjectID for targeted items.
    /// </summary>
    public class CMD_PACKOBJ_USECS : ProtocolHead
    {
        /// <summary>
        /// Slot and count are single bytes, so neither can go above 255. The int target id follows
        /// them.
        /// </summary>
        public byte m_bPos;
        public byte m_bNum;
        public uint m_dwObjectID;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackByte(m_bPos);
            tpack.PackByte(m_bNum);
            // For items with no target this id is still packed, because the layout is fixed at
            // byte, byte, int.
            tpack.PackInt((int)m_dwObjectID);
            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_bPos = tpack.UnPackByte();
            m_bNum = tpack.UnPackByte();
            m_dwObjectID = (uint)tpack.UnPackInt();
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// Uses ten items of the bag slot m_bPos at once.
    /// </summary>
    public class CMD_PACKOBJ_USE_TENCS : ProtocolHead
    {
        /// <summary>
        /// The layout matches CMD_PACKOBJ_USECS exactly, byte, byte, int. Only the message class
        /// tells the two apart, and m_bNum is packed as given.
        /// </summary>
        public byte m_bPos;
        public byte m_bNum;
        public uint m_dwObjectID;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackByte(m_bPos);
            tpack.PackByte(m_bNum);
            tpack.PackInt((int)m_dwObjectID);
            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_bPos = tpack.UnPackByte();
            m_bNum = tpack.UnPackByte();
            m_dwObjectID = (uint)tpack.UnPackInt();
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// Moves the bag object at m_bSrcPos to m_bDstPos, swapping with what is there.
    /// </summary>
    public class CMD_PACKOBJ_MOVECS : ProtocolHead
    {
        /// <summary>
        /// These two bytes are the whole body, source first. Swapping their order in Encode without
        /// doing the same in Decode would reverse every move.
        /// </summary>
        public byte m_bSrcPos;
        public byte m_bDstPos;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackByte(m_bSrcPos);
            tpack.PackByte(m_bDstPos);
            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_bSrcPos = tpack.UnPackByte();
            m_bDstPos = tpack.UnPackByte();
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// Destroys the bag object m_dwBaseID at m_bPos.
    /// </summary>
    public class CMD_PACKOBJ_DESTROYCS : ProtocolHead
    {
        /// <summary>
        /// Here the int id goes before the byte slot, the reverse of the slot-first layout of the
        /// use requests. Each Decode must follow its own class's order.
        /// </summary>
        public uint m_dwBaseID;
        public byte m_bPos;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackInt((int)m_dwBaseID);
            tpack.PackByte(m_bPos);
            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_dwBaseID = (uint)tpack.UnPackInt();
            m_bPos = tpack.UnPackByte();
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// Puts the equipment at bag slot m_bBagPos on the worn slot m_bEquipPos of role m_dwRoleID.
    /// </summary>
    public class CMD_EQUIP_ONCS : ProtocolHead
    {
        /// <summary>
        /// Bag slot and worn slot are one byte each and go before the int role id.
        /// </summary>
        public byte m_bBagPos;
        public byte m_bEquipPos;
        public uint m_dwRoleID;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackByte(m_bBagPos);
            tpack.PackByte(m_bEquipPos);
            tpack.PackInt((int)m_dwRoleID);
            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_bBagPos = tpack.UnPackByte();
            m_bEquipPos = tpack.UnPackByte();
            m_dwRoleID = (uint)tpack.UnPackInt();
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// Takes the worn slot m_bEquipPos of role m_dwRoleID off into bag slot m_nBagPos, -1 for any
    /// empty slot.
    /// </summary>
    public class CMD_EQUIP_OFFCS : ProtocolHead
    {
        /// <summary>
        /// This field is signed and packed without a cast, so -1 is sent and read back as -1. The
        /// other requests carry their slots as bytes, which could not hold it.
        /// </summary>
        public int m_nBagPos;
        public byte m_bEquipPos;
        public uint m_dwRoleID;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackInt(m_nBagPos);
            tpack.PackByte(m_bEquipPos);
            tpack.PackInt((int)m_dwRoleID);
            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_nBagPos = tpack.UnPackInt();
            m_bEquipPos = tpack.UnPackByte();
            m_dwRoleID = (uint)tpack.UnPackInt();
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// Forges one level onto the equipment at m_bConPos of container m_bConType (1 bag, 2 worn by
    /// role m_dwObjectID); m_bMakeSucc 1 pays crystal instead of copper.
    /// </summary>
    public class CMD_EQUIP_FORGECS : ProtocolHead
    {
        /// <summary>
        /// The int id is packed first, then three bytes: container type, slot and m_bMakeSucc.
        /// Decode reads the same four in that order.
        /// </summary>
        public uint m_dwObjectID;
        public byte m_bConType;
        public byte m_bConPos;
        public byte m_bMakeSucc;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackInt((int)m_dwObjectID);
            tpack.PackByte(m_bConType);
            tpack.PackByte(m_bConPos);
            tpack.PackByte(m_bMakeSucc);
            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_dwObjectID = (uint)tpack.UnPackInt();
            m_bConType = tpack.UnPackByte();
            m_bConPos = tpack.UnPackByte();
            m_bMakeSucc = tpack.UnPackByte();
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// The forge result, 0 for success, for the equipment the request named.
    /// </summary>
    public class CMD_EQUIP_FORGESC : ProtocolHead
    {
        /// <summary>
        /// The result byte leads, and the item's id, container and slot follow, so the reply can be
        /// matched to the request it answers.
        /// </summary>
        public byte m_bResult;
        public uint m_dwObjectID;
        public byte m_bConType;
        public byte m_bConPos;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackByte(m_bResult);
            tpack.PackInt((int)m_dwObjectID);
            tpack.PackByte(m_bConType);
            tpack.PackByte(m_bConPos);
            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_bResult = tpack.UnPackByte();
            m_dwObjectID = (uint)tpack.UnPackInt();
            m_bConType = tpack.UnPackByte();
            m_bConPos = tpack.UnPackByte();
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// Assembles the equipment m_dwBaseEquipID with the drawing m_dwAssembleID at m_dwAssemblePos.
    /// </summary>
    public class CMD_EQUIP_ASSEMBLECS : ProtocolHead
    {
        /// <summary>
        /// The wire order is int, int, byte, byte, byte, int, int, which is this declaration order.
        /// Adding a field anywhere but the end shifts everything after it on both sides.
        /// </summary>
        public uint m_dwBaseEquipID;
        public uint m_dwRoleID;
        public byte m_bConType;
        public byte m_bConPos;
        public byte m_bIsConsumeGold;
        public uint m_dwAssembleID;
        public uint m_dwAssemblePos;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackInt((int)m_dwBaseEquipID);
            tpack.PackInt((int)m_dwRoleID);
            tpack.PackByte(m_bConType);
            tpack.PackByte(m_bConPos);
            tpack.PackByte(m_bIsConsumeGold);
            tpack.PackInt((int)m_dwAssembleID);
            tpack.PackInt((int)m_dwAssemblePos);
            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_dwBaseEquipID = (uint)tpack.UnPackInt();
            m_dwRoleID = (uint)tpack.UnPackInt();
            m_bConType = tpack.UnPackByte();
            m_bConPos = tpack.UnPackByte();
            m_bIsConsumeGold = tpack.UnPackByte();
            m_dwAssembleID = (uint)tpack.UnPackInt();
            m_dwAssemblePos = (uint)tpack.UnPackInt();
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// The assembly result: 0 success, 2 gold, 3 material, 4 time limit.
    /// </summary>
    public class CMD_EQUIP_ASSEMBLESC : ProtocolHead
    {
        /// <summary>
        /// The result byte comes first, then the drawing id and its position as ints.
        /// </summary>
        public byte m_bResult;
        public uint m_dwAssembleID;
        public uint m_dwAssemblePos;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackByte(m_bResult);
            tpack.PackInt((int)m_dwAssembleID);
            tpack.PackInt((int)m_dwAssemblePos);
            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_bResult = tpack.UnPackByte();
            m_dwAssembleID = (uint)tpack.UnPackInt();
            m_dwAssemblePos = (uint)tpack.UnPackInt();
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// A role as the server holds it: role ID, role table ID, name and the LIFEATT_ attribute values,
    /// indexed by attribute.
    /// </summary>
    public class RoleDynamicInfo
    {
        /// <summary>
        /// The role id and the role table id are the two leading ints, packed before the name.
        /// </summary>
        public uint m_dwRoleID;
        public uint m_dwBaseID;
        /// <summary>
        /// m_szName_arraylen is packed ahead of the name, and Decode reads exactly that many bytes
        /// back. It must match the number of bytes PackByteArray writes for m_szName, or every
        /// later field is read from the wrong offset.
        /// </summary>
        public byte[] m_szName = new byte[0];
        public short m_szName_arraylen;
        /// <summary>
        /// This is indexed by attribute. Encode writes m_adwAttr_arraylen entries, so the count
        /// must not exceed the array, and positions past the count are not sent.
        /// </summary>
        public uint[] m_adwAttr = new uint[0];
        public short m_adwAttr_arraylen;

        /// <summary>
        /// Unlike the message classes, this packs from startIndex with no header. It leaves
        /// buffersize holding only the bytes it wrote, which the enclosing message uses to advance
        /// its own packer.
        /// </summary>
        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
            tpack.PackInt((int)m_dwRoleID);
            tpack.PackInt((int)m_dwBaseID);
            tpack.PackShort(m_szName_arraylen);
            tpack.PackByteArray(ref m_szName);
            tpack.PackShort(m_adwAttr_arraylen);
            for (int i = 0; i < m_adwAttr_arraylen; i++)
            {
                tpack.PackInt((int)m_adwAttr[i]);
            }
            buffersize = tpack.GetSize();
        }

        /// <summary>
        /// This reads from startIndex with no header and returns the bytes consumed, so the caller
        /// can step past the role to whatever follows.
        /// </summary>
        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
            m_dwRoleID = (uint)tpack.UnPackInt();
            m_dwBaseID = (uint)tpack.UnPackInt();
            m_szName_arraylen = tpack.UnPackShort();
            // The name stays as raw bytes here, and no text decoding is done.
            m_szName = tpack.UnPackByteArray(m_szName_arraylen);
            m_adwAttr_arraylen = tpack.UnPackShort();
            m_adwAttr = new uint[m_adwAttr_arraylen];
            for (int i = 0; i < m_adwAttr_arraylen; i++)
            {
                m_adwAttr[i] = (uint)tpack.UnPackInt();
            }
            // The value returned covers the two ids, both counts, the name bytes and all
            // attributes.
            return tpack.GetSize();
        }
    }

    /// <summary>
    /// The master player.
    /// </summary>
    public class CMD_MASTER_INFOSC : ProtocolHead
    {
        /// <summary>
        /// The field starts as an empty role so that Encode on a new message does not meet a null
        /// reference.
        /// </summary>
        public RoleDynamicInfo m_stRole = new RoleDynamicInfo();

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            {
                // The role is encoded at the packer's position with the rest of the buffer as
                // room. With startIndex 0 it starts at ProtocolHead.Size and gets buffersize minus
                // that, and the packer then moves past the bytes it reports.
                int pointSave = tpack.GetCurrentPosition();
                int objSize = buffersize - pointSave;
                m_stRole.Encode(ref buffer, ref objSize, pointSave);
                tpack.SetPointOffset(objSize);
            }
            // The body is just the role, so Len is the role's size plus the header.
            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            // A new role object is created on every decode, so a reference kept from an earlier
            // decode still holds the old values.
            m_stRole = new RoleDynamicInfo();
            // The role's returned size advances the packer, so GetSize below counts the whole
            // role.
            tpack.SetPointOffset(m_stRole.Decode(ref buffer, tpack.GetCurrentPosition(), tailIndex));
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// Takes the buddy m_dwRoleID out of the team.
    /// </summary>
    public class CMD_BARRACK_LEAVE_TEAMCS : ProtocolHead
    {
        public uint m_dwRoleID;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            // The body is this single int, the role id of the buddy to remove.
            tpack.PackInt((int)m_dwRoleID);
            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_dwRoleID = (uint)tpack.UnPackInt();
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// Opens the bag up to m_bCapacity slots.
    /// </summary>
    public class CMD_PACKOBJ_ENLARGECS : ProtocolHead
    {
        public byte m_bCapacity;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            // The target capacity is one byte, so the largest size that can be requested is 255.
            tpack.PackByte(m_bCapacity);
            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_bCapacity = tpack.UnPackByte();
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// Sells the bag object m_dwBaseID at m_bPos to the open shop.
    /// </summary>
    public class CMD_SHOP_SELLCS : ProtocolHead
    {
        public uint m_dwBaseID;
        public byte m_bPos;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            // The layout, int id then byte slot, is the same as CMD_PACKOBJ_DESTROYCS. Only the
            // message class decides whether the object is sold or destroyed.
            tpack.PackInt((int)m_dwBaseID);
            tpack.PackByte(m_bPos);
            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_dwBaseID = (uint)tpack.UnPackInt();
            m_bPos = tpack.UnPackByte();
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }

    /// <summary>
    /// Buys one m_dwBaseID from the open shop.
    /// </summary>
    public class CMD_SHOP_BUYCS : ProtocolHead
    {
        public uint m_dwBaseID;

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            // The body is this one int. No quantity is sent, so each message buys exactly one.
            tpack.PackInt((int)m_dwBaseID);
            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            buffersize = buffersize + (int)ProtocolHead.Size;
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);
            m_dwBaseID = (uint)tpack.UnPackInt();
            var objsize = tpack.GetSize();
            Len = (UInt16)(objsize + ProtocolHead.Size);
            int headOffsetIndex = (int)ProtocolHead.Size;
            base.Decode(ref buffer, 0, headOffsetIndex);
            return objsize;
        }
    }
}
