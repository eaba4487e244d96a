/*
 * Message classes for wing, mount and pet upgrades. Each one derives from ProtocolHead and
 * converts its public fields to and from a shared byte buffer. Encode packs the fields in
 * declaration order through a TPackBuffer placed just past the header space. It then sets Len to
 * body plus header size, grows buffersize to that total, and finally calls the base Encode at
 * offset 0. Decode reads the same fields in the same order with a TUnpackBuffer, so the two
 * methods of a class must always be changed together. Classes share no state; each instance holds
 * only its own fields.
 */
using System;
using UnityEngine;
using CProto;
using Protocol;

namespace CProto
{
    /// <summary>
    /// The body is five scalar fields followed by a nested PetRoleBase written inline. The nested
    /// object is last on the wire in both methods, so any new field must be placed the same way in
    /// Encode and Decode.
    /// </summary>
    public class CMD_MIRACLE_INFOSC : ProtocolHead
    {
        //类型。1:翅膀信息；2: 坐骑信息；3:宠物信息
        public byte m_bType;
        //翅膀ID
        public byte m_bWingID;
        //翅膀阶位
        public byte m_bWingStar;
        //翅膀功勋
        public UInt16 m_wWingMerit;
        //翅膀幸运石重置次数
        public UInt32 m_dwLuckyReset;
        //宠物角色信息
        public CProto.PetRoleBase m_petRoleBase;

        /// <summary>
        /// Leaves m_petRoleBase at its default value. Encode calls into that field, so callers
        /// assign it before encoding, while Decode creates a new one itself.
        /// </summary>
        public CMD_MIRACLE_INFOSC()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            // The packer starts ProtocolHead.Size bytes after startIndex to leave room for the
            // header. The incoming buffersize is passed in as the buffer limit and is overwritten
            // further down with the packed size.
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackByte(m_bType);
            tpack.PackByte(m_bWingID);
            tpack.PackByte(m_bWingStar);
            // In C#'s default unchecked context the cast keeps the bit pattern. A merit of 40000
            // goes out as -25536, and the UInt16 cast in Decode turns it back into 40000.
            tpack.PackShort((short)m_wWingMerit);
            // The 32-bit counter is reinterpreted the same way: 3000000000 is sent as -1294967296
            // and read back as 3000000000.
            tpack.PackInt((int)m_dwLuckyReset);

            {
                // The nested object writes straight into buffer rather than through tpack. Its
                // start index is therefore the packer's current position, and its limit is
                // buffersize minus that position.
                var pointSave = tpack.GetCurrentPosition();
                var restSize = buffersize - pointSave;
                // restSize is passed by ref, and the value the nested Encode leaves in it is what
                // SetPointOffset receives next.
                m_petRoleBase.Encode(ref buffer, ref restSize, pointSave);
                // Keeps tpack's position in step with the bytes the nested Encode wrote directly,
                // so the following GetSize call counts them.
                tpack.SetPointOffset(restSize);
            }

            // From here buffersize holds the body size only. Len adds the header size, and the
            // UInt16 cast wraps any total above 65535.
            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);

            int headOffsetIndex = (int)ProtocolHead.Size;

            // The caller gets back the header-inclusive size, so the out value and Len agree
            // whenever the total fits in 16 bits.
            buffersize = buffersize + (int)ProtocolHead.Size;

            // The base call comes after Len is final. It is given offset 0 and headOffsetIndex as
            // its size argument.
            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            // Reading starts past the header at startIndex, and tailIndex bounds every read,
            // including the nested one.
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);

            m_bType = tpack.UnPackByte();
            m_bWingID = tpack.UnPackByte();
            m_bWingStar = tpack.UnPackByte();
            // The unsigned casts undo the sign reinterpretation that Encode applied to merit and
            // the reset count.
            m_wWingMerit = (UInt16)tpack.UnPackShort();
            m_dwLuckyReset = (UInt32)tpack.UnPackInt();

            // Each Decode creates a fresh PetRoleBase and replaces any earlier instance instead of
            // filling it.
            m_petRoleBase = new CProto.PetRoleBase();

            {
                var pointSave = tpack.GetCurrentPosition();
                // The nested Decode's return value is what moves tpack on. For the
                // ProtocolHead-based classes in this file, that return value is the body size
                // without the header.
                var parseposition = m_petRoleBase.Decode(ref buffer, pointSave, tailIndex);
                tpack.SetPointOffset(parseposition);
            }

            // objsize counts only the body. Len adds the header back, while the return value
            // leaves it out, unlike the size Encode reports through buffersize.
            var objsize = tpack.GetSize();

            Len = (UInt16)(objsize + ProtocolHead.Size);

            int headOffsetIndex = (int)ProtocolHead.Size;

            base.Decode(ref buffer, 0, headOffsetIndex);

            return objsize;
        }
    }

    /// <summary>
    /// The body is four single-byte fields: type, ID, star and currency. Nothing on the wire labels
    /// them, so Decode depends entirely on reading them in this exact order.
    /// </summary>
    public class CMD_MIRACLE_WING_STRENGTHENCS : ProtocolHead
    {
        //类型。1:翅膀；2:坐骑;3:宠物强化
        public byte m_bType;
        //ID
        public byte m_bWingID;
        //翅膀阶位
        public byte m_bWingStar;
        //货币类型。2代表绑定人民币，1代表游戏币，0代表人民币
        public byte m_bCurrency;

        public CMD_MIRACLE_WING_STRENGTHENCS()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            // Same pack sequence as the message above, with no nested object, so the body size
            // comes from the four PackByte calls alone.
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackByte(m_bType);
            tpack.PackByte(m_bWingID);
            tpack.PackByte(m_bWingStar);
            tpack.PackByte(m_bCurrency);

            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);

            int headOffsetIndex = (int)ProtocolHead.Size;

            buffersize = buffersize + (int)ProtocolHead.Size;

            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);

            m_bType = tpack.UnPackByte();
            m_bWingID = tpack.UnPackByte();
            m_bWingStar = tpack.UnPackByte();
            m_bCurrency = tpack.UnPackByte();

            var objsize = tpack.GetSize();

            Len = (UInt16)(objsize + ProtocolHead.Size);

            int headOffsetIndex = (int)ProtocolHead.Size;

            base.Decode(ref buffer, 0, headOffsetIndex);

            return objsize;
        }
    }

    /// <summary>
    /// The star here is a UInt16 packed as a short, unlike the byte-sized star in the other two
    /// wing messages. This layout cannot be decoded with their code, or the other way round.
    /// </summary>
    public class CMD_MIRACLE_WING_STRENGTHENSC : ProtocolHead
    {
        //类型。1:翅膀；2:坐骑;3:宠物强化
        public byte m_bType;
        //ID
        public byte m_bWingID;
        //翅膀阶位
        public UInt16 m_bWingStar;
        //强化结果：0：成功；1：消耗道具不足；2：消耗货币不足
        public byte m_bResult;

        public CMD_MIRACLE_WING_STRENGTHENSC()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackByte(m_bType);
            tpack.PackByte(m_bWingID);
            // A star above 32767 is sent as a negative short and restored by the UInt16 cast in
            // Decode.
            tpack.PackShort((short)m_bWingStar);
            tpack.PackByte(m_bResult);

            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);

            int headOffsetIndex = (int)ProtocolHead.Size;

            buffersize = buffersize + (int)ProtocolHead.Size;

            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);

            m_bType = tpack.UnPackByte();
            m_bWingID = tpack.UnPackByte();
            m_bWingStar = (UInt16)tpack.UnPackShort();
            // The result byte follows a two-byte-wide star field, so changing the star's type
            // would move where this byte is read from.
            m_bResult = tpack.UnPackByte();

            var objsize = tpack.GetSize();

            Len = (UInt16)(objsize + ProtocolHead.Size);

            int headOffsetIndex = (int)ProtocolHead.Size;

            base.Decode(ref buffer, 0, headOffsetIndex);

            return objsize;
        }
    }

    /// <summary>
    /// Same shape as the strengthen message, but the merit is packed as a short in the place where
    /// that message has the star byte.
    /// </summary>
    public class CMD_MIRACLE_WING_UPGRADECS : ProtocolHead
    {
        //类型。1:翅膀；2:坐骑;3:宠物强化
        public byte m_bType;
        //ID
        public byte m_bWingID;
        //翅膀功勋
        public UInt16 m_wWingMerit;
        //货币类型。2代表绑定人民币，1代表游戏币，0代表人民币
        public byte m_bCurrency;

        public CMD_MIRACLE_WING_UPGRADECS()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackByte(m_bType);
            tpack.PackByte(m_bWingID);
            // Merit values above 32767 travel as negative shorts and come back intact through the
            // UInt16 cast in Decode.
            tpack.PackShort((short)m_wWingMerit);
            tpack.PackByte(m_bCurrency);

            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);

            int headOffsetIndex = (int)ProtocolHead.Size;

            buffersize = buffersize + (int)ProtocolHead.Size;

            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);

            m_bType = tpack.UnPackByte();
            m_bWingID = tpack.UnPackByte();
            m_wWingMerit = (UInt16)tpack.UnPackShort();
            m_bCurrency = tpack.UnPackByte();

            var objsize = tpack.GetSize();

            Len = (UInt16)(objsize + ProtocolHead.Size);

            int headOffsetIndex = (int)ProtocolHead.Size;

            base.Decode(ref buffer, 0, headOffsetIndex);

            return objsize;
        }
    }

    /// <summary>
    /// Mirrors the upgrade message above, with a result byte in the last position instead of the
    /// currency byte.
    /// </summary>
    public class CMD_MIRACLE_WING_UPGRADESC : ProtocolHead
    {
        //类型。1:翅膀；2:坐骑;3:宠物强化
        public byte m_bType;
        //ID
        public byte m_bWingID;
        //翅膀功勋
        public UInt16 m_wWingMerit;
        //强化结果：0：成功；1：消耗道具不足；2：消耗货币不足
        public byte m_bResult;

        public CMD_MIRACLE_WING_UPGRADESC()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackByte(m_bType);
            tpack.PackByte(m_bWingID);
            tpack.PackShort((short)m_wWingMerit);
            tpack.PackByte(m_bResult);

            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);

            int headOffsetIndex = (int)ProtocolHead.Size;

            buffersize = buffersize + (int)ProtocolHead.Size;

            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);

            m_bType = tpack.UnPackByte();
            m_bWingID = tpack.UnPackByte();
            m_wWingMerit = (UInt16)tpack.UnPackShort();
            m_bResult = tpack.UnPackByte();

            var objsize = tpack.GetSize();

            Len = (UInt16)(objsize + ProtocolHead.Size);

            int headOffsetIndex = (int)ProtocolHead.Size;

            base.Decode(ref buffer, 0, headOffsetIndex);

            return objsize;
        }
    }

    //请求神机宠物重命名
    public class CMD_MIRACLE_PET_RENAMECS : ProtocolHead
    {
        //类型。1:翅膀；2:坐骑;3:宠物强化
        public byte m_bType;
        //ID
        public byte m_bPetID;
        /// <summary>
        /// Written on the wire before the name bytes. Decode reads exactly this many bytes for the
        /// name, so when encoding it must match the length of m_dwPetName.
        /// </summary>
        public short m_dwPetName_arraylen;
        public byte[] m_dwPetName;
        //货币类型。2代表绑定人民币，1代表游戏币，0代表人民币
        public byte m_bCurrency;

        public CMD_MIRACLE_PET_RENAMECS()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackByte(m_bType);
            tpack.PackByte(m_bPetID);
            tpack.PackShort(m_dwPetName_arraylen);
            // PackByteArray receives only the array, not the count. The count packed just before
            // it must agree with the bytes it writes, or Decode will take m_bCurrency from the
            // wrong offset.
            tpack.PackByteArray(ref m_dwPetName);
            tpack.PackByte(m_bCurrency);

            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);

            int headOffsetIndex = (int)ProtocolHead.Size;

            buffersize = buffersize + (int)ProtocolHead.Size;

            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);

            m_bType = tpack.UnPackByte();
            m_bPetID = tpack.UnPackByte();
            m_dwPetName_arraylen = tpack.UnPackShort();
            this.m_dwPetName = new byte[m_dwPetName_arraylen];

            // The name is kept as raw bytes; no text decoding happens in this class.
            this.m_dwPetName = tpack.UnPackByteArray(m_dwPetName_arraylen);
            m_bCurrency = tpack.UnPackByte();

            var objsize = tpack.GetSize();

            Len = (UInt16)(objsize + ProtocolHead.Size);

            int headOffsetIndex = (int)ProtocolHead.Size;

            base.Decode(ref buffer, 0, headOffsetIndex);

            return objsize;
        }
    }

    //返回神机宠物重命名
    public class CMD_MIRACLE_PET_RENAMESC : ProtocolHead
    {
        //类型。1:翅膀；2:坐骑;3:宠物强化
        public byte m_bType;
        //ID
        public byte m_bPetID;
        /// <summary>
        /// Uses the same count-then-bytes pairing as the rename message above. The result byte
        /// comes after the name, so its offset depends on the name length.
        /// </summary>
        public short m_dwPetName_arraylen;
        public byte[] m_dwPetName;
        //重命名结果：0：成功；1：消耗道具不足；2：消耗货币不足
        public byte m_bResult;

        public CMD_MIRACLE_PET_RENAMESC()
        {
        }

        public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            var tpack = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + (int)ProtocolHead.Size);
            tpack.PackByte(m_bType);
            tpack.PackByte(m_bPetID);
            tpack.PackShort(m_dwPetName_arraylen);
            // The count packed on the line before must match this array's length, or the result
            // byte will be misread by Decode.
            tpack.PackByteArray(ref m_dwPetName);
            tpack.PackByte(m_bResult);

            buffersize = tpack.GetSize();
            Len = (UInt16)(buffersize + ProtocolHead.Size);

            int headOffsetIndex = (int)ProtocolHead.Size;

            buffersize = buffersize + (int)ProtocolHead.Size;

            base.Encode(ref buffer, ref headOffsetIndex, 0);
        }

        public override int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            var tpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + (int)ProtocolHead.Size, tailIndex);

            m_bType = tpack.UnPackByte();
            m_bPetID = tpack.UnPackByte();
            m_dwPetName_arraylen = tpack.UnPackShort();
            this.m_dwPetName = new byte[m_dwPetName_arraylen];

            // Exactly m_dwPetName_arraylen bytes are consumed here before the result byte is read.
            this.m_dwPetName = tpack.UnPackByteArray(m_dwPetName_arraylen);
            m_bResult = tpack.UnPackByte();

            var objsize = tpack.GetSize();

            Len = (UInt16)(objsize + ProtocolHead.Size);

            int headOffsetIndex = (int)ProtocolHead.Size;

            base.Decode(ref buffer, 0, headOffsetIndex);

            return objsize;
        }
    }

}
