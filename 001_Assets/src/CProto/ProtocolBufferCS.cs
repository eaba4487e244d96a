/*
 * Defines message classes for purchase orders and confirmations over several payment channels,
 * plus a wallet list grouped by currency. Each class turns its public fields into bytes and back.
 * Every message has a header of sizeof(ushort) + sizeof(byte) + sizeof(int) = 7 bytes, which the
 * base ProtocolHead encodes and decodes, followed by a payload. Encode packs the payload with
 * Protocol.TPackBuffer starting 7 bytes past startIndex, then sets Len and has the base write the
 * header. Decode reads the payload with Protocol.TUnpackBuffer in the same field order, then reads
 * the header. Variable-length fields travel as a short count followed by that many bytes or nested
 * items, so each count must agree with its array before Encode runs.
 */
using UnityEngine;
using System.Net.Sockets;
using CProto;

namespace CProto {
	/// <summary>
	/// Confirmation message with four ints and no variable-length fields, packed in the order order
	/// id, zone id, role id, amount.
	/// </summary>
	public class CMD_TRADE_PP_CONFIRMCS : ProtocolHead {
		public int m_dwOrderId;
		public int m_dwZoneId;
		public int m_dwRoleId;
		public int m_dwAmount;

		public CMD_TRADE_PP_CONFIRMCS() {
		}

		/// <summary>
		/// On entry buffersize is the space available in buffer. On return it is the whole message
		/// length, payload plus the 7 header bytes. Packing starts at startIndex + 7, so the header
		/// slot in front of the payload stays free until base.Encode fills it.
		/// </summary>
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			Protocol.TPackBuffer buf = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex+sizeof(ushort)+sizeof(byte)+sizeof(int));
			buf.PackInt(m_dwOrderId);
			buf.PackInt(m_dwZoneId);
			buf.PackInt(m_dwRoleId);
			buf.PackInt(m_dwAmount);
			// GetSize is used as the payload byte count. For example, a payload of 16 bytes gives
			// Len 23 and a returned buffersize of 23.
			buffersize = buf.GetSize();
			// Len is a ushort, so in an unchecked context a total above 65535 keeps only its low
			// 16 bits.
			Len = (ushort)(buffersize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int offset = sizeof(ushort)+sizeof(byte)+sizeof(int);
			buffersize += offset;
			// The header goes in last because Len is only known after the payload is packed. The
			// header's size, 7, is passed by ref as the length, with 0 as the start index.
			base.Encode(ref buffer, ref offset, 0);
		}
		/// <summary>
		/// Reads the payload from startIndex + 7 up to tailIndex in exactly the order Encode packed
		/// it, then rebuilds Len and decodes the header. The return value is the payload size only,
		/// without the 7 header bytes that Len and Encode's buffersize include.
		/// </summary>
		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer unpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int), tailIndex);
			m_dwOrderId = unpack.UnPackInt();
			m_dwZoneId = unpack.UnPackInt();
			m_dwRoleId = unpack.UnPackInt();
			m_dwAmount = unpack.UnPackInt();
			// iRealSize is what the unpacker reports as consumed after the header. It is returned
			// as is and also used to rebuild Len.
			int iRealSize = unpack.GetSize();
			Len = (ushort)(iRealSize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int headsize = sizeof(ushort) + sizeof(byte) + sizeof(int);
			// The header is decoded from index 0 with length 7, whatever startIndex the payload
			// was read from.
			base.Decode(ref buffer, 0, headsize);
			return iRealSize;
		}
	};

	/// <summary>
	/// IPAY order request from client to server. Its payload is a short byte count followed by the
	/// product id bytes.
	/// </summary>
	public class CMD_TRADE_IPAY_ORDERCS : ProtocolHead {
		/// <summary>
		/// Decode reads exactly this many bytes after the count. It must equal the number of bytes
		/// PackByteArray writes for m_szProductId, or the reader lands in the wrong place.
		/// </summary>
		public short m_szProductId_arraylen;
		public byte[] m_szProductId; // 产品ID

		public CMD_TRADE_IPAY_ORDERCS() {
		}

		/// <summary>
		/// Same framing as the other messages. Only the two payload writes differ.
		/// </summary>
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			Protocol.TPackBuffer buf = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex+sizeof(ushort)+sizeof(byte)+sizeof(int));
			buf.PackShort(m_szProductId_arraylen);
			buf.PackByteArray(ref m_szProductId);
			buffersize = buf.GetSize();
			Len = (ushort)(buffersize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int offset = sizeof(ushort)+sizeof(byte)+sizeof(int);
			buffersize += offset;
			base.Encode(ref buffer, ref offset, 0);
		}
		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer unpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int), tailIndex);
			// The count is read first and alone decides how many bytes the next call takes. A
			// negative count makes the new byte[] allocation throw OverflowException.
			m_szProductId_arraylen = unpack.UnPackShort();
			m_szProductId = new byte[m_szProductId_arraylen];
			m_szProductId = unpack.UnPackByteArray(m_szProductId_arraylen);
			int iRealSize = unpack.GetSize();
			Len = (ushort)(iRealSize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int headsize = sizeof(ushort) + sizeof(byte) + sizeof(int);
			base.Decode(ref buffer, 0, headsize);
			return iRealSize;
		}
	};

	/// <summary>
	/// IPAY order reply from server to client: order id, amount, request info bytes and product id.
	/// Each byte array is preceded by its own short count.
	/// </summary>
	public class CMD_TRADE_IPAY_ORDERSC : ProtocolHead {
		public short m_szOrderId_arraylen;
		public byte[] m_szOrderId; // 订单ID
		public int m_dwAmount;
		/// <summary>
		/// Count for the info bytes. Like the other counts, it must match what is packed after it,
		/// because the product id is read straight after those bytes.
		/// </summary>
		public short m_szInfo_arraylen;
		public byte[] m_szInfo; // 请求参数
		public short m_szProductId_arraylen;
		public byte[] m_szProductId; // 产品ID

		public CMD_TRADE_IPAY_ORDERSC() {
		}

		/// <summary>
		/// The sequence of Pack calls is the wire layout: order id, amount, info, product id.
		/// Moving any line changes the payload for every peer reading this message.
		/// </summary>
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			Protocol.TPackBuffer buf = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex+sizeof(ushort)+sizeof(byte)+sizeof(int));
			buf.PackShort(m_szOrderId_arraylen);
			buf.PackByteArray(ref m_szOrderId);
			buf.PackInt(m_dwAmount);
			buf.PackShort(m_szInfo_arraylen);
			buf.PackByteArray(ref m_szInfo);
			buf.PackShort(m_szProductId_arraylen);
			buf.PackByteArray(ref m_szProductId);
			buffersize = buf.GetSize();
			Len = (ushort)(buffersize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int offset = sizeof(ushort)+sizeof(byte)+sizeof(int);
			buffersize += offset;
			base.Encode(ref buffer, ref offset, 0);
		}
		/// <summary>
		/// Mirrors Encode call by call. A wrong order id count shifts the read of m_dwAmount and
		/// both later arrays, since nothing in the payload marks where a field starts.
		/// </summary>
		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer unpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int), tailIndex);
			m_szOrderId_arraylen = unpack.UnPackShort();
			m_szOrderId = new byte[m_szOrderId_arraylen];
			m_szOrderId = unpack.UnPackByteArray(m_szOrderId_arraylen);
			m_dwAmount = unpack.UnPackInt();
			m_szInfo_arraylen = unpack.UnPackShort();
			m_szInfo = new byte[m_szInfo_arraylen];
			m_szInfo = unpack.UnPackByteArray(m_szInfo_arraylen);
			m_szProductId_arraylen = unpack.UnPackShort();
			m_szProductId = new byte[m_szProductId_arraylen];
			m_szProductId = unpack.UnPackByteArray(m_szProductId_arraylen);
			int iRealSize = unpack.GetSize();
			Len = (ushort)(iRealSize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int headsize = sizeof(ushort) + sizeof(byte) + sizeof(int);
			base.Decode(ref buffer, 0, headsize);
			return iRealSize;
		}
	};

	/// <summary>
	/// IPAY confirmation from client to server. The two length-prefixed ids come first and the
	/// three integers after them, unlike the 360 and MELVERO order replies, where the integers sit
	/// between the ids.
	/// </summary>
	public class CMD_TRADE_IPAY_CONFIRMCS : ProtocolHead {
		/// <summary>
		/// The short count goes on the wire right before its array. Decode sizes the array from it,
		/// so the two fields have to be set together.
		/// </summary>
		public short m_szOrderId_arraylen;
		public byte[] m_szOrderId; // 订单ID
		public short m_szProductId_arraylen;
		public byte[] m_szProductId; // 产品ID
		public int m_dwZoneId;
		public int m_dwRoleId;
		public int m_dwAmount;

		public CMD_TRADE_IPAY_CONFIRMCS() {
		}

		/// <summary>
		/// Packs both counted ids before the three ints. A reader that expects the ints between the
		/// ids would take the product id count as part of the zone id.
		/// </summary>
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			Protocol.TPackBuffer buf = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex+sizeof(ushort)+sizeof(byte)+sizeof(int));
			buf.PackShort(m_szOrderId_arraylen);
			buf.PackByteArray(ref m_szOrderId);
			buf.PackShort(m_szProductId_arraylen);
			buf.PackByteArray(ref m_szProductId);
			buf.PackInt(m_dwZoneId);
			buf.PackInt(m_dwRoleId);
			buf.PackInt(m_dwAmount);
			buffersize = buf.GetSize();
			Len = (ushort)(buffersize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int offset = sizeof(ushort)+sizeof(byte)+sizeof(int);
			buffersize += offset;
			base.Encode(ref buffer, ref offset, 0);
		}
		/// <summary>
		/// Returns only the payload size. The three ints are read last, so a short order id or
		/// product id count pulls zone, role and amount from the wrong bytes.
		/// </summary>
		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer unpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int), tailIndex);
			m_szOrderId_arraylen = unpack.UnPackShort();
			m_szOrderId = new byte[m_szOrderId_arraylen];
			m_szOrderId = unpack.UnPackByteArray(m_szOrderId_arraylen);
			m_szProductId_arraylen = unpack.UnPackShort();
			m_szProductId = new byte[m_szProductId_arraylen];
			m_szProductId = unpack.UnPackByteArray(m_szProductId_arraylen);
			m_dwZoneId = unpack.UnPackInt();
			m_dwRoleId = unpack.UnPackInt();
			m_dwAmount = unpack.UnPackInt();
			int iRealSize = unpack.GetSize();
			Len = (ushort)(iRealSize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int headsize = sizeof(ushort) + sizeof(byte) + sizeof(int);
			base.Decode(ref buffer, 0, headsize);
			return iRealSize;
		}
	};

	/// <summary>
	/// Order request from client to server for the 360 channel. Its layout is identical to the IPAY
	/// and MELVERO requests: a single length-prefixed product id.
	/// </summary>
	public class CMD_TRADE_360_ORDERCS : ProtocolHead {
		/// <summary>
		/// Count of product id bytes. As in the IPAY request, it must equal the bytes PackByteArray
		/// writes for the array.
		/// </summary>
		public short m_szProductId_arraylen;
		public byte[] m_szProductId; // 产品ID

		public CMD_TRADE_360_ORDERCS() {
		}

		/// <summary>
		/// For equal field values the payload is identical to CMD_TRADE_IPAY_ORDERCS and
		/// CMD_TRADE_MELVERO_ORDERCS, so the payload alone does not show which channel sent it.
		/// </summary>
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			Protocol.TPackBuffer buf = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex+sizeof(ushort)+sizeof(byte)+sizeof(int));
			buf.PackShort(m_szProductId_arraylen);
			buf.PackByteArray(ref m_szProductId);
			buffersize = buf.GetSize();
			Len = (ushort)(buffersize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int offset = sizeof(ushort)+sizeof(byte)+sizeof(int);
			buffersize += offset;
			base.Encode(ref buffer, ref offset, 0);
		}
		/// <summary>
		/// Decodes the single counted product id. It returns the payload size, and Len adds the 7
		/// header bytes.
		/// </summary>
		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer unpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int), tailIndex);
			m_szProductId_arraylen = unpack.UnPackShort();
			m_szProductId = new byte[m_szProductId_arraylen];
			m_szProductId = unpack.UnPackByteArray(m_szProductId_arraylen);
			int iRealSize = unpack.GetSize();
			Len = (ushort)(iRealSize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int headsize = sizeof(ushort) + sizeof(byte) + sizeof(int);
			base.Decode(ref buffer, 0, headsize);
			return iRealSize;
		}
	};

	/// <summary>
	/// 360 order reply from server to client. The three ints sit between the order id and the
	/// product id.
	/// </summary>
	public class CMD_TRADE_360_ORDERSC : ProtocolHead {
		public short m_szOrderId_arraylen;
		public byte[] m_szOrderId; // 订单ID
		public int m_dwZoneId;
		public int m_dwRoleId;
		public int m_dwAmount;
		public short m_szProductId_arraylen;
		public byte[] m_szProductId; // 产品ID

		public CMD_TRADE_360_ORDERSC() {
		}

		/// <summary>
		/// Because the ints follow the order id bytes, the order id count decides where they start.
		/// With a count of 5, Decode takes 5 bytes for the order id before it reads the zone id.
		/// </summary>
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			Protocol.TPackBuffer buf = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex+sizeof(ushort)+sizeof(byte)+sizeof(int));
			buf.PackShort(m_szOrderId_arraylen);
			buf.PackByteArray(ref m_szOrderId);
			buf.PackInt(m_dwZoneId);
			buf.PackInt(m_dwRoleId);
			buf.PackInt(m_dwAmount);
			buf.PackShort(m_szProductId_arraylen);
			buf.PackByteArray(ref m_szProductId);
			buffersize = buf.GetSize();
			Len = (ushort)(buffersize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int offset = sizeof(ushort)+sizeof(byte)+sizeof(int);
			buffersize += offset;
			base.Encode(ref buffer, ref offset, 0);
		}
		/// <summary>
		/// Reads fields in the same sequence as Encode. The product id count is read only after
		/// amount, so it depends on every earlier count being right.
		/// </summary>
		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer unpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int), tailIndex);
			m_szOrderId_arraylen = unpack.UnPackShort();
			m_szOrderId = new byte[m_szOrderId_arraylen];
			m_szOrderId = unpack.UnPackByteArray(m_szOrderId_arraylen);
			m_dwZoneId = unpack.UnPackInt();
			m_dwRoleId = unpack.UnPackInt();
			m_dwAmount = unpack.UnPackInt();
			m_szProductId_arraylen = unpack.UnPackShort();
			m_szProductId = new byte[m_szProductId_arraylen];
			m_szProductId = unpack.UnPackByteArray(m_szProductId_arraylen);
			int iRealSize = unpack.GetSize();
			Len = (ushort)(iRealSize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int headsize = sizeof(ushort) + sizeof(byte) + sizeof(int);
			base.Decode(ref buffer, 0, headsize);
			return iRealSize;
		}
	};

	/// <summary>
	/// 360 confirmation from client to server, with the same layout as the IPAY and MELVERO
	/// confirmations: both ids first, then zone, role and amount.
	/// </summary>
	public class CMD_TRADE_360_CONFIRMCS : ProtocolHead {
		/// <summary>
		/// Count for the order id, which is the first field of the payload. Decode allocates the
		/// order id array from this value.
		/// </summary>
		public short m_szOrderId_arraylen;
		public byte[] m_szOrderId; // 订单ID
		public short m_szProductId_arraylen;
		public byte[] m_szProductId; // 产品ID
		public int m_dwZoneId;
		public int m_dwRoleId;
		public int m_dwAmount;

		public CMD_TRADE_360_CONFIRMCS() {
		}

		/// <summary>
		/// Packs both counted ids first, then zone, role and amount. This is byte for byte the same
		/// order as the IPAY and MELVERO confirmations.
		/// </summary>
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			Protocol.TPackBuffer buf = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex+sizeof(ushort)+sizeof(byte)+sizeof(int));
			buf.PackShort(m_szOrderId_arraylen);
			buf.PackByteArray(ref m_szOrderId);
			buf.PackShort(m_szProductId_arraylen);
			buf.PackByteArray(ref m_szProductId);
			buf.PackInt(m_dwZoneId);
			buf.PackInt(m_dwRoleId);
			buf.PackInt(m_dwAmount);
			buffersize = buf.GetSize();
			Len = (ushort)(buffersize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int offset = sizeof(ushort)+sizeof(byte)+sizeof(int);
			buffersize += offset;
			base.Encode(ref buffer, ref offset, 0);
		}
		/// <summary>
		/// Reads ids, then the three ints. It returns the payload size and leaves the header to
		/// base.Decode at index 0.
		/// </summary>
		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer unpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int), tailIndex);
			m_szOrderId_arraylen = unpack.UnPackShort();
			m_szOrderId = new byte[m_szOrderId_arraylen];
			m_szOrderId = unpack.UnPackByteArray(m_szOrderId_arraylen);
			m_szProductId_arraylen = unpack.UnPackShort();
			m_szProductId = new byte[m_szProductId_arraylen];
			m_szProductId = unpack.UnPackByteArray(m_szProductId_arraylen);
			m_dwZoneId = unpack.UnPackInt();
			m_dwRoleId = unpack.UnPackInt();
			m_dwAmount = unpack.UnPackInt();
			int iRealSize = unpack.GetSize();
			Len = (ushort)(iRealSize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int headsize = sizeof(ushort) + sizeof(byte) + sizeof(int);
			base.Decode(ref buffer, 0, headsize);
			return iRealSize;
		}
	};

	/// <summary>
	/// Order request from client to server for the MELVERO channel: one length-prefixed product id,
	/// the same layout as the other channel requests.
	/// </summary>
	public class CMD_TRADE_MELVERO_ORDERCS : ProtocolHead {
		/// <summary>
		/// Count of product id bytes, the only payload field besides the bytes themselves.
		/// </summary>
		public short m_szProductId_arraylen;
		public byte[] m_szProductId; // 产品ID

		public CMD_TRADE_MELVERO_ORDERCS() {
		}

		/// <summary>
		/// Same layout as the IPAY and 360 order requests. buffersize goes in as capacity and comes
		/// back as payload plus 7.
		/// </summary>
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			Protocol.TPackBuffer buf = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex+sizeof(ushort)+sizeof(byte)+sizeof(int));
			buf.PackShort(m_szProductId_arraylen);
			buf.PackByteArray(ref m_szProductId);
			buffersize = buf.GetSize();
			Len = (ushort)(buffersize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int offset = sizeof(ushort)+sizeof(byte)+sizeof(int);
			buffersize += offset;
			base.Encode(ref buffer, ref offset, 0);
		}
		/// <summary>
		/// Decodes one counted byte array. A negative count from the wire throws when the array is
		/// allocated.
		/// </summary>
		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer unpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int), tailIndex);
			m_szProductId_arraylen = unpack.UnPackShort();
			m_szProductId = new byte[m_szProductId_arraylen];
			m_szProductId = unpack.UnPackByteArray(m_szProductId_arraylen);
			int iRealSize = unpack.GetSize();
			Len = (ushort)(iRealSize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int headsize = sizeof(ushort) + sizeof(byte) + sizeof(int);
			base.Decode(ref buffer, 0, headsize);
			return iRealSize;
		}
	};

	/// <summary>
	/// Order reply from server to client for MELVERO, with the same layout as the 360 reply: order
	/// id, zone, role, amount, product id.
	/// </summary>
	public class CMD_TRADE_MELVERO_ORDERSC : ProtocolHead {
		/// <summary>
		/// Order id count for the reply. Zone, role and amount are read right after that many
		/// bytes.
		/// </summary>
		public short m_szOrderId_arraylen;
		public byte[] m_szOrderId; // 订单ID
		public int m_dwZoneId;
		public int m_dwRoleId;
		public int m_dwAmount;
		public short m_szProductId_arraylen;
		public byte[] m_szProductId; // 产品ID

		public CMD_TRADE_MELVERO_ORDERSC() {
		}

		/// <summary>
		/// Writes order id, zone, role, amount, then product id. Moving the product id before the
		/// ints would break agreement with this class's Decode and with the 360 reply layout.
		/// </summary>
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			Protocol.TPackBuffer buf = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex+sizeof(ushort)+sizeof(byte)+sizeof(int));
			buf.PackShort(m_szOrderId_arraylen);
			buf.PackByteArray(ref m_szOrderId);
			buf.PackInt(m_dwZoneId);
			buf.PackInt(m_dwRoleId);
			buf.PackInt(m_dwAmount);
			buf.PackShort(m_szProductId_arraylen);
			buf.PackByteArray(ref m_szProductId);
			buffersize = buf.GetSize();
			Len = (ushort)(buffersize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int offset = sizeof(ushort)+sizeof(byte)+sizeof(int);
			buffersize += offset;
			base.Encode(ref buffer, ref offset, 0);
		}
		/// <summary>
		/// Rebuilds all five logical fields in packing order, then Len. It returns the payload size
		/// without the header.
		/// </summary>
		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer unpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int), tailIndex);
			m_szOrderId_arraylen = unpack.UnPackShort();
			m_szOrderId = new byte[m_szOrderId_arraylen];
			m_szOrderId = unpack.UnPackByteArray(m_szOrderId_arraylen);
			m_dwZoneId = unpack.UnPackInt();
			m_dwRoleId = unpack.UnPackInt();
			m_dwAmount = unpack.UnPackInt();
			m_szProductId_arraylen = unpack.UnPackShort();
			m_szProductId = new byte[m_szProductId_arraylen];
			m_szProductId = unpack.UnPackByteArray(m_szProductId_arraylen);
			int iRealSize = unpack.GetSize();
			Len = (ushort)(iRealSize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int headsize = sizeof(ushort) + sizeof(byte) + sizeof(int);
			base.Decode(ref buffer, 0, headsize);
			return iRealSize;
		}
	};

	/// <summary>
	/// MELVERO confirmation from client to server: order id, product id, zone, role, amount.
	/// </summary>
	public class CMD_TRADE_MELVERO_CONFIRMCS : ProtocolHead {
		/// <summary>
		/// First count in the payload. Decode uses it before anything else, so it frames every
		/// later field.
		/// </summary>
		public short m_szOrderId_arraylen;
		public byte[] m_szOrderId; // 订单ID
		public short m_szProductId_arraylen;
		public byte[] m_szProductId; // 产品ID
		public int m_dwZoneId;
		public int m_dwRoleId;
		public int m_dwAmount;

		public CMD_TRADE_MELVERO_CONFIRMCS() {
		}

		/// <summary>
		/// Both counted ids precede the ints, the layout all three confirmation classes in this
		/// group share.
		/// </summary>
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			Protocol.TPackBuffer buf = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex+sizeof(ushort)+sizeof(byte)+sizeof(int));
			buf.PackShort(m_szOrderId_arraylen);
			buf.PackByteArray(ref m_szOrderId);
			buf.PackShort(m_szProductId_arraylen);
			buf.PackByteArray(ref m_szProductId);
			buf.PackInt(m_dwZoneId);
			buf.PackInt(m_dwRoleId);
			buf.PackInt(m_dwAmount);
			buffersize = buf.GetSize();
			Len = (ushort)(buffersize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int offset = sizeof(ushort)+sizeof(byte)+sizeof(int);
			buffersize += offset;
			base.Encode(ref buffer, ref offset, 0);
		}
		/// <summary>
		/// Decodes ids, then zone, role and amount. The return value excludes the 7 header bytes.
		/// </summary>
		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer unpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int), tailIndex);
			m_szOrderId_arraylen = unpack.UnPackShort();
			m_szOrderId = new byte[m_szOrderId_arraylen];
			m_szOrderId = unpack.UnPackByteArray(m_szOrderId_arraylen);
			m_szProductId_arraylen = unpack.UnPackShort();
			m_szProductId = new byte[m_szProductId_arraylen];
			m_szProductId = unpack.UnPackByteArray(m_szProductId_arraylen);
			m_dwZoneId = unpack.UnPackInt();
			m_dwRoleId = unpack.UnPackInt();
			m_dwAmount = unpack.UnPackInt();
			int iRealSize = unpack.GetSize();
			Len = (ushort)(iRealSize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int headsize = sizeof(ushort) + sizeof(byte) + sizeof(int);
			base.Decode(ref buffer, 0, headsize);
			return iRealSize;
		}
	};

	/// <summary>
	/// Server-to-client message with wallet items grouped by currency, thirteen groups from USD to
	/// VND. Each group is a short count followed by that many MOLItem records, and MOLItem encodes
	/// and decodes each record itself.
	/// </summary>
	public class CMD_TRADE_MOL_WALLET_INFOSC : ProtocolHead {
		/// <summary>
		/// Each count is the loop bound for its array in Encode, so the array needs at least that
		/// many entries. A null array works only when its count is zero or negative, because then
		/// the loop body never runs.
		/// </summary>
		public short m_oMolWalletItemsUSD_arraylen;
		public MOLItem[] m_oMolWalletItemsUSD; // 钱包信息列表-USD
		public short m_oMolWalletItemsMYR_arraylen;
		public MOLItem[] m_oMolWalletItemsMYR; // 钱包信息列表-MYR
		public short m_oMolWalletItemsAUD_arraylen;
		public MOLItem[] m_oMolWalletItemsAUD; // 钱包信息列表-AUD
		public short m_oMolWalletItemsBRL_arraylen;
		public MOLItem[] m_oMolWalletItemsBRL; // 钱包信息列表-BRL
		public short m_oMolWalletItemsKHR_arraylen;
		public MOLItem[] m_oMolWalletItemsKHR; // 钱包信息列表-KHR
		public short m_oMolWalletItemsTHB_arraylen;
		public MOLItem[] m_oMolWalletItemsTHB; // 钱包信息列表-THB
		public short m_oMolWalletItemsSGD_arraylen;
		public MOLItem[] m_oMolWalletItemsSGD; // 钱包信息列表-SGD
		public short m_oMolWalletItemsINR_arraylen;
		public MOLItem[] m_oMolWalletItemsINR; // 钱包信息列表-INR
		public short m_oMolWalletItemsIDR_arraylen;
		public MOLItem[] m_oMolWalletItemsIDR; // 钱包信息列表-IDR
		public short m_oMolWalletItemsNZD_arraylen;
		public MOLItem[] m_oMolWalletItemsNZD; // 钱包信息列表-NZD
		public short m_oMolWalletItemsPHP_arraylen;
		public MOLItem[] m_oMolWalletItemsPHP; // 钱包信息列表-PHP
		public short m_oMolWalletItemsTWD_arraylen;
		public MOLItem[] m_oMolWalletItemsTWD; // 钱包信息列表-TWD
		public short m_oMolWalletItemsVND_arraylen;
		public MOLItem[] m_oMolWalletItemsVND; // 钱包信息列表-VND
		public CMD_TRADE_MOL_WALLET_INFOSC() {
		}

		/// <summary>
		/// The incoming buffersize is read inside every item loop as the buffer's capacity. It is
		/// only replaced by the message length after all thirteen groups are packed.
		/// </summary>
		public override void Encode(ref byte[] buffer, ref int buffersize, int startIndex) {
			Protocol.TPackBuffer buf = new Protocol.TPackBuffer(ref buffer, buffersize, startIndex+sizeof(ushort)+sizeof(byte)+sizeof(int));
			buf.PackShort(m_oMolWalletItemsUSD_arraylen);
			for (int i=0; i<m_oMolWalletItemsUSD_arraylen; ++i) {
				MOLItem value = m_oMolWalletItemsUSD[i];
				// Each item writes itself straight into buffer at the packer's absolute position
				// and gets the room left as its size. For example, with a capacity of 1024 and the
				// packer at 40, the item is offered 984 bytes.
				int iCurrentPos = buf.GetCurrentPosition();
				int iRemainLen = buffersize - iCurrentPos;
				value.Encode(ref buffer, ref iRemainLen, iCurrentPos);
				// Whatever the item's Encode leaves in iRemainLen is passed to SetPointOffset,
				// which moves the packer past the item before the next item or count is packed.
				buf.SetPointOffset(iRemainLen);
			}
			// The next group's count follows directly after the last USD item. Groups carry no
			// tags, so this fixed currency order is the only thing Decode relies on to tell them
			// apart.
			buf.PackShort(m_oMolWalletItemsMYR_arraylen);
			for (int i=0; i<m_oMolWalletItemsMYR_arraylen; ++i) {
				MOLItem value = m_oMolWalletItemsMYR[i];
				int iCurrentPos = buf.GetCurrentPosition();
				int iRemainLen = buffersize - iCurrentPos;
				value.Encode(ref buffer, ref iRemainLen, iCurrentPos);
				buf.SetPointOffset(iRemainLen);
			}
			buf.PackShort(m_oMolWalletItemsAUD_arraylen);
			for (int i=0; i<m_oMolWalletItemsAUD_arraylen; ++i) {
				MOLItem value = m_oMolWalletItemsAUD[i];
				int iCurrentPos = buf.GetCurrentPosition();
				int iRemainLen = buffersize - iCurrentPos;
				value.Encode(ref buffer, ref iRemainLen, iCurrentPos);
				buf.SetPointOffset(iRemainLen);
			}
			// Same count-then-items step for BRL. Every group repeats it, so a change to one
			// loop's advance logic has to be made in all thirteen.
			buf.PackShort(m_oMolWalletItemsBRL_arraylen);
			for (int i=0; i<m_oMolWalletItemsBRL_arraylen; ++i) {
				MOLItem value = m_oMolWalletItemsBRL[i];
				int iCurrentPos = buf.GetCurrentPosition();
				int iRemainLen = buffersize - iCurrentPos;
				value.Encode(ref buffer, ref iRemainLen, iCurrentPos);
				buf.SetPointOffset(iRemainLen);
			}
			buf.PackShort(m_oMolWalletItemsKHR_arraylen);
			for (int i=0; i<m_oMolWalletItemsKHR_arraylen; ++i) {
				MOLItem value = m_oMolWalletItemsKHR[i];
				int iCurrentPos = buf.GetCurrentPosition();
				int iRemainLen = buffersize - iCurrentPos;
				value.Encode(ref buffer, ref iRemainLen, iCurrentPos);
				buf.SetPointOffset(iRemainLen);
			}
			buf.PackShort(m_oMolWalletItemsTHB_arraylen);
			for (int i=0; i<m_oMolWalletItemsTHB_arraylen; ++i) {
				MOLItem value = m_oMolWalletItemsTHB[i];
				int iCurrentPos = buf.GetCurrentPosition();
				int iRemainLen = buffersize - iCurrentPos;
				value.Encode(ref buffer, ref iRemainLen, iCurrentPos);
				buf.SetPointOffset(iRemainLen);
			}
			buf.PackShort(m_oMolWalletItemsSGD_arraylen);
			for (int i=0; i<m_oMolWalletItemsSGD_arraylen; ++i) {
				MOLItem value = m_oMolWalletItemsSGD[i];
				int iCurrentPos = buf.GetCurrentPosition();
				int iRemainLen = buffersize - iCurrentPos;
				value.Encode(ref buffer, ref iRemainLen, iCurrentPos);
				buf.SetPointOffset(iRemainLen);
			}
			buf.PackShort(m_oMolWalletItemsINR_arraylen);
			for (int i=0; i<m_oMolWalletItemsINR_arraylen; ++i) {
				MOLItem value = m_oMolWalletItemsINR[i];
				int iCurrentPos = buf.GetCurrentPosition();
				int iRemainLen = buffersize - iCurrentPos;
				value.Encode(ref buffer, ref iRemainLen, iCurrentPos);
				buf.SetPointOffset(iRemainLen);
			}
			buf.PackShort(m_oMolWalletItemsIDR_arraylen);
			for (int i=0; i<m_oMolWalletItemsIDR_arraylen; ++i) {
				MOLItem value = m_oMolWalletItemsIDR[i];
				int iCurrentPos = buf.GetCurrentPosition();
				int iRemainLen = buffersize - iCurrentPos;
				value.Encode(ref buffer, ref iRemainLen, iCurrentPos);
				buf.SetPointOffset(iRemainLen);
			}
			buf.PackShort(m_oMolWalletItemsNZD_arraylen);
			for (int i=0; i<m_oMolWalletItemsNZD_arraylen; ++i) {
				MOLItem value = m_oMolWalletItemsNZD[i];
				int iCurrentPos = buf.GetCurrentPosition();
				int iRemainLen = buffersize - iCurrentPos;
				value.Encode(ref buffer, ref iRemainLen, iCurrentPos);
				buf.SetPointOffset(iRemainLen);
			}
			buf.PackShort(m_oMolWalletItemsPHP_arraylen);
			for (int i=0; i<m_oMolWalletItemsPHP_arraylen; ++i) {
				MOLItem value = m_oMolWalletItemsPHP[i];
				int iCurrentPos = buf.GetCurrentPosition();
				int iRemainLen = buffersize - iCurrentPos;
				value.Encode(ref buffer, ref iRemainLen, iCurrentPos);
				buf.SetPointOffset(iRemainLen);
			}
			buf.PackShort(m_oMolWalletItemsTWD_arraylen);
			for (int i=0; i<m_oMolWalletItemsTWD_arraylen; ++i) {
				MOLItem value = m_oMolWalletItemsTWD[i];
				int iCurrentPos = buf.GetCurrentPosition();
				int iRemainLen = buffersize - iCurrentPos;
				value.Encode(ref buffer, ref iRemainLen, iCurrentPos);
				buf.SetPointOffset(iRemainLen);
			}
			// VND is the last group. Nothing marks the end of the list except this final count and
			// its items.
			buf.PackShort(m_oMolWalletItemsVND_arraylen);
			for (int i=0; i<m_oMolWalletItemsVND_arraylen; ++i) {
				MOLItem value = m_oMolWalletItemsVND[i];
				int iCurrentPos = buf.GetCurrentPosition();
				int iRemainLen = buffersize - iCurrentPos;
				value.Encode(ref buffer, ref iRemainLen, iCurrentPos);
				buf.SetPointOffset(iRemainLen);
			}
			// Len and the returned buffersize are derived as in the simpler messages, once the
			// last group has been packed.
			buffersize = buf.GetSize();
			Len = (ushort)(buffersize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int offset = sizeof(ushort)+sizeof(byte)+sizeof(int);
			buffersize += offset;
			base.Encode(ref buffer, ref offset, 0);
		}
		/// <summary>
		/// Reads the thirteen groups in Encode's currency order. Each group gets a new array sized
		/// by the count just read, so a decode never reuses arrays from an earlier message.
		/// </summary>
		public override int Decode(ref byte[] buffer, int startIndex, int tailIndex) {
			Protocol.TUnpackBuffer unpack = new Protocol.TUnpackBuffer(ref buffer, startIndex + sizeof(ushort) + sizeof(byte) + sizeof(int), tailIndex);
			m_oMolWalletItemsUSD_arraylen = unpack.UnPackShort();
			// A negative count throws on allocation. A count of zero gives an empty array and
			// skips straight to the next currency's count.
			m_oMolWalletItemsUSD = new MOLItem[m_oMolWalletItemsUSD_arraylen];			for (int i=0; i<m_oMolWalletItemsUSD_arraylen; ++i) {
				int iCurrentPos = unpack.GetCurrentPosition();
				MOLItem value = new MOLItem();
				// Each item decodes from the unpacker's current position with the whole message's
				// tailIndex as its limit. Its return value is the amount SetPointOffset advances
				// the unpacker, so the next item starts where this one ended.
				int iRemain = value.Decode(ref buffer, iCurrentPos, tailIndex);
				unpack.SetPointOffset(iRemain);
				m_oMolWalletItemsUSD[i] = value;
			}
			m_oMolWalletItemsMYR_arraylen = unpack.UnPackShort();
			m_oMolWalletItemsMYR = new MOLItem[m_oMolWalletItemsMYR_arraylen];			for (int i=0; i<m_oMolWalletItemsMYR_arraylen; ++i) {
				int iCurrentPos = unpack.GetCurrentPosition();
				MOLItem value = new MOLItem();
				int iRemain = value.Decode(ref buffer, iCurrentPos, tailIndex);
				unpack.SetPointOffset(iRemain);
				m_oMolWalletItemsMYR[i] = value;
			}
			m_oMolWalletItemsAUD_arraylen = unpack.UnPackShort();
			m_oMolWalletItemsAUD = new MOLItem[m_oMolWalletItemsAUD_arraylen];			for (int i=0; i<m_oMolWalletItemsAUD_arraylen; ++i) {
				int iCurrentPos = unpack.GetCurrentPosition();
				MOLItem value = new MOLItem();
				int iRemain = value.Decode(ref buffer, iCurrentPos, tailIndex);
				unpack.SetPointOffset(iRemain);
				m_oMolWalletItemsAUD[i] = value;
			}
			m_oMolWalletItemsBRL_arraylen = unpack.UnPackShort();
			m_oMolWalletItemsBRL = new MOLItem[m_oMolWalletItemsBRL_arraylen];			for (int i=0; i<m_oMolWalletItemsBRL_arraylen; ++i) {
				int iCurrentPos = unpack.GetCurrentPosition();
				MOLItem value = new MOLItem();
				int iRemain = value.Decode(ref buffer, iCurrentPos, tailIndex);
				unpack.SetPointOffset(iRemain);
				m_oMolWalletItemsBRL[i] = value;
			}
			// KHR follows the same pattern. If any earlier item reports the wrong size, this count
			// and all later groups are read from misaligned bytes.
			m_oMolWalletItemsKHR_arraylen = unpack.UnPackShort();
			m_oMolWalletItemsKHR = new MOLItem[m_oMolWalletItemsKHR_arraylen];			for (int i=0; i<m_oMolWalletItemsKHR_arraylen; ++i) {
				int iCurrentPos = unpack.GetCurrentPosition();
				MOLItem value = new MOLItem();
				int iRemain = value.Decode(ref buffer, iCurrentPos, tailIndex);
				unpack.SetPointOffset(iRemain);
				m_oMolWalletItemsKHR[i] = value;
			}
			m_oMolWalletItemsTHB_arraylen = unpack.UnPackShort();
			m_oMolWalletItemsTHB = new MOLItem[m_oMolWalletItemsTHB_arraylen];			for (int i=0; i<m_oMolWalletItemsTHB_arraylen; ++i) {
				int iCurrentPos = unpack.GetCurrentPosition();
				MOLItem value = new MOLItem();
				int iRemain = value.Decode(ref buffer, iCurrentPos, tailIndex);
				unpack.SetPointOffset(iRemain);
				m_oMolWalletItemsTHB[i] = value;
			}
			m_oMolWalletItemsSGD_arraylen = unpack.UnPackShort();
			m_oMolWalletItemsSGD = new MOLItem[m_oMolWalletItemsSGD_arraylen];			for (int i=0; i<m_oMolWalletItemsSGD_arraylen; ++i) {
				int iCurrentPos = unpack.GetCurrentPosition();
				MOLItem value = new MOLItem();
				int iRemain = value.Decode(ref buffer, iCurrentPos, tailIndex);
				unpack.SetPointOffset(iRemain);
				m_oMolWalletItemsSGD[i] = value;
			}
			m_oMolWalletItemsINR_arraylen = unpack.UnPackShort();
			m_oMolWalletItemsINR = new MOLItem[m_oMolWalletItemsINR_arraylen];			for (int i=0; i<m_oMolWalletItemsINR_arraylen; ++i) {
				int iCurrentPos = unpack.GetCurrentPosition();
				MOLItem value = new MOLItem();
				int iRemain = value.Decode(ref buffer, iCurrentPos, tailIndex);
				unpack.SetPointOffset(iRemain);
				m_oMolWalletItemsINR[i] = value;
			}
			m_oMolWalletItemsIDR_arraylen = unpack.UnPackShort();
			m_oMolWalletItemsIDR = new MOLItem[m_oMolWalletItemsIDR_arraylen];			for (int i=0; i<m_oMolWalletItemsIDR_arraylen; ++i) {
				int iCurrentPos = unpack.GetCurrentPosition();
				MOLItem value = new MOLItem();
				int iRemain = value.Decode(ref buffer, iCurrentPos, tailIndex);
				unpack.SetPointOffset(iRemain);
				m_oMolWalletItemsIDR[i] = value;
			}
			m_oMolWalletItemsNZD_arraylen = unpack.UnPackShort();
			m_oMolWalletItemsNZD = new MOLItem[m_oMolWalletItemsNZD_arraylen];			for (int i=0; i<m_oMolWalletItemsNZD_arraylen; ++i) {
				int iCurrentPos = unpack.GetCurrentPosition();
				MOLItem value = new MOLItem();
				int iRemain = value.Decode(ref buffer, iCurrentPos, tailIndex);
				unpack.SetPointOffset(iRemain);
				m_oMolWalletItemsNZD[i] = value;
			}
			m_oMolWalletItemsPHP_arraylen = unpack.UnPackShort();
			m_oMolWalletItemsPHP = new MOLItem[m_oMolWalletItemsPHP_arraylen];			for (int i=0; i<m_oMolWalletItemsPHP_arraylen; ++i) {
				int iCurrentPos = unpack.GetCurrentPosition();
				MOLItem value = new MOLItem();
				int iRemain = value.Decode(ref buffer, iCurrentPos, tailIndex);
				unpack.SetPointOffset(iRemain);
				m_oMolWalletItemsPHP[i] = value;
			}
			m_oMolWalletItemsTWD_arraylen = unpack.UnPackShort();
			m_oMolWalletItemsTWD = new MOLItem[m_oMolWalletItemsTWD_arraylen];			for (int i=0; i<m_oMolWalletItemsTWD_arraylen; ++i) {
				int iCurrentPos = unpack.GetCurrentPosition();
				MOLItem value = new MOLItem();
				int iRemain = value.Decode(ref buffer, iCurrentPos, tailIndex);
				unpack.SetPointOffset(iRemain);
				m_oMolWalletItemsTWD[i] = value;
			}
			// Last group read. After this loop the unpacker has passed every count and nested item
			// in the payload.
			m_oMolWalletItemsVND_arraylen = unpack.UnPackShort();
			m_oMolWalletItemsVND = new MOLItem[m_oMolWalletItemsVND_arraylen];			for (int i=0; i<m_oMolWalletItemsVND_arraylen; ++i) {
				int iCurrentPos = unpack.GetCurrentPosition();
				MOLItem value = new MOLItem();
				int iRemain = value.Decode(ref buffer, iCurrentPos, tailIndex);
				unpack.SetPointOffset(iRemain);
				m_oMolWalletItemsVND[i] = value;
			}
			// Len adds the 7 header bytes to the payload size, and the header is decoded from
			// index 0 after the payload, as in every other message here.
			int iRealSize = unpack.GetSize();
			Len = (ushort)(iRealSize + sizeof(ushort) + sizeof(byte) + sizeof(int));
			int headsize = sizeof(ushort) + sizeof(byte) + sizeof(int);
			base.Decode(ref buffer, 0, headsize);
			return iRealSize;
		}
	};
};
