using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Assets.Core;
using Assets.Core.Network;
using Assets.GameLogic.GameModules.GameOnlineModule;
using CProto;
using GameServerStandIn;
using Newtonsoft.Json;
using Xunit;

public class ProtocolTests
{
    private static GameOnlineManager Online
    {
        get { return Module<GameOnlineManager>.Instance; }
    }

    private static void ConnectTo(int port)
    {
        Online.ServerManager.CurrentServer.Port = port;
        Online.ConnectServer();
    }

    /// <summary>
    /// Unlike Until it does not assert; callers check the outcome afterwards, so a timeout shows up
    /// in their asserts.
    /// </summary>
    private static void Pump(Func<bool> done, int milliseconds = 5000)
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (!done() && watch.ElapsedMilliseconds < milliseconds)
        {
            Online.Update();
            Thread.Sleep(5);
        }
    }

    private static byte[] B(string text)
    {
        return Encoding.UTF8.GetBytes(text);
    }

    private static byte[] Encode(ProtocolHead msg)
    {
        // The buffer starts at 65535 bytes; size comes back from Encode as the encoded length and
        // the array is trimmed to it.
        byte[] buffer = new byte[ushort.MaxValue];
        int size = buffer.Length;
        msg.Encode(ref buffer, ref size, 0);
        Array.Resize(ref buffer, size);
        return buffer;
    }

    [Fact]
    public void J04_Protocol()
    {
        using StandInServer server = new StandInServer(0, @"{ 'CMD_ACTIVITY_CREATE_ROOMCS': [
            { 'class': 'CMD_ACTIVITY_CREATE_ROOMSC', 'fields': { 'm_createResult': 1, 'm_RoomID': 4000000001 } } ] }", null);
        server.Start();
        CMD_ACTIVITY_CREATE_ROOMSC reply = null;
        PkgMsgEventHandler handler = (ref byte[] data, int msgLen) =>
        {
            reply = new CMD_ACTIVITY_CREATE_ROOMSC();
            reply.Decode(ref data, 0, msgLen);
        };
        // Registered before connecting, so the handler exists before any reply can be read.
        GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_ACTIVITY_CREATE_ROOM, handler);
        try
        {
            ConnectTo(server.Port);
            GameOnlineManager.MainConnection.SendMsg(new CMD_ACTIVITY_CREATE_ROOMCS
            {
                m_ActivityID = 100001, m_nDungeonIdx = 2, Cmd = (UInt16)CmdID.NTF_ACTIVITY_CREATE_ROOM
            });
            Pump(() => reply != null);
        }
        finally
        {
            GameOnlineManager.MainConnection.UnregisterMsg((UInt16)CmdID.NTF_ACTIVITY_CREATE_ROOM, handler);
            GameOnlineManager.MainConnection.Close();
        }
        CMD_ACTIVITY_CREATE_ROOMCS request = Assert.IsType<CMD_ACTIVITY_CREATE_ROOMCS>(Assert.Single(server.Requests));
        Assert.Equal((100001u, 2u), (request.m_ActivityID, request.m_nDungeonIdx));
        Assert.NotNull(reply);
        // Room ID 4000000001 is above the int range, so the unsigned field must survive encoding
        // and decoding intact.
        Assert.Equal((1, 4000000001u), ((int)reply.m_createResult, reply.m_RoomID));
    }

    private static void RoundTrip(dynamic record)
    {
        byte[] buffer = new byte[1024];
        int size = buffer.Length;
        // Encoding at offset 3 makes decoding start from a non-zero position; Decode gets start 3
        // and end 3 + size and must report that it read exactly size bytes.
        record.Encode(ref buffer, ref size, 3);
        dynamic copy = Activator.CreateInstance(record.GetType());
        int read = copy.Decode(ref buffer, 3, 3 + size);
        Assert.Equal(size, read);
        // Comparing serialised JSON checks every serialised field of the copy against the
        // original.
        Assert.Equal(JsonConvert.SerializeObject(record), JsonConvert.SerializeObject(copy));
    }

    [Fact]
    public void ProtocolTableRecords_RoundTrip()
    {
        // Edge values: a negative position, a GUID of 4000000000 above the int range, empty
        // strings, and names whose _arraylen fields give their byte counts.
        RoundTrip(new GameFriend
        {
            m_dwPos = -3, m_dwGUID = 4000000000, m_cAddedByHer = 1, m_szName = B("Ann"), m_szName_arraylen = 3,
            m_szMood = B(""), m_szArmyGroup = B("Wolves"), m_szArmyGroup_arraylen = 6, m_nLevel = 60, m_cOnline = 1, m_cJob = 7
        });
        // The same role record is used in both entries; the combat value 3000000000 is above the
        // int range, and the second entry has an empty gem list.
        RobRole role = new RobRole { m_szName = B("Bo"), m_szName_arraylen = 2, m_baseID = 40000, m_bLevel = 9, m_RoleID = 5, m_dwCombat = 3000000000, m_bFakePlayer = 65535 };
        RoundTrip(new RobData
        {
            m_stData_arraylen = 2,
            m_stData = new[]
            {
                new RobRoleData { m_stRoleInfo = role, m_nGemList = new uint[] { 1, 4000000000 }, m_nGemList_arraylen = 2 },
                new RobRoleData { m_stRoleInfo = role, m_nGemList = new uint[0] }
            }
        });
        // Arrays of different lengths, two rewards and one count, plus a negative reward type.
        RoundTrip(new ActivityBoardBlock
        {
            m_dwType = 2, m_szDesc = B("d"), m_szDesc_arraylen = 1, m_szGoal = B(""), m_rewards = new uint[] { 7, 8 }, m_rewards_arraylen = 2,
            m_rewardsCount = new uint[] { 3 }, m_rewardsCount_arraylen = 1, m_dwBtnState = 1, m_dwRewardType = -1
        });
        RoundTrip(new StatueInfo { m_dwType = 4, m_info = new SimpleRoleBase { m_szName = B("Cy"), m_szName_arraylen = 2, m_cArmyRank = 3 } });
    }

    [Fact]
    public void ReplySplitAcrossTwoReads_ReachesHandlerWhole()
    {
        // Port 0 on loopback lets the OS pick a port, read back from LocalEndpoint; a raw listener
        // lets the test choose how the bytes are split.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        List<uint> rooms = new List<uint>();
        PkgMsgEventHandler handler = (ref byte[] data, int msgLen) =>
        {
            CMD_ACTIVITY_JOIN_ROOMSC msg = new CMD_ACTIVITY_JOIN_ROOMSC();
            msg.Decode(ref data, 0, msgLen);
            rooms.Add(msg.m_RoomID);
        };
        GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_ACTIVITY_JOIN_ROOM, handler);
        try
        {
            ConnectTo(((IPEndPoint)listener.LocalEndpoint).Port);
            using TcpClient peer = listener.AcceptTcpClient();
            UInt16 cmd = (UInt16)CmdID.NTF_ACTIVITY_JOIN_ROOM;
            byte[] first = Encode(new CMD_ACTIVITY_JOIN_ROOMSC { m_JoinResult = 1, m_RoomID = 7, Cmd = cmd });
            byte[] second = Encode(new CMD_ACTIVITY_JOIN_ROOMSC { m_JoinResult = 1, m_RoomID = 8, Cmd = cmd });
            // Only the first 4 bytes of the first frame are written, and within 200 ms no message
            // may reach the handler.
            peer.GetStream().Write(first, 0, 4);
            Pump(() => rooms.Count > 0, 200);
            Assert.Empty(rooms);
            // The rest of the first frame and the whole second frame go in one write, so the
            // reader must finish the partial frame and then split off the next one.
            byte[] rest = first.Skip(4).Concat(second).ToArray();
            peer.GetStream().Write(rest, 0, rest.Length);
            Pump(() => rooms.Count == 2);
        }
        finally
        {
            GameOnlineManager.MainConnection.UnregisterMsg((UInt16)CmdID.NTF_ACTIVITY_JOIN_ROOM, handler);
            GameOnlineManager.MainConnection.Close();
            listener.Stop();
        }
        // Rooms 7 then 8 show both frames arrived whole and in order.
        Assert.Equal(new uint[] { 7, 8 }, rooms);
    }
}
