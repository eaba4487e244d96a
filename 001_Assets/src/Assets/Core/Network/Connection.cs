/*
 * Runs a framed TCP client. A background thread cuts the byte stream into whole messages by their
 * two-byte length and queues them. Update drains that queue on the calling thread and passes each
 * message to the delegates registered for its command id. SendMsg encodes a message and writes it
 * under a lock.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using CProto;
using UnityEngine;

namespace Assets.Core.Network
{
    /// <summary>
    /// A TCP connection carrying messages framed by ProtocolHead. The socket thread queues each
    /// whole message it receives; Update, called on the game's frame, hands them to the handlers
    /// registered for their command id.
    /// </summary>
    public class Connection
    {
        /// <summary>
        /// The length prefix is a ushort, so no message is longer than 65535 bytes.
        /// </summary>
        private const int MaxMessageSize = ushort.MaxValue;

        private TcpClient _client;
        private NetworkStream _stream;
        private Thread _receiveThread;
        private readonly ConcurrentQueue<byte[]> _received = new ConcurrentQueue<byte[]>();
        private readonly Dictionary<UInt16, PkgMsgEventHandler> _handlers = new Dictionary<UInt16, PkgMsgEventHandler>();
        private readonly object _sendLock = new object();

        public bool Connected
        {
            get { return _client != null && _client.Connected; }
        }

        public void Connect(string host, int port)
        {
            // Any earlier socket is closed first, and its thread ends when its read fails.
            Close();
            _client = new TcpClient();
            _client.NoDelay = true;
            _client.Connect(host, port);
            _stream = _client.GetStream();
            _receiveThread = new Thread(Receive);
            _receiveThread.IsBackground = true;
            // The thread gets this stream as its argument, so it keeps its own stream even after
            // Close or a new Connect resets the fields.
            _receiveThread.Start(_stream);
        }

        public void Close()
        {
            if (_client == null)
                return;
            _client.Close();
            _client = null;
            _stream = null;
        }

        public void RegisterMsg(UInt16 cmd, PkgMsgEventHandler handler)
        {
            PkgMsgEventHandler handlers;
            _handlers.TryGetValue(cmd, out handlers);
            // null + handler is just handler, so the first registration needs no special case.
            // Registering the same handler twice makes it run twice.
            _handlers[cmd] = handlers + handler;
        }

        public void UnregisterMsg(UInt16 cmd, PkgMsgEventHandler handler)
        {
            PkgMsgEventHandler handlers;
            if (!_handlers.TryGetValue(cmd, out handlers))
                return;
            handlers -= handler;
            if (handlers == null)
                _handlers.Remove(cmd);
            else
                _handlers[cmd] = handlers;
        }

        public void SendMsg(ProtocolHead msg)
        {
            if (!Connected)
            {
                Debug.LogError("SendMsg " + msg.GetType().Name + ": not connected.");
                return;
            }
            byte[] buffer = new byte[MaxMessageSize];
            int size = buffer.Length;
            // Encode is given the buffer's capacity in size, and only the first size bytes it
            // leaves are sent.
            msg.Encode(ref buffer, ref size, 0);
            // The lock keeps sends from several threads from interleaving their bytes.
            lock (_sendLock)
            {
                _stream.Write(buffer, 0, size);
            }
        }

        /// <summary>
        /// Call this from the game thread each frame, because handlers run here. Messages with no
        /// registered handler are dropped.
        /// </summary>
        public void Update()
        {
            byte[] data;
            while (_received.TryDequeue(out data))
            {
                ProtocolHead head = new ProtocolHead();
                head.Decode(ref data, 0, data.Length);
                PkgMsgEventHandler handlers;
                if (_handlers.TryGetValue((UInt16)head.Cmd, out handlers))
                    handlers(ref data, data.Length);
            }
        }

        private void Receive(object state)
        {
            NetworkStream stream = (NetworkStream)state;
            // The buffer holds twice the largest message, so an unfinished message kept from the
            // last read still leaves room for a full read.
            byte[] pending = new byte[MaxMessageSize * 2];
            int count = 0;
            try
            {
                while (true)
                {
                    int read = stream.Read(pending, count, pending.Length - count);
                    if (read <= 0)
                        break;
                    count += read;
                    int offset = 0;
                    while (count - offset >= sizeof(ushort))
                    {
                        // The length counts the whole message, prefix included. Example: with 10
                        // bytes buffered and a length of 6, one 6-byte message is queued; if the
                        // next length reads 8, the remaining 4 bytes wait for more data.
                        int len = BinaryPrimitives.ReadUInt16LittleEndian(pending.AsSpan(offset));
                        // A length below the header size cannot be a message, and the exception
                        // ends the thread.
                        if (len < ProtocolHead.Size)
                            throw new IOException("Bad message length " + len);
                        if (count - offset < len)
                            break;
                        byte[] message = new byte[len];
                        Buffer.BlockCopy(pending, offset, message, 0, len);
                        _received.Enqueue(message);
                        offset += len;
                    }
                    // Leftover bytes of an unfinished message move to the front for the next read.
                    Buffer.BlockCopy(pending, offset, pending, 0, count - offset);
                    count -= offset;
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            stream.Close();
        }
    }
}
