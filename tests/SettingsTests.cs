using System;
using System.Linq;
using System.Text;
using System.IO;
using Assets.Core;
using Assets.GameLogic;
using Assets.Core.ResMgr;
using Assets.GameLogic.GameModules.ChatModule;
using Assets.GameLogic.GameModules.GameOnlineModule;
using Assets.GameLogic.GameModules.GameSettingModule;
using Assets.GameLogic.GameModules.ServerTime;
using CProto;
using GameServerStandIn;
using UnityEngine;
using UnityPlayer;
using Xunit;

public class SettingsTests : IDisposable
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
        PlaceholderPrefab.Built -= ShapeSetting;
        GetServerTimeManager.PlacardInfo.Clear();
        GameOnlineManager.MainConnection.Close();
        EngineLoop.Reset();
        _server.Dispose();
    }

    private static void Until(Func<bool> done)
    {
        for (int i = 0; i < 300 && !done(); i++)
        {
            System.Threading.Thread.Sleep(10);
            EngineLoop.Frame();
        }
        Assert.True(done());
    }

    private T Request<T>() where T : ProtocolHead
    {
        Until(() => _server.Requests.OfType<T>().Any());
        return _server.Requests.OfType<T>().Last();
    }

    [Fact]
    public void J51_PhoneRegistration()
    {
        Start(@"{ 'CMD_BIND_PHONECS': [ { 'class': 'CMD_BIND_PHONESC', 'fields': { 'm_cResult': 0 } } ],
                  'CMD_BIND_PHONE_CODECS': [ { 'class': 'CMD_BIND_PHONE_CODESC', 'fields': { 'm_cResult': 0 } } ] }");
        Player.Execute("open RegPhone");
        string path = "UI Root/Default/RegPhone/";
        Assert.False(Player.Find(path + "CodeBtn").GetComponent<UIDisableButton>().Enabled);
        Assert.False(Player.Find(path + "CoolDown").activeSelf);

        Player.Execute("type " + path + "inputPhone 13800000000");
        Player.Execute("click " + path + "PhoneBtn");
        Assert.Equal("13800000000", Encoding.UTF8.GetString(Request<CMD_BIND_PHONECS>().m_szPhone));
        Assert.True(Player.Find(path + "CoolDown").activeSelf);
        Assert.False(Player.Find(path + "PhoneBtn").GetComponent<UIDisableButton>().Enabled);
        Player.Execute("wait 30");
        Assert.Equal("58", Player.Find(path + "TimeLabel").GetComponent<UILabel>().text);

        Player.Execute("type " + path + "inputCode 4321");
        Player.Execute("click " + path + "CodeBtn");
        Assert.Equal("4321", Encoding.UTF8.GetString(Request<CMD_BIND_PHONE_CODECS>().m_szCode));
        Until(() => Module<GameSettingModule>.Instance.RegPhone);
        EngineLoop.Frames(2);
        Assert.True(UIMsgCenter.IsTextInBubble("setting_codesuccess"));
    }

    [Fact]
    public void J54_BattleHUD()
    {
        Start("{}");
        BattleHUD hud = new GameObject("HUD").AddComponent<BattleHUD>();
        hud.Duration = 0.5f;
        hud.HitColor = Color.red;
        hud.NormalSize = new Vector2(20, 20);
        hud.AddHit(120);
        EngineLoop.Frames(3);
        hud.AddHeal(30);
        EngineLoop.Frames(10);
        UILabel[] labels = hud.GetComponentsInChildren<UILabel>();
        Assert.Equal(new[] { "120", "+30" }, labels.Select(l => l.text));
        Assert.Equal(Color.red, labels[0].color);
        Assert.True(labels[0].transform.localPosition.y > labels[1].transform.localPosition.y);
        EngineLoop.Frames(120);
        Assert.Empty(hud.GetComponentsInChildren<UILabel>());

        GameObject prefab = PlaceholderPrefab.Build("Streak", typeof(AutoDisable), typeof(UIStreakControl));
        prefab.GetComponent<UIStreakControl>()._autoDisable = prefab.GetComponent<AutoDisable>();
        GameObject streak = (GameObject)UnityEngine.Object.Instantiate(prefab);
        UIStreakControl control = UIStreakControl.Instance;
        control.Streak = 1;
        control.Show(true);
        Assert.False(streak.activeSelf);
        control.Streak = 7;
        control.Show(true);
        Assert.True(streak.activeSelf);
        Assert.Equal("7", control._numLabel.text);
        EngineLoop.Frames(40);
        Assert.False(streak.activeSelf);
        Assert.Equal("", control._numLabel.text);

        control.StreakNotify("triple");
        EngineLoop.Frames(80);
        Assert.False(UIMsgCenter.IsTextInBubble("triple"));
        EngineLoop.Frames(20);
        Assert.True(UIMsgCenter.IsTextInBubble("triple"));
    }

    [Fact]
    public void Bulletin_LoadsListAndSelectedPage()
    {
        Start("{}");
        string dir = Directory.CreateTempSubdirectory().FullName + "/";
        File.WriteAllText(dir + "list.json", "[ { 'bulletinName': 'Patch 1.2', 'bulletinUrl': 'patch.html' }, { 'bulletinName': 'Events', 'bulletinUrl': 'events.html' } ]");
        File.WriteAllText(dir + "patch.html", "<p>patch</p>");
        UrlMgr.Instance.strBulletinListUrl = "file://" + dir + "list.json";
        UrlMgr.Instance.strBulletinDetailUrl = "file://" + dir;

        UICamera.Click(Player.Find("UI Root/MainButtons/Bulletin"));
        string path = "UI Root/Default/Bulletin/_bulletinList";
        Player.Find(path).AddComponent<UIPanel>().clipRange = new Vector4(0, 0, 400, 400);
        Player.Find(path + "/BulletinItem").AddComponent<BoxCollider>();
        EngineLoop.Frames(3);
        Assert.True(WebMediator.IsVisible());
        BulletinItem[] items = Player.Find(path).GetComponentsInChildren<BulletinItem>();
        Assert.Equal(new[] { "Patch 1.2", "Events" }, items.Select(i => i.Name.text));
        Assert.Equal(new[] { "tactics_itemHL", "tactics_itemNormal" }, items.Select(i => i.sprite.spriteName));
        Assert.StartsWith("file://" + dir + "patch.html?p=", WebMediator.Url);
        Assert.False(Player.Find("UI Root/Default/Bulletin/_waitForDownload").activeSelf);

        UICamera.Click(items[1].gameObject);
        EngineLoop.Frames(2);
        Assert.StartsWith("file://" + dir + "events.html?p=", WebMediator.Url);
        Assert.True(Player.Find("UI Root/Default/Bulletin/_waitForDownload").activeSelf);
        Player.Execute("open Bulletin");
        Assert.False(WebMediator.IsVisible());
    }

    private static void ShapeSetting(GameObject prefab)
    {
        GameSettingView view = prefab.GetComponent<GameSettingView>();
        if (view != null)
        {
            view.chech_vip.transform.GetChild(2).gameObject.AddComponent<UILabel>();
            view.chech_vip.radioButtonRoot = null;
            view.chech_vip.eventReceiver = prefab;
            view.chech_vip.functionName = "onCheckVIP";
            view.videoSlider.eventReceiver = prefab;
            view.videoSlider.functionName = "VideoQualitySetting";
            view.lable_btnWechat.gameObject.AddComponent<UILocalize>();
        }
    }

    [Fact]
    public void J52_SystemMessages()
    {
        Start("{}");
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(PlaceholderPrefab.Build("SystemMessage", typeof(SystemMessageView)));
        EngineLoop.Frame();
        SystemMessageView view = go.GetComponent<SystemMessageView>();
        for (int i = Module<ChatManager>.Instance.SystemMessages.Count; i >= 0; i--)
        {
            view.ShowNextMsg();
        }
        view.SystemMsg.SetActiveRecursively(false);

        view.HintNewRole(12);
        view.HintNewRole(12);
        EngineLoop.Frames(3);
        Assert.True(view.SystemMsg.activeSelf);
        Assert.Equal(Localization.GetString("client_message_15"), view.SystemLabel.text);
        Assert.Single(Module<ChatManager>.Instance.SystemMessages, m => m.content == view.SystemLabel.text);

        UIMsgCenter.SystemNotify("Server restarts soon", true);
        Assert.Equal(Localization.GetString("client_message_15"), view.SystemLabel.text);
        view.ShowNextMsg();
        Assert.Equal("Server restarts soon", view.SystemLabel.text);
        UnityEngine.Object.Destroy(go);
    }

    [Fact]
    public void J50_Settings()
    {
        PlaceholderPrefab.Built += ShapeSetting;
        Start(@"{ 'onConnect': [ { 'class': 'CMD_HIDE_VIP_STATUSSC', 'fields': { 'm_bHideStatus': 1 } } ],
                  'CMD_QUERY_GAME_SETTINGCS': [ { 'class': 'CMD_QUERY_GAME_SETTINGSC', 'fields': { 'm_OpenFunction': [ 1, 0, 0, 0, 0, 1 ] } } ] }");
        Until(() => GameSettingView.c_VIP == 1);
        Player.Execute("open Setting");
        GameSettingView view = GameSettingView.Instance;
        Assert.True(view.chech_vip.isChecked);
        Assert.Equal("setting_onVIP", view.chech_vip.transform.GetChild(2).GetComponent<UILabel>().text);
        Request<CMD_QUERY_GAME_SETTINGCS>();
        Until(() => Module<GameSettingModule>.Instance.OpenFunction[5] == 1);
        Player.Execute("open Setting");
        Player.Execute("open Setting");
        Assert.Equal((true, false, true), (view.BtnCode.activeSelf, view.BtnWechat.activeSelf, view.QQObj.activeSelf));
        Assert.Equal(new Vector3(0, 80, 0), view.BtnCode.transform.localPosition);

        Player.Execute("click UI Root/Default/Setting/chech_vip");
        Until(() => _server.Requests.OfType<CMD_HIDE_VIPCS>().Any(r => r.m_bHide == 0));
        Assert.Equal("setting_offVIP", view.chech_vip.transform.GetChild(2).GetComponent<UILabel>().text);

        view.videoSlider.sliderValue = 0.5f;
        Assert.Equal("Fast", view.videoLabel.text);
        Player.Execute("open Setting");
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Assert.Equal(1, PlayerPrefs.GetInt("VideoValue", -1));
    }

    [Fact]
    public void J53_NoticesAndServerTime()
    {
        Start(@"{ 'onConnect': [ { 'class': 'CMD_BULLETIN_BOARD_INFOSC', 'fields': { 'm_messageId': 1, 'm_szMessage': 'Maintenance at 5' } },
                                 { 'class': 'CMD_BULLETIN_BOARD_INFOSC', 'fields': { 'm_messageId': 2, 'm_szMessage': 'Double exp' } } ],
                  'CMD_SYNC_ACTIVITY_TIMECS': [ { 'class': 'CMD_SYNC_ACTIVITY_TIMESC', 'fields': { 'm_dwTimeStamp': 3723 } },
                                                { 'class': 'CMD_STOP_BULLETIN_BOARDSC', 'fields': { 'm_messageId': 2 } } ] }");
        Until(() => GetServerTimeManager.PlacardInfo.Count == 2);
        Player.Execute("open Bulletin");
        Placard placard = MainUI.Instance.GetUIBlock("Bulletin").GetComponent<Placard>();
        placard.PlacardEvent(true);
        Assert.Equal("chat_TIP(2)", placard.Tip.text);
        NGUITools.AddChild(placard.btn);
        NGUITools.AddChild(placard.btn).AddComponent<BoxCollider>();
        placard.bg.AddComponent<TweenPosition>();
        placard.btnArrow.gameObject.AddComponent<TweenPosition>();

        Player.Execute("click UI Root/Default/Bulletin/btn");
        Assert.Equal(("Double exp", "1/2"), (placard.Desc.text, placard.index.text));
        Player.Execute("click UI Root/Default/Bulletin/right");
        Assert.Equal(("Maintenance at 5", "2/2"), (placard.Desc.text, placard.index.text));

        GetServerTimeManager.SendServerTimeMsg();
        Until(() => GetServerTimeManager.PlacardInfo.Count == 1);
        Assert.Equal(("Maintenance at 5", "1/1", "chat_TIP(1)"), (placard.Desc.text, placard.index.text, placard.Tip.text));
        EngineLoop.Frame();
        string month = ((GameDefines.Date)DateTime.Now.Month).ToString();
        Assert.Matches("^Server_Time   " + month + "-" + DateTime.Now.ToString("dd") + " 01:02:0", MainUI.Instance.GetUIBlock("Bulletin").GetComponent<ShowServerTime>().ShowTime.text);
    }

    [Fact]
    public void ColorSelect_GivesItsColourToTheEmblem()
    {
        Start("{}");
        AGInfoView info = new GameObject("AGInfo").AddComponent<AGInfoView>();
        info.IconName = "flag3";
        info.BgIconName = "flagbg3";
        GameObject prefab = PlaceholderPrefab.Build("Swatch", typeof(ColorSelect));
        ColorSelect swatch = ((GameObject)UnityEngine.Object.Instantiate(prefab)).GetComponent<ColorSelect>();
        swatch.Index = 4;
        swatch.Reset();
        Assert.Equal(("flag3", "flagbg3"), (swatch.Icon.spriteName, swatch.BG.spriteName));
        UICamera.Click(swatch.gameObject);
        Assert.Equal((new Color(30f / 255f, 213f / 255f, 211f / 255f), 4), (info.color, info.ColorIndex));
    }
}
