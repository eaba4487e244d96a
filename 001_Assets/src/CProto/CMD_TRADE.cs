/*
 * Packs and unpacks trade, order, benefit and consumption messages to and from byte buffers, with
 * one class per message plus the nested IAPItem record. Every class derived from ProtocolHead uses
 * the same frame. Its fields are packed or unpacked in declaration order starting 7 bytes past
 * startIndex. Then Len is set to the body size plus 7, and the inherited header routine is called
 * with start 0 and size 7. Variable-length fields go out as a short length followed by the bytes,
 * so Decode must read fields in exactly the order Encode writes them. IAPItem has no header and is
 * packed inline inside CMD_TRADE_IAP_INFOSC's list.
 */
using System;

namespace CProto {
	/// <summary>
	/// Message whose body is a single byte. The 7-byte header is sizeof ushort 2 + byte 1 + int 4,
	/// and it is followed by the body. The body must be read back in the same order it was written.
	/// </summary>
	public class CMD_AGAINST_IAP_CHEATCS : ProtocolHead {
		/// <summary>
		/// The only body field; it is sent and received as a raw byte with no checks.
		/// </summary>
		public byte m_cBuf;

		/// <summary>
		/// Writes the body before the header because the header's Len depends on the body size.
		/// buffersize is handed to the packer along with the buffer, and on return it holds the
		/// full frame size. Worked through: if the packer reports 1 byte for the PackByte, Len is 1
		/// + 7 = 8 and buffersize returns 8.
		/// </summary>
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			// The packer starts 7 bytes past startIndex, which leaves room for the header that is
			// filled in last.
			Protocol.TPackBuffer buf = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int));
			buf.PackByte(m_cBuf);
			buffersize = buf.GetSize();
			// Len covers header and body. The ushort cast keeps only the low 16 bits, so a body
			// over 65528 bytes would make Len wrap around.
			Len = (ushort)(buffersize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			// offset doubles as the header size handed to the base encoder, which is called with
			// start 0 whatever startIndex was.
			int offset = sizeof(ushort) + sizeof(byte) + sizeof(int);
			// From here on, buffersize reports the whole frame, header included, back to the
			// caller.
			buffersize += offset;
			base.Encode(ref buffer, ref offset, 0);
		}

		/// <summary>
		/// Reverses Encode: it reads the body from startIndex + 7 up to tailIndex, then decodes the
		/// header with start 0 and size 7. The return value is the body size alone, while Len,
		/// recomputed from it, holds body plus 7.
		/// </summary>
		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer unpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int), tailIndex);
			m_cBuf = unpack.UnPackByte();
			// iRealSize is whatever the unpacker reports as consumed, so it is only right if
			// fields are read in exactly the order Encode wrote them.
			int iRealSize = unpack.GetSize();
			Len = (ushort)(iRealSize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int headsize = sizeof(ushort) + sizeof(byte) + sizeof(int);
			// The header is parsed after the body, and always from index 0 with size 7.
			base.Decode(ref buffer, 0, headsize);
			return iRealSize;
		}
	};

	/// <summary>
	/// Message with a numeric item id followed by a length-prefixed receipt blob. Framing is the
	/// same as in the class above: body at startIndex + 7, Len = body + 7, header at index 0.
	/// </summary>
	public class CMD_TRADE_IAPCS : ProtocolHead {
		public uint m_dwItemId;
		public short m_szReceipt_arraylen;
		public byte[] m_szReceipt;

		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			Protocol.TPackBuffer buf = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int));
			// The uint id is packed through an int cast. In the default unchecked context the bits
			// are kept, so 4000000000 goes out as -294967296.
			buf.PackInt((int)m_dwItemId);
			// The length prefix is written from the field, not from m_szReceipt.Length, so the
			// sender must keep the two in agreement. Decode hands exactly that count to
			// UnPackByteArray for the receipt.
			buf.PackShort(m_szReceipt_arraylen);
			buf.PackByteArray(ref m_szReceipt);
			buffersize = buf.GetSize();
			Len = (ushort)(buffersize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int offset = sizeof(ushort) + sizeof(byte) + sizeof(int);
			buffersize += offset;
			base.Encode(ref buffer, ref offset, 0);
		}

		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer unpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int), tailIndex);
			// The uint cast reverses the one in Encode, so -294967296 becomes 4000000000 again and
			// ids above int.MaxValue survive the round trip.
			m_dwItemId = (uint)unpack.UnPackInt();
			m_szReceipt_arraylen = unpack.UnPackShort();
			// The count just read decides how many bytes the receipt takes. If it disagrees with
			// what was packed, the returned size and the header Len shift with it.
			m_szReceipt = unpack.UnPackByteArray(m_szReceipt_arraylen);
			int iRealSize = unpack.GetSize();
			Len = (ushort)(iRealSize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int headsize = sizeof(ushort) + sizeof(byte) + sizeof(int);
			base.Decode(ref buffer, 0, headsize);
			return iRealSize;
		}
	};

	/// <summary>
	/// Reply carrying one result byte. It is framed like the one-byte message at the top, so Len is
	/// 8 when the packer reports one byte for the result.
	/// </summary>
	public class CMD_TRADE_IAPSC : ProtocolHead {
		public byte m_cResult;

		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			Protocol.TPackBuffer buf = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int));
			buf.PackByte(m_cResult);
			buffersize = buf.GetSize();
			Len = (ushort)(buffersize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int offset = sizeof(ushort) + sizeof(byte) + sizeof(int);
			buffersize += offset;
			base.Encode(ref buffer, ref offset, 0);
		}

		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer unpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int), tailIndex);
			m_cResult = unpack.UnPackByte();
			int iRealSize = unpack.GetSize();
			Len = (ushort)(iRealSize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int headsize = sizeof(ushort) + sizeof(byte) + sizeof(int);
			base.Decode(ref buffer, 0, headsize);
			return iRealSize;
		}
	};

	/// <summary>
	/// Headerless record packed inline inside CMD_TRADE_IAP_INFOSC's item list. Its Encode and
	/// Decode work at the exact startIndex they are given, with no 7-byte offset and no Len. They
	/// report only the bytes this item used, so the list can move its cursor past it. Field order
	/// is the id, three length-prefixed byte strings, two ints, a fourth length-prefixed string and
	/// a final int.
	/// </summary>
	public class IAPItem {
		public ushort m_wItemID;
		public short m_szIAPId_arraylen;
		public byte[] m_szIAPId;
		public short m_szItemName_arraylen;
		public byte[] m_szItemName;
		public short m_szIcon_arraylen;
		public byte[] m_szIcon;
		public int m_dwPrice;
		public int m_dwGold;
		public short m_szDiscount_arraylen;
		public byte[] m_szDiscount;
		public int m_dwShenFlag;

		/// <summary>
		/// buffersize comes in as the room left in the shared buffer from startIndex, and goes out
		/// as the bytes this item packed.
		/// </summary>
		public void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			Protocol.TPackBuffer buf = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex);
			// The ushort id travels as a short. For example, 40000 is sent as -25536, and Decode's
			// ushort cast turns it back into 40000.
			buf.PackShort((short)m_wItemID);
			// Each string is preceded by its own length field. That field must match the array
			// that follows, because Decode reads exactly that many bytes.
			buf.PackShort(m_szIAPId_arraylen);
			buf.PackByteArray(ref m_szIAPId);
			buf.PackShort(m_szItemName_arraylen);
			buf.PackByteArray(ref m_szItemName);
			buf.PackShort(m_szIcon_arraylen);
			buf.PackByteArray(ref m_szIcon);
			buf.PackInt(m_dwPrice);
			buf.PackInt(m_dwGold);
			buf.PackShort(m_szDiscount_arraylen);
			buf.PackByteArray(ref m_szDiscount);
			// A new field must be added at the same position in both Encode and Decode, or the
			// list decoder will misplace every item after this one.
			buf.PackInt(m_dwShenFlag);
			// Overwrites buffersize with this item's packed size, which the list encoder then
			// passes to SetPointOffset.
			buffersize = buf.GetSize();
		}

		/// <summary>
		/// Reads the same fields in the same order as Encode. It returns the number of bytes
		/// consumed from startIndex, which the list decoder uses to advance its own unpacker.
		/// </summary>
		public int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer unpack = new Protocol.TUnpackBuffer(ref buffer, startIndex, tailIndex);
			m_wItemID = (ushort)unpack.UnPackShort();
			m_szIAPId_arraylen = unpack.UnPackShort();
			// Each string's byte count comes from the short just read, so the position of every
			// later field depends on all the earlier lengths.
			m_szIAPId = unpack.UnPackByteArray(m_szIAPId_arraylen);
			m_szItemName_arraylen = unpack.UnPackShort();
			m_szItemName = unpack.UnPackByteArray(m_szItemName_arraylen);
			m_szIcon_arraylen = unpack.UnPackShort();
			m_szIcon = unpack.UnPackByteArray(m_szIcon_arraylen);
			m_dwPrice = unpack.UnPackInt();
			m_dwGold = unpack.UnPackInt();
			m_szDiscount_arraylen = unpack.UnPackShort();
			m_szDiscount = unpack.UnPackByteArray(m_szDiscount_arraylen);
			m_dwShenFlag = unpack.UnPackInt();
			int iRealSize = unpack.GetSize();
			return iRealSize;
		}
	};

	/// <summary>
	/// Message carrying a counted list of IAPItem records. The outer packer and each item's own
	/// packer write into the same buffer. After each item, the outer cursor moves by that item's
	/// reported size, so the next item lands right behind it.
	/// </summary>
	public class CMD_TRADE_IAP_INFOSC : ProtocolHead {
		public short m_oItems_arraylen;
		public IAPItem[] m_oItems;

		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			Protocol.TPackBuffer buf = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int));
			// The count comes from m_oItems_arraylen, not from the array. The array must therefore
			// hold at least that many non-null items before Encode is called.
			buf.PackShort(m_oItems_arraylen);
			// With a count of 0 the loop is skipped and only the count goes into the body.
			for (int i = 0; i < m_oItems_arraylen; ++i) {
				// Each item starts at the outer packer's current position, and gets the room left
				// before buffersize as its capacity.
				int iCurrentPos = buf.GetCurrentPosition();
				int iRemainLen = buffersize - iCurrentPos;
				m_oItems[i].Encode(ref buffer, ref iRemainLen, iCurrentPos);
				// Moves the outer packer past the bytes the item just wrote; without this, the
				// next item would be packed over the same bytes.
				buf.SetPointOffset(iRemainLen);
			}
			// The total spans the count and every item, because each SetPointOffset added that
			// item's size.
			buffersize = buf.GetSize();
			Len = (ushort)(buffersize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int offset = sizeof(ushort) + sizeof(byte) + sizeof(int);
			buffersize += offset;
			base.Encode(ref buffer, ref offset, 0);
		}

		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer unpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int), tailIndex);
			// A negative count read from the buffer makes the array allocation throw
			// OverflowException. A count of zero gives an empty array.
			m_oItems_arraylen = unpack.UnPackShort();
			m_oItems = new IAPItem[m_oItems_arraylen];
			for (int i = 0; i < m_oItems_arraylen; ++i) {
				m_oItems[i] = new IAPItem();
				// Each item decodes from the unpacker's current position and returns its consumed
				// size, which moves the unpacker on to the next item. All items share the same
				// tailIndex bound.
				unpack.SetPointOffset(m_oItems[i].Decode(ref buffer, unpack.GetCurrentPosition(), tailIndex));
			}
			int iRealSize = unpack.GetSize();
			Len = (ushort)(iRealSize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int headsize = sizeof(ushort) + sizeof(byte) + sizeof(int);
			base.Decode(ref buffer, 0, headsize);
			return iRealSize;
		}
	};

	/// <summary>
	/// Message carrying one length-prefixed product id, with the same 7-byte framing as the other
	/// ProtocolHead classes.
	/// </summary>
	public class CMD_TRADE_91_ORDERCS : ProtocolHead {
		public short m_szProductId_arraylen;
		public byte[] m_szProductId;

		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			Protocol.TPackBuffer buf = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int));
			buf.PackShort(m_szProductId_arraylen);
			buf.PackByteArray(ref m_szProductId);
			buffersize = buf.GetSize();
			Len = (ushort)(buffersize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int offset = sizeof(ushort) + sizeof(byte) + sizeof(int);
			buffersize += offset;
			base.Encode(ref buffer, ref offset, 0);
		}

		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer unpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int), tailIndex);
			m_szProductId_arraylen = unpack.UnPackShort();
			m_szProductId = unpack.UnPackByteArray(m_szProductId_arraylen);
			int iRealSize = unpack.GetSize();
			Len = (ushort)(iRealSize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int headsize = sizeof(ushort) + sizeof(byte) + sizeof(int);
			base.Decode(ref buffer, 0, headsize);
			return iRealSize;
		}
	};

	/// <summary>
	/// Message with an order id followed by a product id, both length-prefixed. Decode must read
	/// them in that order, since neither has a fixed size.
	/// </summary>
	public class CMD_TRADE_91_ORDERSC : ProtocolHead {
		public short m_szOrderId_arraylen;
		public byte[] m_szOrderId;
		public short m_szProductId_arraylen;
		public byte[] m_szProductId;

		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			Protocol.TPackBuffer buf = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int));
			buf.PackShort(m_szOrderId_arraylen);
			buf.PackByteArray(ref m_szOrderId);
			buf.PackShort(m_szProductId_arraylen);
			buf.PackByteArray(ref m_szProductId);
			buffersize = buf.GetSize();
			Len = (ushort)(buffersize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int offset = sizeof(ushort) + sizeof(byte) + sizeof(int);
			buffersize += offset;
			base.Encode(ref buffer, ref offset, 0);
		}

		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer unpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int), tailIndex);
			// The order id's length is read first. The product id's length field sits right after
			// the order id bytes, so its position depends on m_szOrderId_arraylen.
			m_szOrderId_arraylen = unpack.UnPackShort();
			m_szOrderId = unpack.UnPackByteArray(m_szOrderId_arraylen);
			m_szProductId_arraylen = unpack.UnPackShort();
			m_szProductId = unpack.UnPackByteArray(m_szProductId_arraylen);
			int iRealSize = unpack.GetSize();
			Len = (ushort)(iRealSize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int headsize = sizeof(ushort) + sizeof(byte) + sizeof(int);
			base.Decode(ref buffer, 0, headsize);
			return iRealSize;
		}
	};

	/// <summary>
	/// Same single length-prefixed product id body as CMD_TRADE_91_ORDERCS, so the two bodies are
	/// packed alike.
	/// </summary>
	public class CMD_TRADE_PP_ORDERCS : ProtocolHead {
		public short m_szProductId_arraylen;
		public byte[] m_szProductId;

		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			Protocol.TPackBuffer buf = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int));
			buf.PackShort(m_szProductId_arraylen);
			buf.PackByteArray(ref m_szProductId);
			buffersize = buf.GetSize();
			Len = (ushort)(buffersize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int offset = sizeof(ushort) + sizeof(byte) + sizeof(int);
			buffersize += offset;
			base.Encode(ref buffer, ref offset, 0);
		}

		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer unpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int), tailIndex);
			m_szProductId_arraylen = unpack.UnPackShort();
			m_szProductId = unpack.UnPackByteArray(m_szProductId_arraylen);
			int iRealSize = unpack.GetSize();
			Len = (ushort)(iRealSize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int headsize = sizeof(ushort) + sizeof(byte) + sizeof(int);
			base.Decode(ref buffer, 0, headsize);
			return iRealSize;
		}
	};

	/// <summary>
	/// Message with three ints (order, zone, role) ahead of a length-prefixed product id. With the
	/// ints first, their places in the body do not depend on the product id's length.
	/// </summary>
	public class CMD_TRADE_PP_ORDERSC : ProtocolHead {
		public int m_dwOrderId;
		public int m_dwZoneId;
		public int m_dwRoleId;
		public short m_szProductId_arraylen;
		public byte[] m_szProductId;

		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			Protocol.TPackBuffer buf = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int));
			buf.PackInt(m_dwOrderId);
			buf.PackInt(m_dwZoneId);
			buf.PackInt(m_dwRoleId);
			buf.PackShort(m_szProductId_arraylen);
			buf.PackByteArray(ref m_szProductId);
			buffersize = buf.GetSize();
			Len = (ushort)(buffersize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int offset = sizeof(ushort) + sizeof(byte) + sizeof(int);
			buffersize += offset;
			base.Encode(ref buffer, ref offset, 0);
		}

		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer unpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int), tailIndex);
			m_dwOrderId = unpack.UnPackInt();
			m_dwZoneId = unpack.UnPackInt();
			m_dwRoleId = unpack.UnPackInt();
			m_szProductId_arraylen = unpack.UnPackShort();
			// The product id is last, so its length prefix alone decides where the body ends and
			// what size is returned.
			m_szProductId = unpack.UnPackByteArray(m_szProductId_arraylen);
			int iRealSize = unpack.GetSize();
			Len = (ushort)(iRealSize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int headsize = sizeof(ushort) + sizeof(byte) + sizeof(int);
			base.Decode(ref buffer, 0, headsize);
			return iRealSize;
		}
	};

	/// <summary>
	/// Message with an int followed by three length-prefixed strings: product id, currency code and
	/// pay type. Each length field must match its array, since a mismatch shifts every field read
	/// after it.
	/// </summary>
	public class CMD_TRADE_MOL_ORDERCS : ProtocolHead {
		public int m_dwSDK;
		public short m_szProductId_arraylen;
		public byte[] m_szProductId;
		public short m_szCurrencyCode_arraylen;
		public byte[] m_szCurrencyCode;
		public short m_szPayType_arraylen;
		public byte[] m_szPayType;

		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			Protocol.TPackBuffer buf = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int));
			// m_dwSDK is packed as a plain int ahead of the strings, with no range checks.
			buf.PackInt(m_dwSDK);
			buf.PackShort(m_szProductId_arraylen);
			buf.PackByteArray(ref m_szProductId);
			buf.PackShort(m_szCurrencyCode_arraylen);
			buf.PackByteArray(ref m_szCurrencyCode);
			buf.PackShort(m_szPayType_arraylen);
			buf.PackByteArray(ref m_szPayType);
			buffersize = buf.GetSize();
			Len = (ushort)(buffersize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int offset = sizeof(ushort) + sizeof(byte) + sizeof(int);
			buffersize += offset;
			base.Encode(ref buffer, ref offset, 0);
		}

		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer unpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int), tailIndex);
			m_dwSDK = unpack.UnPackInt();
			m_szProductId_arraylen = unpack.UnPackShort();
			m_szProductId = unpack.UnPackByteArray(m_szProductId_arraylen);
			m_szCurrencyCode_arraylen = unpack.UnPackShort();
			m_szCurrencyCode = unpack.UnPackByteArray(m_szCurrencyCode_arraylen);
			m_szPayType_arraylen = unpack.UnPackShort();
			m_szPayType = unpack.UnPackByteArray(m_szPayType_arraylen);
			int iRealSize = unpack.GetSize();
			Len = (ushort)(iRealSize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int headsize = sizeof(ushort) + sizeof(byte) + sizeof(int);
			base.Decode(ref buffer, 0, headsize);
			return iRealSize;
		}
	};

	/// <summary>
	/// The largest order message here: an int, a length-prefixed order id, three ints, then three
	/// length-prefixed strings. Because the order id varies in size, the three ints after it have
	/// no fixed position and are found only by decoding in sequence.
	/// </summary>
	public class CMD_TRADE_MOL_ORDERSC : ProtocolHead {
		public int m_dwSDK;
		public short m_szOrderId_arraylen;
		public byte[] m_szOrderId;
		public int m_dwZoneId;
		public int m_dwRoleId;
		public int m_dwAmount;
		public short m_szProductId_arraylen;
		public byte[] m_szProductId;
		public short m_szPayType_arraylen;
		public byte[] m_szPayType;
		public short m_szThirdId_arraylen;
		public byte[] m_szThirdId;

		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			Protocol.TPackBuffer buf = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int));
			buf.PackInt(m_dwSDK);
			buf.PackShort(m_szOrderId_arraylen);
			buf.PackByteArray(ref m_szOrderId);
			buf.PackInt(m_dwZoneId);
			buf.PackInt(m_dwRoleId);
			buf.PackInt(m_dwAmount);
			buf.PackShort(m_szProductId_arraylen);
			buf.PackByteArray(ref m_szProductId);
			buf.PackShort(m_szPayType_arraylen);
			buf.PackByteArray(ref m_szPayType);
			buf.PackShort(m_szThirdId_arraylen);
			buf.PackByteArray(ref m_szThirdId);
			buffersize = buf.GetSize();
			Len = (ushort)(buffersize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int offset = sizeof(ushort) + sizeof(byte) + sizeof(int);
			buffersize += offset;
			base.Encode(ref buffer, ref offset, 0);
		}

		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			// Decode follows the Encode sequence one to one. Inserting or reordering a field in
			// only one of the two breaks every read after that point.
			Protocol.TUnpackBuffer unpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int), tailIndex);
			m_dwSDK = unpack.UnPackInt();
			m_szOrderId_arraylen = unpack.UnPackShort();
			m_szOrderId = unpack.UnPackByteArray(m_szOrderId_arraylen);
			m_dwZoneId = unpack.UnPackInt();
			m_dwRoleId = unpack.UnPackInt();
			m_dwAmount = unpack.UnPackInt();
			m_szProductId_arraylen = unpack.UnPackShort();
			m_szProductId = unpack.UnPackByteArray(m_szProductId_arraylen);
			m_szPayType_arraylen = unpack.UnPackShort();
			m_szPayType = unpack.UnPackByteArray(m_szPayType_arraylen);
			m_szThirdId_arraylen = unpack.UnPackShort();
			m_szThirdId = unpack.UnPackByteArray(m_szThirdId_arraylen);
			int iRealSize = unpack.GetSize();
			Len = (ushort)(iRealSize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int headsize = sizeof(ushort) + sizeof(byte) + sizeof(int);
			base.Decode(ref buffer, 0, headsize);
			return iRealSize;
		}
	};

	/// <summary>
	/// Message with an int and a length-prefixed product id: the CMD_TRADE_91_ORDERCS body with one
	/// int in front of it.
	/// </summary>
	public class CMD_TRADE_COMMON_ORDERCS : ProtocolHead {
		public int m_dwSDK;
		public short m_szProductId_arraylen;
		public byte[] m_szProductId;

		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			Protocol.TPackBuffer buf = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int));
			buf.PackInt(m_dwSDK);
			buf.PackShort(m_szProductId_arraylen);
			buf.PackByteArray(ref m_szProductId);
			buffersize = buf.GetSize();
			Len = (ushort)(buffersize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int offset = sizeof(ushort) + sizeof(byte) + sizeof(int);
			buffersize += offset;
			base.Encode(ref buffer, ref offset, 0);
		}

		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer unpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int), tailIndex);
			m_dwSDK = unpack.UnPackInt();
			m_szProductId_arraylen = unpack.UnPackShort();
			m_szProductId = unpack.UnPackByteArray(m_szProductId_arraylen);
			int iRealSize = unpack.GetSize();
			Len = (ushort)(iRealSize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int headsize = sizeof(ushort) + sizeof(byte) + sizeof(int);
			base.Decode(ref buffer, 0, headsize);
			return iRealSize;
		}
	};

	/// <summary>
	/// Like CMD_TRADE_MOL_ORDERSC, but with four ints after the order id (zone, role, m_dwGuid,
	/// amount) and no pay-type string. The two layouts start the same way but are not
	/// interchangeable.
	/// </summary>
	public class CMD_TRADE_COMMON_ORDERSC : ProtocolHead {
		public int m_dwSDK;
		public short m_szOrderId_arraylen;
		public byte[] m_szOrderId;
		public int m_dwZoneId;
		public int m_dwRoleId;
		public int m_dwGuid;
		public int m_dwAmount;
		public short m_szProductId_arraylen;
		public byte[] m_szProductId;
		public short m_szThirdId_arraylen;
		public byte[] m_szThirdId;

		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			Protocol.TPackBuffer buf = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int));
			buf.PackInt(m_dwSDK);
			buf.PackShort(m_szOrderId_arraylen);
			buf.PackByteArray(ref m_szOrderId);
			buf.PackInt(m_dwZoneId);
			buf.PackInt(m_dwRoleId);
			// m_dwGuid sits between role and amount, and Decode reads it at the same point.
			buf.PackInt(m_dwGuid);
			buf.PackInt(m_dwAmount);
			buf.PackShort(m_szProductId_arraylen);
			buf.PackByteArray(ref m_szProductId);
			buf.PackShort(m_szThirdId_arraylen);
			buf.PackByteArray(ref m_szThirdId);
			buffersize = buf.GetSize();
			Len = (ushort)(buffersize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int offset = sizeof(ushort) + sizeof(byte) + sizeof(int);
			buffersize += offset;
			base.Encode(ref buffer, ref offset, 0);
		}

		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer unpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int), tailIndex);
			m_dwSDK = unpack.UnPackInt();
			m_szOrderId_arraylen = unpack.UnPackShort();
			m_szOrderId = unpack.UnPackByteArray(m_szOrderId_arraylen);
			m_dwZoneId = unpack.UnPackInt();
			m_dwRoleId = unpack.UnPackInt();
			m_dwGuid = unpack.UnPackInt();
			m_dwAmount = unpack.UnPackInt();
			m_szProductId_arraylen = unpack.UnPackShort();
			m_szProductId = unpack.UnPackByteArray(m_szProductId_arraylen);
			m_szThirdId_arraylen = unpack.UnPackShort();
			m_szThirdId = unpack.UnPackByteArray(m_szThirdId_arraylen);
			int iRealSize = unpack.GetSize();
			Len = (ushort)(iRealSize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int headsize = sizeof(ushort) + sizeof(byte) + sizeof(int);
			base.Decode(ref buffer, 0, headsize);
			return iRealSize;
		}
	};

	/// <summary>
	/// Message of four length-prefixed byte strings, in the order product id, signed data, order
	/// id, signature. None of them has a fixed size, so each one's position depends on all the
	/// lengths before it.
	/// </summary>
	public class CMD_TRADE_GPLAY_ORDERCS : ProtocolHead {
		public short m_szProductId_arraylen;
		public byte[] m_szProductId;
		public short m_szSignedData_arraylen;
		public byte[] m_szSignedData;
		public short m_szOrderId_arraylen;
		public byte[] m_szOrderId;
		public short m_szSignature_arraylen;
		public byte[] m_szSignature;

		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			Protocol.TPackBuffer buf = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int));
			buf.PackShort(m_szProductId_arraylen);
			buf.PackByteArray(ref m_szProductId);
			buf.PackShort(m_szSignedData_arraylen);
			buf.PackByteArray(ref m_szSignedData);
			buf.PackShort(m_szOrderId_arraylen);
			buf.PackByteArray(ref m_szOrderId);
			buf.PackShort(m_szSignature_arraylen);
			buf.PackByteArray(ref m_szSignature);
			buffersize = buf.GetSize();
			Len = (ushort)(buffersize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int offset = sizeof(ushort) + sizeof(byte) + sizeof(int);
			buffersize += offset;
			base.Encode(ref buffer, ref offset, 0);
		}

		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer unpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int), tailIndex);
			// Strings are read back in the Encode order, each using the count read just before it.
			m_szProductId_arraylen = unpack.UnPackShort();
			m_szProductId = unpack.UnPackByteArray(m_szProductId_arraylen);
			m_szSignedData_arraylen = unpack.UnPackShort();
			m_szSignedData = unpack.UnPackByteArray(m_szSignedData_arraylen);
			m_szOrderId_arraylen = unpack.UnPackShort();
			m_szOrderId = unpack.UnPackByteArray(m_szOrderId_arraylen);
			m_szSignature_arraylen = unpack.UnPackShort();
			m_szSignature = unpack.UnPackByteArray(m_szSignature_arraylen);
			int iRealSize = unpack.GetSize();
			Len = (ushort)(iRealSize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int headsize = sizeof(ushort) + sizeof(byte) + sizeof(int);
			base.Decode(ref buffer, 0, headsize);
			return iRealSize;
		}
	};

	/// <summary>
	/// Reply with an int status, a length-prefixed order id, an int amount and a length-prefixed
	/// product id.
	/// </summary>
	public class CMD_TRADE_GPLAY_ORDERSC : ProtocolHead {
		public int m_iStatus;
		public short m_szOrderId_arraylen;
		public byte[] m_szOrderId;
		public int m_dwAmount;
		public short m_szProductId_arraylen;
		public byte[] m_szProductId;

		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			Protocol.TPackBuffer buf = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int));
			// The status is packed first, so it sits at the start of the body ahead of the
			// variable fields.
			buf.PackInt(m_iStatus);
			buf.PackShort(m_szOrderId_arraylen);
			buf.PackByteArray(ref m_szOrderId);
			buf.PackInt(m_dwAmount);
			buf.PackShort(m_szProductId_arraylen);
			buf.PackByteArray(ref m_szProductId);
			buffersize = buf.GetSize();
			Len = (ushort)(buffersize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int offset = sizeof(ushort) + sizeof(byte) + sizeof(int);
			buffersize += offset;
			base.Encode(ref buffer, ref offset, 0);
		}

		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer unpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int), tailIndex);
			m_iStatus = unpack.UnPackInt();
			m_szOrderId_arraylen = unpack.UnPackShort();
			m_szOrderId = unpack.UnPackByteArray(m_szOrderId_arraylen);
			m_dwAmount = unpack.UnPackInt();
			m_szProductId_arraylen = unpack.UnPackShort();
			m_szProductId = unpack.UnPackByteArray(m_szProductId_arraylen);
			int iRealSize = unpack.GetSize();
			Len = (ushort)(iRealSize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int headsize = sizeof(ushort) + sizeof(byte) + sizeof(int);
			base.Decode(ref buffer, 0, headsize);
			return iRealSize;
		}
	};

	/// <summary>
	/// Message with product id and order id strings, an int amount, then a signature string. The
	/// amount's position depends on both preceding lengths.
	/// </summary>
	public class CMD_TRADE_GPLAY_ORDER_CONFIRMCS : ProtocolHead {
		public short m_szProductId_arraylen;
		public byte[] m_szProductId;
		public short m_szOrderId_arraylen;
		public byte[] m_szOrderId;
		public int m_dwAmount;
		public short m_szSignature_arraylen;
		public byte[] m_szSignature;

		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			Protocol.TPackBuffer buf = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int));
			buf.PackShort(m_szProductId_arraylen);
			buf.PackByteArray(ref m_szProductId);
			buf.PackShort(m_szOrderId_arraylen);
			buf.PackByteArray(ref m_szOrderId);
			buf.PackInt(m_dwAmount);
			buf.PackShort(m_szSignature_arraylen);
			buf.PackByteArray(ref m_szSignature);
			buffersize = buf.GetSize();
			Len = (ushort)(buffersize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int offset = sizeof(ushort) + sizeof(byte) + sizeof(int);
			buffersize += offset;
			base.Encode(ref buffer, ref offset, 0);
		}

		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer unpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int), tailIndex);
			m_szProductId_arraylen = unpack.UnPackShort();
			m_szProductId = unpack.UnPackByteArray(m_szProductId_arraylen);
			m_szOrderId_arraylen = unpack.UnPackShort();
			m_szOrderId = unpack.UnPackByteArray(m_szOrderId_arraylen);
			m_dwAmount = unpack.UnPackInt();
			m_szSignature_arraylen = unpack.UnPackShort();
			m_szSignature = unpack.UnPackByteArray(m_szSignature_arraylen);
			int iRealSize = unpack.GetSize();
			Len = (ushort)(iRealSize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int headsize = sizeof(ushort) + sizeof(byte) + sizeof(int);
			base.Decode(ref buffer, 0, headsize);
			return iRealSize;
		}
	};

	/// <summary>
	/// Reply whose body is a single int status. If the packer writes a 4-byte int, Len comes out as
	/// 4 + 7 = 11.
	/// </summary>
	public class CMD_TRADE_GPLAY_ORDER_CONFIRMSC : ProtocolHead {
		public int m_iStatus;

		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			Protocol.TPackBuffer buf = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int));
			buf.PackInt(m_iStatus);
			buffersize = buf.GetSize();
			Len = (ushort)(buffersize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int offset = sizeof(ushort) + sizeof(byte) + sizeof(int);
			buffersize += offset;
			base.Encode(ref buffer, ref offset, 0);
		}

		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer unpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int), tailIndex);
			m_iStatus = unpack.UnPackInt();
			int iRealSize = unpack.GetSize();
			Len = (ushort)(iRealSize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int headsize = sizeof(ushort) + sizeof(byte) + sizeof(int);
			base.Decode(ref buffer, 0, headsize);
			return iRealSize;
		}
	};

	/// <summary>
	/// Message whose body is one int, m_dwVipLvl. CMD_BENEFIT_SALARY_INFOCS and
	/// CMD_BENEFIT_VIP_DAILYCS below carry the same body, so the body bytes alone do not tell them
	/// apart.
	/// </summary>
	public class CMD_BENEFIT_GIFTCS : ProtocolHead {
		public int m_dwVipLvl;

		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			Protocol.TPackBuffer buf = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int));
			buf.PackInt(m_dwVipLvl);
			buffersize = buf.GetSize();
			Len = (ushort)(buffersize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int offset = sizeof(ushort) + sizeof(byte) + sizeof(int);
			buffersize += offset;
			base.Encode(ref buffer, ref offset, 0);
		}

		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer unpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int), tailIndex);
			m_dwVipLvl = unpack.UnPackInt();
			int iRealSize = unpack.GetSize();
			Len = (ushort)(iRealSize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int headsize = sizeof(ushort) + sizeof(byte) + sizeof(int);
			base.Decode(ref buffer, 0, headsize);
			return iRealSize;
		}
	};

	/// <summary>
	/// Reply with a single result byte, laid out like CMD_TRADE_IAPSC.
	/// </summary>
	public class CMD_BENEFIT_GIFTSC : ProtocolHead {
		public byte m_bResult;

		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			Protocol.TPackBuffer buf = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int));
			buf.PackByte(m_bResult);
			buffersize = buf.GetSize();
			Len = (ushort)(buffersize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int offset = sizeof(ushort) + sizeof(byte) + sizeof(int);
			buffersize += offset;
			base.Encode(ref buffer, ref offset, 0);
		}

		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer unpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int), tailIndex);
			m_bResult = unpack.UnPackByte();
			int iRealSize = unpack.GetSize();
			Len = (ushort)(iRealSize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int headsize = sizeof(ushort) + sizeof(byte) + sizeof(int);
			base.Decode(ref buffer, 0, headsize);
			return iRealSize;
		}
	};

	/// <summary>
	/// Same one-int body as CMD_BENEFIT_GIFTCS.
	/// </summary>
	public class CMD_BENEFIT_SALARY_INFOCS : ProtocolHead {
		public int m_dwVipLvl;

		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			Protocol.TPackBuffer buf = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int));
			buf.PackInt(m_dwVipLvl);
			buffersize = buf.GetSize();
			Len = (ushort)(buffersize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int offset = sizeof(ushort) + sizeof(byte) + sizeof(int);
			buffersize += offset;
			base.Encode(ref buffer, ref offset, 0);
		}

		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer unpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int), tailIndex);
			m_dwVipLvl = unpack.UnPackInt();
			int iRealSize = unpack.GetSize();
			Len = (ushort)(iRealSize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int headsize = sizeof(ushort) + sizeof(byte) + sizeof(int);
			base.Decode(ref buffer, 0, headsize);
			return iRealSize;
		}
	};

	/// <summary>
	/// Reply carrying one status byte in m_bVIPSalaryStatus, packed and unpacked as a raw byte.
	/// </summary>
	public class CMD_BENEFIT_SALARY_INFOSC : ProtocolHead {
		public byte m_bVIPSalaryStatus;

		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			Protocol.TPackBuffer buf = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int));
			buf.PackByte(m_bVIPSalaryStatus);
			buffersize = buf.GetSize();
			Len = (ushort)(buffersize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int offset = sizeof(ushort) + sizeof(byte) + sizeof(int);
			buffersize += offset;
			base.Encode(ref buffer, ref offset, 0);
		}

		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer unpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int), tailIndex);
			m_bVIPSalaryStatus = unpack.UnPackByte();
			int iRealSize = unpack.GetSize();
			Len = (ushort)(iRealSize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int headsize = sizeof(ushort) + sizeof(byte) + sizeof(int);
			base.Decode(ref buffer, 0, headsize);
			return iRealSize;
		}
	};

	/// <summary>
	/// The third message with the one-int m_dwVipLvl body.
	/// </summary>
	public class CMD_BENEFIT_VIP_DAILYCS : ProtocolHead {
		public int m_dwVipLvl;

		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			Protocol.TPackBuffer buf = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int));
			buf.PackInt(m_dwVipLvl);
			buffersize = buf.GetSize();
			Len = (ushort)(buffersize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int offset = sizeof(ushort) + sizeof(byte) + sizeof(int);
			buffersize += offset;
			base.Encode(ref buffer, ref offset, 0);
		}

		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer unpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int), tailIndex);
			m_dwVipLvl = unpack.UnPackInt();
			int iRealSize = unpack.GetSize();
			Len = (ushort)(iRealSize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int headsize = sizeof(ushort) + sizeof(byte) + sizeof(int);
			base.Decode(ref buffer, 0, headsize);
			return iRealSize;
		}
	};

	/// <summary>
	/// Reply with one result byte, with the same layout as CMD_BENEFIT_GIFTSC.
	/// </summary>
	public class CMD_BENEFIT_VIP_DAILYSC : ProtocolHead {
		public byte m_bResult;

		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			Protocol.TPackBuffer buf = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int));
			buf.PackByte(m_bResult);
			buffersize = buf.GetSize();
			Len = (ushort)(buffersize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int offset = sizeof(ushort) + sizeof(byte) + sizeof(int);
			buffersize += offset;
			base.Encode(ref buffer, ref offset, 0);
		}

		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer unpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int), tailIndex);
			m_bResult = unpack.UnPackByte();
			int iRealSize = unpack.GetSize();
			Len = (ushort)(iRealSize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int headsize = sizeof(ushort) + sizeof(byte) + sizeof(int);
			base.Decode(ref buffer, 0, headsize);
			return iRealSize;
		}
	};

	/// <summary>
	/// Message with a length-prefixed m_szConsumePoint string followed by two ints, count and
	/// price.
	/// </summary>
	public class CMD_CONSUMESTAT_CONSUMESC : ProtocolHead {
		public short m_szConsumePoint_arraylen;
		public byte[] m_szConsumePoint;
		public int m_nCount;
		public int m_nPrice;

		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			Protocol.TPackBuffer buf = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int));
			buf.PackShort(m_szConsumePoint_arraylen);
			buf.PackByteArray(ref m_szConsumePoint);
			buf.PackInt(m_nCount);
			buf.PackInt(m_nPrice);
			buffersize = buf.GetSize();
			Len = (ushort)(buffersize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int offset = sizeof(ushort) + sizeof(byte) + sizeof(int);
			buffersize += offset;
			base.Encode(ref buffer, ref offset, 0);
		}

		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer unpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int), tailIndex);
			m_szConsumePoint_arraylen = unpack.UnPackShort();
			m_szConsumePoint = unpack.UnPackByteArray(m_szConsumePoint_arraylen);
			// m_nCount and m_nPrice follow the string, so their positions depend on
			// m_szConsumePoint_arraylen.
			m_nCount = unpack.UnPackInt();
			m_nPrice = unpack.UnPackInt();
			int iRealSize = unpack.GetSize();
			Len = (ushort)(iRealSize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int headsize = sizeof(ushort) + sizeof(byte) + sizeof(int);
			base.Decode(ref buffer, 0, headsize);
			return iRealSize;
		}
	};

	/// <summary>
	/// Message with a length-prefixed m_szConsumePoint string followed by one int amount. It shares
	/// its first field with CMD_CONSUMESTAT_CONSUMESC but has one trailing int instead of two.
	/// </summary>
	public class CMD_CONSUMESTAT_REWARDSC : ProtocolHead {
		public short m_szConsumePoint_arraylen;
		public byte[] m_szConsumePoint;
		public int m_nAmount;

		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			Protocol.TPackBuffer buf = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int));
			buf.PackShort(m_szConsumePoint_arraylen);
			buf.PackByteArray(ref m_szConsumePoint);
			buf.PackInt(m_nAmount);
			buffersize = buf.GetSize();
			Len = (ushort)(buffersize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int offset = sizeof(ushort) + sizeof(byte) + sizeof(int);
			buffersize += offset;
			base.Encode(ref buffer, ref offset, 0);
		}

		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer unpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int), tailIndex);
			m_szConsumePoint_arraylen = unpack.UnPackShort();
			m_szConsumePoint = unpack.UnPackByteArray(m_szConsumePoint_arraylen);
			m_nAmount = unpack.UnPackInt();
			int iRealSize = unpack.GetSize();
			Len = (ushort)(iRealSize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int headsize = sizeof(ushort) + sizeof(byte) + sizeof(int);
			base.Decode(ref buffer, 0, headsize);
			return iRealSize;
		}
	};

	/// <summary>
	/// Message with four length-prefixed strings (order id, item name, pay type, currency code)
	/// followed by two ints. The ints come last, so they can only be reached after all four strings
	/// have been read.
	/// </summary>
	public class CMD_CONSUMESTAT_CHARGEOKSC : ProtocolHead {
		public short m_szOrderId_arraylen;
		public byte[] m_szOrderId;
		public short m_szItemName_arraylen;
		public byte[] m_szItemName;
		public short m_szPayType_arraylen;
		public byte[] m_szPayType;
		public short m_szCurrencyCode_arraylen;
		public byte[] m_szCurrencyCode;
		public int m_nCurrency;
		public int m_nVCurrency;

		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			Protocol.TPackBuffer buf = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int));
			buf.PackShort(m_szOrderId_arraylen);
			buf.PackByteArray(ref m_szOrderId);
			buf.PackShort(m_szItemName_arraylen);
			buf.PackByteArray(ref m_szItemName);
			buf.PackShort(m_szPayType_arraylen);
			buf.PackByteArray(ref m_szPayType);
			buf.PackShort(m_szCurrencyCode_arraylen);
			buf.PackByteArray(ref m_szCurrencyCode);
			buf.PackInt(m_nCurrency);
			buf.PackInt(m_nVCurrency);
			buffersize = buf.GetSize();
			Len = (ushort)(buffersize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int offset = sizeof(ushort) + sizeof(byte) + sizeof(int);
			buffersize += offset;
			base.Encode(ref buffer, ref offset, 0);
		}

		/// <summary>
		/// Reads the four strings and then the two ints in the Encode order. It returns the body
		/// size, with Len set to that size plus 7.
		/// </summary>
		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer unpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int), tailIndex);
			m_szOrderId_arraylen = unpack.UnPackShort();
			m_szOrderId = unpack.UnPackByteArray(m_szOrderId_arraylen);
			m_szItemName_arraylen = unpack.UnPackShort();
			m_szItemName = unpack.UnPackByteArray(m_szItemName_arraylen);
			m_szPayType_arraylen = unpack.UnPackShort();
			m_szPayType = unpack.UnPackByteArray(m_szPayType_arraylen);
			m_szCurrencyCode_arraylen = unpack.UnPackShort();
			m_szCurrencyCode = unpack.UnPackByteArray(m_szCurrencyCode_arraylen);
			m_nCurrency = unpack.UnPackInt();
			m_nVCurrency = unpack.UnPackInt();
			int iRealSize = unpack.GetSize();
			Len = (ushort)(iRealSize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int headsize = sizeof(ushort) + sizeof(byte) + sizeof(int);
			base.Decode(ref buffer, 0, headsize);
			return iRealSize;
		}
	};
}
