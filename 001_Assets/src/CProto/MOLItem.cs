/*
 * Writes a store product record and reads it back in one fixed order: product ID and currency name
 * as length-prefixed byte strings, then price, gold and gift. Each call reports its byte count, so
 * a container can step past the record.
 */
namespace CProto
{
    public class MOLItem
    {
        public byte[] m_szProductId;
        public short m_szProductId_arraylen;
        public byte[] m_szCurrencyName;
        public short m_szCurrencyName_arraylen;
        public uint m_dwPrice;
        public uint m_dwGold;
        public uint m_dwGift;

        public void Encode(ref byte[] buffer, ref int buffersize, int startIndex)
        {
            Protocol.TPackBuffer buffer2 = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
            // Each length goes out before its bytes, since Decode reads the length first to know
            // how many bytes to take.
            buffer2.PackShort(this.m_szProductId_arraylen);
            buffer2.PackByteArray(ref this.m_szProductId);
            buffer2.PackShort(this.m_szCurrencyName_arraylen);
            buffer2.PackByteArray(ref this.m_szCurrencyName);
            buffer2.PackInt((int) this.m_dwPrice);
            buffer2.PackInt((int) this.m_dwGold);
            buffer2.PackInt((int) this.m_dwGift);
            buffersize = buffer2.GetSize();
        }

        public int Decode(ref byte[] buffer, int startIndex, int tailIndex)
        {
            Protocol.TUnpackBuffer buffer2 = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
            this.m_szProductId_arraylen = buffer2.UnPackShort();
            this.m_szProductId = buffer2.UnPackByteArray(this.m_szProductId_arraylen);
            this.m_szCurrencyName_arraylen = buffer2.UnPackShort();
            this.m_szCurrencyName = buffer2.UnPackByteArray(this.m_szCurrencyName_arraylen);
            // The uint casts keep the bits: 4000000000 is read as int -294967296 and cast back to
            // 4000000000.
            this.m_dwPrice = (uint) buffer2.UnPackInt();
            this.m_dwGold = (uint) buffer2.UnPackInt();
            this.m_dwGift = (uint) buffer2.UnPackInt();
            return buffer2.GetSize();
        }
    }
}
