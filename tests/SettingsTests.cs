/*
 * Covers phone binding, the battle HUD and streak display, the web bulletin list, system messages,
 * the settings panel, the server notice board and clock, and colour swatches. Tests share static
 * state, so `Dispose` clears the notice list and the bulletin environment variable after each
 * test. `FreshMessages` drops the chat and message module singletons before the tests that count
 * system messages. Most tests start with `Boot` and a script that names the replies for each
 * request class.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Reflection;
using Assets.Core;
using Assets.GameLogic;
using Assets.Core.ResMgr;
using Assets.GameLogic.GameModules.ChatModule;
using Assets.GameLogic.GameModules.MessageModule;
using Assets.GameLogic.GameModules.GameSettingModule;
using Assets.GameLogic.GameModules.MainCityModule;
using Assets.GameLogic.GameModules.ServerTime;
using CProto;
using UnityEngine;
using UnityPlayer;
using Xunit;

public class SettingsTests : GameTest
{
    /// <summary>
    /// `PlacardInfo` is filled by the notice tests, and the environment variable is set by the
    /// bulletin test. Both are cleared before the base teardown so that later tests start without
    /// them.
    /// </summary>
    public override void Dispose()
    {
        GetServerTimeManager.PlacardInfo.Clear();
        Environment.SetEnvironmentVariable(UrlMgr.BulletinSetting, null);
        base.Dispose();
    }

    /// <summary>
    /// Sets the private static `_instance` field of each listed module type to null through
    /// reflection. Callers run it before `Boot`, so that messages counted afterwards do not include
    /// ones left by earlier tests.
    /// </summary>
    private static void FreshMessages()
    {
        foreach (Type module in new[] { typeof(Module<ChatManager>), typeof(Module<MessageModule>) })
        {
            module.GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        }
    }

    [Fact]
    public void J51_PhoneRegistration()
    {
        Boot(@"{ 'CMD_BIND_PHONECS': [ { 'class': 'CMD_BIND_PHONESC', 'fields': { 'm_cResult': 0 } } ],
                  'CMD_BIND_PHONE_CODECS': [ { 'class': 'CMD_BIND_PHONE_CODESC', 'fields': { 'm_cResult': 0 } } ] }");
        Player.Execute("open RegPhone");
        Player.Execute("wait 1");
        string path = "UI Root/Default/RegPhone/";
        // Before a number is typed, the code button is disabled and no cooldown is shown.
        Assert.False(Player.Find(path + "CodeBtn").GetComponent<UIDisableButton>().Enabled);
        Assert.False(Player.Find(path + "CoolDown").activeSelf);

        Player.Execute("type " + path + "inputPhone 13800000000");
        Player.Execute("click " + path + "PhoneBtn");
        // `m_szPhone` is a byte array, so it is decoded as UTF-8 before comparing.
        Assert.Equal("13800000000", Encoding.UTF8.GetString(Request<CMD_BIND_PHONECS>().m_szPhone));
        Assert.True(Player.Find(path + "CoolDown").activeSelf);
        Assert.False(Player.Find(path + "PhoneBtn").GetComponent<UIDisableButton>().Enabled);
        Player.Execute("wait 30");
        Assert.Equal("58", Player.Find(path + "TimeLabel").GetComponent<UILabel>().text);

        Player.Execute("type " + path + "inputCode 4321");
        Player.Execute("click " + path + "CodeBtn");
        Assert.Equal("4321", Encoding.UTF8.GetString(Request<CMD_BIND_PHONE_CODECS>().m_szCode));
        // The bind-code reply with result 0 sets `RegPhone`. Two more frames pass before the
        // bubble text is checked.
        Until(() => Module<GameSettingModule>.Instance.RegPhone);
        EngineLoop.Frames(2);
        Assert.True(UIMsgCenter.IsTextInBubble("setting_codesuccess"));
    }

    [Fact]
    public void J54_BattleHUD()
    {
        Boot("{}");
        // The HUD is built on a bare GameObject with its fields set directly. The hit and the heal
        // are three frames apart, their labels come back in creation order, and the hit label must
        // be red and sit above the heal label. With `Duration` 0.5, all labels are gone after 120
        // more frames.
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

        // The placeholder prefab's `AutoDisable` is wired into the streak control before
        // instancing. A streak of 1 leaves the object hidden, and a streak of 7 shows it with "7".
        // After 40 frames the object is hidden again and the number label is cleared.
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

        // The notify bubble is absent after 80 frames and present after 100, so its appearance is
        // delayed.
        control.StreakNotify("triple");
        EngineLoop.Frames(80);
        Assert.False(UIMsgCenter.IsTextInBubble("triple"));
        EngineLoop.Frames(20);
        Assert.True(UIMsgCenter.IsTextInBubble("triple"));
    }

    [Fact]
    public void Bulletin_LoadsListAndSelectedPage()
    {
        Boot("{}");
        string dir = Directory.CreateTempSubdirectory().FullName + "/";
        File.WriteAllText(dir + "list.json", "[ { 'bulletinName': 'Patch 1.2', 'bulletinUrl': 'patch.html' }, { 'bulletinName': 'Events', 'bulletinUrl': 'events.html' } ]");
        File.WriteAllText(dir + "patch.html", "<p>patch</p>");
        Environment.SetEnvironmentVariable(UrlMgr.BulletinSetting, "file://" + dir);

        Player.Execute("open Bulletin");
        string path = "UI Root/Default/Bulletin/_bulletinList";
        Player.Execute("wait 2");
        Assert.True(WebMediator.IsVisible());
        BulletinItem[] items = Player.Find(path).GetComponentsInChildren<BulletinItem>();
        Assert.Equal(new[] { "Patch 1.2", "Events" }, items.Select(i => i.Name.text));
        // The first entry is highlighted and its page is loaded with a `?p=` query appended. The
        // download-wait marker stays hidden because the page exists.
        Assert.Equal(new[] { "tactics_itemHL", "tactics_itemNormal" }, items.Select(i => i.sprite.spriteName));
        Assert.StartsWith("file://" + dir + "patch.html?p=", WebMediator.Url);
        Assert.False(Player.Find("UI Root/Default/Bulletin/_waitForDownload").activeSelf);

        // `events.html` was never written, so choosing it leaves the download-wait marker showing.
        // A further open command is expected to hide the web view.
        UICamera.Click(items[1].gameObject);
        Player.Execute("wait 2");
        Assert.StartsWith("file://" + dir + "events.html?p=", WebMediator.Url);
        Assert.True(Player.Find("UI Root/Default/Bulletin/_waitForDownload").activeSelf);
        Player.Execute("open Bulletin");
        Assert.False(WebMediator.IsVisible());
    }

    [Fact]
    public void J52_SystemMessages()
    {
        FreshMessages();
        // One system message comes from the invitation ack sent on connect, and one from the reply
        // to the reward-recovery query. Their arrival order is not fixed, so they are sorted
        // before comparing. The label shows the first message and then switches to the second.
        Boot(@"{ 'onConnect': [ { 'class': 'CMD_RELATION_INVITATION_ACKSC', 'fields': { 'm_dwGUID': 9, 'm_wInvID': 3 } } ],
                  'CMD_QUERY_ACTIVITY_REWARD_RECOVERYCS': [ { 'class': 'CMD_ACTIVITY_BOSSHITCOUNTSC', 'fields': { 'm_BossHitCount': 7 } } ] }");
        SystemMessageView view = SystemMessageView.Instance;
        Until(() => Module<ChatManager>.Instance.SystemMessages.Count == 2);
        string[] messages = Module<ChatManager>.Instance.SystemMessages.Select(m => m.content).ToArray();
        Assert.Equal(new[] { "activity_gangbossleftcount 3", Localization.GetString("client_message_14") }, messages.OrderBy(m => m));
        Assert.True(view.SystemMsg.activeSelf);
        Assert.Equal(messages[0], view.SystemLabel.text);
        Until(() => view.SystemLabel.text == messages[1]);
    }

    [Fact]
    public void NewRoleHint_OneNoticePerLevelUp()
    {
        FreshMessages();
        Boot("{}");
        SystemMessageView view = SystemMessageView.Instance;
        // Two calls for the same level 12 must produce only one system message, even after
        // waiting.
        view.HintNewRole(12);
        view.HintNewRole(12);
        Until(() => view.SystemLabel.text == Localization.GetString("client_message_15"));
        Player.Execute("wait 3");
        Assert.Single(Module<ChatManager>.Instance.SystemMessages);
    }

    [Fact]
    public void J50_Settings()
    {
        // The VIP-hide message on connect sets `c_VIP` to 1 before the panel opens. The settings
        // reply's six-entry `m_OpenFunction` is awaited through its last entry.
        Boot(@"{ 'onConnect': [ { 'class': 'CMD_HIDE_VIP_STATUSSC', 'fields': { 'm_bHideStatus': 1 } } ],
                  'CMD_QUERY_GAME_SETTINGCS': [ { 'class': 'CMD_QUERY_GAME_SETTINGSC', 'fields': { 'm_OpenFunction': [ 1, 0, 0, 0, 0, 1 ] } } ] }");
        Until(() => GameSettingView.c_VIP == 1);
        Player.Execute("open Setting");
        Player.Execute("wait 1");
        GameSettingView view = GameSettingView.Instance;
        Assert.True(view.chech_vip.isChecked);
        Assert.Equal("setting_onVIP", view.chech_vip.transform.GetChild(2).GetComponent<UILabel>().text);
        Request<CMD_QUERY_GAME_SETTINGCS>();
        Until(() => Module<GameSettingModule>.Instance.OpenFunction[5] == 1);
        Player.Execute("open Setting");
        Player.Execute("open Setting");
        // Expected after the reply: the code button is shown at local (0, 80, 0), WeChat is hidden
        // and QQ is shown.
        Assert.Equal((true, false, true), (view.BtnCode.activeSelf, view.BtnWechat.activeSelf, view.QQObj.activeSelf));
        Assert.Equal(new Vector3(0, 80, 0), view.BtnCode.transform.localPosition);

        // Unchecking VIP sends a hide request with 0 and switches the label to the off text.
        Player.Execute("click UI Root/Default/Setting/chech_vip");
        Until(() => _server.Requests.OfType<CMD_HIDE_VIPCS>().Any(r => r.m_bHide == 0));
        Assert.Equal("setting_offVIP", view.chech_vip.transform.GetChild(2).GetComponent<UILabel>().text);

        string path = "UI Root/Default/Setting/";
        (bool effect, bool music) = (view.SoundEffect.isChecked, view.Music.isChecked);
        Player.Execute("click " + path + "SoundEffect");
        Player.Execute("click " + path + "Music");
        Assert.Equal((!effect, !music), (Module<GameSettingModule>.Instance.Effect, Module<GameSettingModule>.Instance.Music));
        // A person-slider value of 0.4 must give 20, both in the label and as the city's maximum
        // shown player count.
        view.personSlider.sliderValue = 0.4f;
        Assert.Equal(("20", 20), (view.countLabel.text, Module<MainCityModule>.Instance.PlayerMgr.MaxShowPlayerCount));
        // Answering No to logout sends nothing. Answering Yes to role removal sends a delete
        // request, and after that the logout prompt shows the logout hint.
        Player.Execute("click " + path + "BtnLogout");
        UICamera.Click(UIMsgCenter.Instance.MessageBox.NoButton);
        Player.Execute("click " + path + "BtnRemoveRole");
        UICamera.Click(UIMsgCenter.Instance.MessageBox.YesButton);
        Request<CMD_DELETE_ROLECS>();
        Player.Execute("click " + path + "BtnLogout");
        Assert.Equal("setting_logouthint", UIMsgCenter.Instance.MessageBox.MessageLabel.text);

        // A video-slider value of 0.5 shows "Fast". After the panel command, quality level 1 is
        // applied and stored under "VideoValue". The -1 default tells an unset key apart from a
        // stored value.
        view.videoSlider.sliderValue = 0.5f;
        Assert.Equal("Fast", view.videoLabel.text);
        Player.Execute("open Setting");
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Assert.Equal(1, PlayerPrefs.GetInt("VideoValue", -1));
        Player.Execute("open Setting");
        Player.Execute("click " + path + "BtnCode");
        Assert.True(MainUI.Instance.GetUIBlock("GiftCode").Opened);
    }

    [Fact]
    public void J53_NoticesAndServerTime()
    {
        // Three notices arrive on connect. The time-sync reply also stops notice 3, which leaves
        // two.
        Boot(@"{ 'onConnect': [ { 'class': 'CMD_BULLETIN_BOARD_INFOSC', 'fields': { 'm_messageId': 1, 'm_szMessage': 'Maintenance at 5' } },
                                 { 'class': 'CMD_BULLETIN_BOARD_INFOSC', 'fields': { 'm_messageId': 2, 'm_szMessage': 'Double exp' } },
                                 { 'class': 'CMD_BULLETIN_BOARD_INFOSC', 'fields': { 'm_messageId': 3, 'm_szMessage': 'Arena open' } } ],
                  'CMD_SYNC_ACTIVITY_TIMECS': [ { 'class': 'CMD_SYNC_ACTIVITY_TIMESC', 'fields': { 'm_dwTimeStamp': 3723 } },
                                                { 'class': 'CMD_STOP_BULLETIN_BOARDSC', 'fields': { 'm_messageId': 3 } } ] }");
        Until(() => GetServerTimeManager.PlacardInfo.Count == 3);
        Player.Execute("open Bulletin");
        Placard placard = MainUI.Instance.GetUIBlock("Bulletin").GetComponent<Placard>();
        Until(() => GetServerTimeManager.PlacardInfo.Count == 2);
        Assert.Equal("chat_TIP(2)", placard.Tip.text);

        Player.Execute("click UI Root/Default/Bulletin/btn");
        // The first page shows notice 2. Right moves to notice 1 and left moves back, with the
        // page index shown as "n/2". The X button clears the text and hides itself.
        Assert.Equal(("Double exp", "1/2"), (placard.Desc.text, placard.index.text));
        Player.Execute("click UI Root/Default/Bulletin/right");
        Assert.Equal(("Maintenance at 5", "2/2"), (placard.Desc.text, placard.index.text));
        Player.Execute("click UI Root/Default/Bulletin/left");
        Assert.Equal(("Double exp", "1/2"), (placard.Desc.text, placard.index.text));
        Player.Execute("click UI Root/Default/Bulletin/X");
        Assert.Equal(("", false), (placard.Desc.text, placard.X.activeSelf));
        // The month is formatted through the `GameDefines.Date` enum. Timestamp 3723 is 3600 + 120
        // + 3 seconds, so the clock shows 01:02:0x. The last digit is left open because the clock
        // keeps ticking.
        string month = ((GameDefines.Date)DateTime.Now.Month).ToString();
        Assert.Matches("^Server_Time   " + month + "-" + DateTime.Now.ToString("dd") + " 01:02:0", MainUI.Instance.GetUIBlock("Bulletin").GetComponent<ShowServerTime>().ShowTime.text);
    }

    [Fact]
    public void J53_ServerClockStartsTheDayAtMidnight()
    {
        // 86399 is one second before a full day, so after a tick the clock must read 00:00:00 with
        // today's date.
        Boot("{ 'CMD_SYNC_ACTIVITY_TIMECS': [ { 'class': 'CMD_SYNC_ACTIVITY_TIMESC', 'fields': { 'm_dwTimeStamp': 86399 } } ] }");
        Player.Execute("open Bulletin");
        UILabel clock = MainUI.Instance.GetUIBlock("Bulletin").GetComponent<ShowServerTime>().ShowTime;
        Until(() => clock.text.Contains(" 00:00:0"));
        string month = ((GameDefines.Date)DateTime.Now.Month).ToString();
        Assert.Equal("Server_Time   " + month + "-" + DateTime.Now.ToString("dd") + " 00:00:00", clock.text);
    }

    [Fact]
    public void ColorSelect_GivesItsColourToTheEmblem()
    {
        Boot("{}");
        // `Reset` copies the view's icon and background names onto the swatch. Clicking the swatch
        // gives the view the swatch's index 4 and its colour, written here as RGB values divided
        // by 255.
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
