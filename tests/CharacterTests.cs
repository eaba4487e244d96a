using System;
using System.Linq;
using Assets.Core;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.GameOnlineModule;
using CProto;
using GameServerStandIn;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;
using Host = UnityPlayer.Player;

public class CharacterTests : IDisposable
{
    private StandInServer _server;

    private static string MasterInfo(params (CONSTANT att, uint value)[] values)
    {
        uint[] attr = new uint[(int)CONSTANT.LIFEATT_COUNT];
        foreach (var v in values)
        {
            attr[(int)v.att] = v.value;
        }
        return "{ 'class': 'CMD_MASTER_INFOSC', 'fields': { 'm_stRole': { 'm_dwRoleID': 7, 'm_dwBaseID': 1, 'm_szName': 'Arthur', 'm_adwAttr': "
            + JsonConvert.SerializeObject(attr) + " } } }";
    }

    private void Start(string replies)
    {
        EngineLoop.Reset();
        _server = new StandInServer(0, replies, null);
        _server.Start();
        Module<GameOnlineManager>.Instance.ServerManager.CurrentServer.Port = _server.Port;
        Host.Boot();
    }

    public void Dispose()
    {
        GameOnlineManager.MainConnection.Close();
        EngineLoop.Reset();
        _server?.Dispose();
    }

    private static void Frames(Func<bool> done)
    {
        for (int i = 0; i < 300 && !done(); i++)
        {
            Host.Execute("wait 1");
            System.Threading.Thread.Sleep(5);
        }
    }

    [Fact]
    public void J07_CharacterPanelAndDetails()
    {
        Start("{ 'onConnect': [ " + MasterInfo((CONSTANT.LIFEATT_GOLD, 1234), (CONSTANT.LIFEATT_COPPER, 250000)) + " ] }");
        Frames(() => CharacterManager.Instance.MasterPlayer().GetAttribute(CONSTANT.LIFEATT_GOLD) != 0);

        Host.Execute("open CharactorValueUI");
        CharactorValueItem[] items = MainUI.Instance.GetUIBlock("CharactorValueUI").GetComponentsInChildren<CharactorValueItem>();
        Assert.Equal(new[] { "Crystal", "Copper" }, items.Select(i => i.NameLabel.text));
        Assert.Equal(new[] { "1234", "25W" }, items.Select(i => i.CountLabel.text));
    }
}
