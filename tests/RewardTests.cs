using System;
using System.Linq;
using System.Text;
using Assets.Core;
using Assets.GameLogic.GameModules.GameOnlineModule;
using CProto;
using GameServerStandIn;
using UnityEngine;
using UnityPlayer;
using Xunit;

public class RewardTests : IDisposable
{
    private StandInServer _server;

    private void Start(string replies)
    {
        EngineLoop.Reset();
        _server = new StandInServer(0, replies, null);
        _server.Start();
        Module<GameOnlineManager>.Instance.ServerManager.CurrentServer.Port = _server.Port;
        Player.Boot();
    }

    public void Dispose()
    {
        GameOnlineManager.MainConnection.Close();
        EngineLoop.Reset();
        _server.Dispose();
    }

    private T Request<T>() where T : ProtocolHead
    {
        for (int i = 0; i < 1000 && !_server.Requests.OfType<T>().Any(); i++)
        {
            System.Threading.Thread.Sleep(10);
        }
        return Assert.Single(_server.Requests.OfType<T>());
    }

    [Fact]
    public void J41_GiftCode()
    {
        Start("{}");
        Player.Execute("open GiftCode");
        string path = "UI Root/Default/GiftCode/";
        Assert.Null(Player.Execute("type " + path + "inputCode [ff0000]ABCD-1234[-] "));
        Player.Execute("click " + path + "BtnSubmit");

        CMD_GIFTCODECS request = Request<CMD_GIFTCODECS>();
        Assert.Equal("ABCD-1234", Encoding.UTF8.GetString(request.m_szCode));
        Assert.Equal("", Player.Find(path + "inputCode").GetComponent<ChatUIInput>().text);
    }

    [Fact]
    public void GiftCode_OnlySymbols_SendsNothing()
    {
        Start("{}");
        Player.Execute("open GiftCode");
        Player.Execute("type UI Root/Default/GiftCode/inputCode [00ff00][-] ");
        Player.Execute("click UI Root/Default/GiftCode/BtnSubmit");

        Assert.True(UIMsgCenter.IsTextInBubble("chat_empty"));
        Assert.Empty(_server.Requests.OfType<CMD_GIFTCODECS>());
    }
}
