using System;
using System.Linq;
using System.Reflection;
using Assets.Core;
using Assets.GameLogic.GameModules.ActivityModule;
using Assets.GameLogic.GameModules.GameOnlineModule;
using CProto;
using GameServerStandIn;
using Newtonsoft.Json;
using UnityEngine;
using UnityPlayer;
using Xunit;

/// <summary>
/// Boots the game against an in-process server stand-in with the given replies, as the player stand-in does.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected StandInServer _server;

    protected void Boot(string replies)
    {
        EngineLoop.Reset();
        StateManager.Instance.PopAllState();
        // The activity singleton is reached by reflection, disposed and then nulled, so no
        // instance from an earlier test survives into this boot.
        FieldInfo activities = typeof(Module<ActivityManager>).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic);
        ((ActivityManager)activities.GetValue(null))?.Dispose();
        activities.SetValue(null, null);
        _server = new StandInServer(0, replies, null);
        _server.Start();
        Module<GameOnlineManager>.Instance.ServerManager.CurrentServer.Port = _server.Port;
        Player.Boot();
    }

    public virtual void Dispose()
    {
        foreach (UIBlock block in EngineLoop.RootObjects().SelectMany(r => r.GetComponentsInChildren<UIBlock>(true)))
        {
            MainUI.Instance.ShowUIBlock(block, false);
        }
        GameOnlineManager.MainConnection.Close();
        EngineLoop.Reset();
        if (_server != null)
        {
            _server.Dispose();
        }
    }

    protected static void Until(Func<bool> done)
    {
        // Gives up after 500 steps of one frame plus a 5 ms sleep, so at least 2.5 s of sleeping;
        // the final Assert turns a timeout into a test failure.
        for (int i = 0; i < 500 && !done(); i++)
        {
            Player.Execute("wait 1");
            System.Threading.Thread.Sleep(5);
        }
        Assert.True(done());
    }

    protected T Request<T>(Func<T, bool> match = null) where T : ProtocolHead
    {
        // A null filter matches any request of type T; once one is recorded, the latest match is
        // returned, so repeated requests yield the newest.
        Until(() => _server.Requests.OfType<T>().Any(r => match == null || match(r)));
        return _server.Requests.OfType<T>().Last(r => match == null || match(r));
    }

    protected static string Path(GameObject go)
    {
        Transform parent = go.transform.parent;
        // Each segment after the root gets the index among siblings with the same name, so a
        // second child named 'Button' becomes 'Button[1]'; the root has no index.
        return parent == null ? go.name
            : Path(parent.gameObject) + "/" + go.name + "[" + parent.Cast<Transform>().Where(c => c.name == go.name).ToList().IndexOf(go.transform) + "]";
    }

    protected static string MasterInfo(params (CONSTANT att, uint value)[] values)
    {
        // Attributes not passed stay zero; the role ID 7 fixed in the JSON is what several tests
        // wait on.
        uint[] attr = new uint[(int)CONSTANT.LIFEATT_COUNT];
        foreach (var v in values)
        {
            attr[(int)v.att] = v.value;
        }
        return "{ 'class': 'CMD_MASTER_INFOSC', 'fields': { 'm_stRole': { 'm_dwRoleID': 7, 'm_dwBaseID': 1, 'm_szName': 'Arthur', 'm_adwAttr': "
            + JsonConvert.SerializeObject(attr) + " } } }";
    }
}
