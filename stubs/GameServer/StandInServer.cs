// Stands in for the game server: accepts clients on 127.0.0.1, reads messages framed by
// CProto.ProtocolHead, prints each request (message class and fields) and sends back the
// messages that the replies JSON lists for that request's class, encoded with the game's own
// CProto classes. Replies JSON: { "onConnect": [msg...], "CMD_XCS": [msg...], "<cmd number>": [msg...] }
// where msg is { "class": "CMD_XSC", "cmd": optional number, "fields": { field: value } }. A request's
// value may instead list such lists: the N-th request of that class gets the N-th list, the last
// one after that. Push sends messages to the connected clients at once, as a server's own news.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using CProto;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
    public class StandInServer : IDisposable
    {
        private readonly TcpListener _listener;
        private readonly JObject _replies;
        private readonly TextWriter _log;
        private readonly List<TcpClient> _clients = new List<TcpClient>();
        private readonly Dictionary<string, int> _answered = new Dictionary<string, int>();
        private static readonly JsonSerializerSettings _json = new JsonSerializerSettings { Converters = { new TextBytesConverter() } };

        public ConcurrentQueue<ProtocolHead> Requests { get; } = new ConcurrentQueue<ProtocolHead>();

        public int Port
        {
            get { return ((IPEndPoint)_listener.LocalEndpoint).Port; }
        }

        public StandInServer(int port, string repliesJson, TextWriter log)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _replies = JObject.Parse(repliesJson);
            _log = log ?? TextWriter.Null;
        }

        public void Start()
        {
            _listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            _listener.Stop();
            lock (_clients)
            {
                foreach (TcpClient client in _clients)
                    client.Close();
            }
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient client = _listener.AcceptTcpClient();
                    lock (_clients)
                        _clients.Add(client);
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            catch (InvalidOperationException)
            {
            }
        }

        private void Serve(TcpClient client)
        {
            try
            {
                NetworkStream stream = client.GetStream();
                _log.WriteLine("client connected");
                Answer(stream, "onConnect");
                byte[] lenBytes = new byte[sizeof(ushort)];
                while (true)
                {
                    stream.ReadExactly(lenBytes, 0, lenBytes.Length);
                    int len = BitConverter.ToUInt16(lenBytes, 0);
                    byte[] data = new byte[len];
                    Buffer.BlockCopy(lenBytes, 0, data, 0, lenBytes.Length);
                    stream.ReadExactly(data, lenBytes.Length, len - lenBytes.Length);
                    ProtocolHead head = new ProtocolHead();
                    head.Decode(ref data, 0, len);
                    Type type = RequestType(head.Cmd);
                    if (type == null)
                    {
                        _log.WriteLine("request cmd " + head.Cmd + " " + BitConverter.ToString(data));
                        Requests.Enqueue(head);
                        Answer(stream, head.Cmd.ToString());
                        continue;
                    }
                    ProtocolHead request = (ProtocolHead)Activator.CreateInstance(type);
                    request.Decode(ref data, 0, len);
                    _log.WriteLine("request " + type.Name + " " + JsonConvert.SerializeObject(request, _json));
                    Requests.Enqueue(request);
                    Answer(stream, _replies[type.Name] != null ? type.Name : head.Cmd.ToString());
                }
            }
            catch (Exception e)
            {
                _log.WriteLine("client closed: " + e.Message);
                client.Close();
            }
        }

        public void Push(string messagesJson)
        {
            lock (_clients)
            {
                foreach (TcpClient client in _clients)
                    Send(client.GetStream(), JArray.Parse(messagesJson));
            }
        }

        private void Answer(NetworkStream stream, string key)
        {
            JArray messages = _replies[key] as JArray;
            if (messages == null)
                return;
            if (messages.Count > 0 && messages[0] is JArray)
            {
                int answered;
                lock (_answered)
                {
                    _answered.TryGetValue(key, out answered);
                    _answered[key] = answered + 1;
                }
                messages = (JArray)messages[Math.Min(answered, messages.Count - 1)];
            }
            Send(stream, messages);
        }

        private void Send(NetworkStream stream, JArray messages)
        {
            foreach (JObject entry in messages)
            {
                ProtocolHead msg = Build(entry);
                byte[] buffer = new byte[ushort.MaxValue];
                int size = buffer.Length;
                msg.Encode(ref buffer, ref size, 0);
                lock (stream)
                    stream.Write(buffer, 0, size);
                _log.WriteLine("reply " + msg.GetType().Name + " " + JsonConvert.SerializeObject(msg, _json));
            }
        }

        public static ProtocolHead Build(JObject entry)
        {
            string name = (string)entry["class"];
            Type type = typeof(ProtocolHead).Assembly.GetType("CProto." + name, true);
            ProtocolHead msg = (ProtocolHead)Activator.CreateInstance(type);
            if (entry["fields"] != null)
                JsonConvert.PopulateObject(entry["fields"].ToString(), msg, _json);
            FillLengths(msg);
            msg.Cmd = entry["cmd"] != null ? (int)entry["cmd"] : (int)Enum.Parse<CmdID>("NTF_" + name.Substring(4, name.Length - 6));
            return msg;
        }

        private static Type RequestType(int cmd)
        {
            string name = Enum.GetName(typeof(CmdID), cmd);
            if (name == null)
                return null;
            return typeof(ProtocolHead).Assembly.GetType("CProto.CMD_" + name.Substring(4) + "CS");
        }

        private static void FillLengths(object record)
        {
            foreach (FieldInfo field in record.GetType().GetFields())
            {
                object value = field.GetValue(record);
                FieldInfo length = record.GetType().GetField(field.Name + "_arraylen");
                if (value is Array array)
                {
                    if (length != null)
                        length.SetValue(record, Convert.ChangeType(array.Length, length.FieldType));
                    foreach (object item in array)
                    {
                        if (item != null && item.GetType().Namespace == "CProto")
                            FillLengths(item);
                    }
                }
                else if (value != null && field.FieldType.Namespace == "CProto" && !field.FieldType.IsEnum)
                {
                    FillLengths(value);
                }
            }
        }

        private class TextBytesConverter : JsonConverter<byte[]>
        {
            public override byte[] ReadJson(JsonReader reader, Type objectType, byte[] existingValue, bool hasExistingValue, JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.Null)
                    return null;
                if (reader.TokenType == JsonToken.String)
                    return Encoding.UTF8.GetBytes((string)reader.Value);
                return JArray.Load(reader).ToObject<byte[]>();
            }

            public override void WriteJson(JsonWriter writer, byte[] value, JsonSerializer serializer)
            {
                writer.WriteValue(Encoding.UTF8.GetString(value));
            }
        }
    }
}
