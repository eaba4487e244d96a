using System;
using System.Collections.Generic;
using Assets.GameLogic.GameModules.GameOnlineModule;
using GameServerStandIn;
using UnityEngine;
using UnityPlayer;
using Xunit;

public class UIFrameworkTests : IDisposable
{
    private readonly StandInServer _server = new StandInServer(0, "{}", null);
    /// <summary>
    /// Field initializers run before the constructor body, so this captures the configured port
    /// before the constructor overwrites it, and Dispose can restore it.
    /// </summary>
    private readonly int _port = Assets.Core.Module<GameOnlineManager>.Instance.ServerManager.CurrentServer.Port;

    public UIFrameworkTests()
    {
        EngineLoop.Reset();
        _server.Start();
        Assets.Core.Module<GameOnlineManager>.Instance.ServerManager.CurrentServer.Port = _server.Port;
    }

    public void Dispose()
    {
        GameOnlineManager.MainConnection.Close();
        Assets.Core.Module<GameOnlineManager>.Instance.ServerManager.CurrentServer.Port = _port;
        EngineLoop.Reset();
        _server.Dispose();
    }

    [Fact]
    public void J06_StartAndUIFramework()
    {
        Player.Boot();
        Player.Execute("wait 2");
        Assert.NotNull(MainUI.Instance);

        // Execute returns null for a successful "open" command here, and the block must then be
        // opened, active in the hierarchy and carry its GiftCode component.
        Assert.Null(Player.Execute("open GiftCode"));
        UIBlock block = MainUI.Instance.GetUIBlock("GiftCode");
        Assert.True(block.Opened);
        Assert.True(block.gameObject.activeInHierarchy);
        Assert.NotNull(block.GetComponent<GiftCode>());
        var visible = new List<UIBlock>();
        // After the open, the only visible block on the block's own stack must be GiftCode itself.
        MainUI.Instance.GetStack(block.Stack).GetVisibleUI(visible);
        Assert.Equal(new[] { block }, visible);

        // Running the same "open" command again closes the block, which toggles it. This leaves
        // the stack with nothing visible.
        Player.Execute("open GiftCode");
        Assert.False(block.Opened);
        Assert.False(block.gameObject.activeSelf);
        Assert.False(MainUI.Instance.GetStack(block.Stack).HaveVisibleUI());
    }
}
