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

public partial class CharacterTests : IDisposable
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

    private static string Pack(int conType, int capacity, params (int id, int pos, int num)[] objs)
    {
        return "{ 'class': 'CMD_PACKOBJ_INFOSC', 'fields': { 'm_bConType': " + conType + ", 'm_dwObjectID': " + (conType == 2 ? 7 : 0)
            + ", 'm_bCapacity': " + capacity + ", 'm_astPackObj': [ "
            + string.Join(", ", objs.Select(o => "{ 'm_dwBaseID': " + o.id + ", 'm_bPos': " + o.pos + ", 'm_bNum': " + o.num + " }")) + " ] } }";
    }

    private T Request<T>() where T : ProtocolHead
    {
        for (int i = 0; i < 300 && !_server.Requests.OfType<T>().Any(); i++)
        {
            System.Threading.Thread.Sleep(10);
        }
        return Assert.Single(_server.Requests.OfType<T>());
    }

    /// <summary>
    /// Boots against a server that pushes the given messages and then the master's info on connect,
    /// and runs frames until the master's info is in.
    /// </summary>
    private void Start(string master, string onConnect = null, string replies = null)
    {
        EngineLoop.Reset();
        _server = new StandInServer(0, "{ 'onConnect': [ " + (onConnect != null ? onConnect + ", " : "") + master + " ]"
            + (replies != null ? ", " + replies : "") + " }", null);
        _server.Start();
        Module<GameOnlineManager>.Instance.ServerManager.CurrentServer.Port = _server.Port;
        Host.Boot();
        Frames(() => CharacterManager.Instance.MasterPlayer().GetRoleID() == 7);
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
        Start(MasterInfo((CONSTANT.LIFEATT_GOLD, 1234), (CONSTANT.LIFEATT_COPPER, 250000)));

        Host.Execute("open CharactorValueUI");
        CharactorValueItem[] items = MainUI.Instance.GetUIBlock("CharactorValueUI").GetComponentsInChildren<CharactorValueItem>();
        Assert.Equal(new[] { "Crystal", "Copper" }, items.Select(i => i.NameLabel.text));
        Assert.Equal(new[] { "1234", "25W" }, items.Select(i => i.CountLabel.text));
    }

    private static string Path(GameObject go)
    {
        return go.transform.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name;
    }
}
