/*
 * Exercises the reward screens: sign-in, login reward, timed new reward, daily goals and gift
 * codes. Each test boots with a script mapping request types to replies and opens one UI block by
 * name. It then clicks paths under "UI Root/Default/" and checks the labels, the requests captured
 * in _server.Requests, and the message bubbles. No test depends on another, and none alter shared
 * static settings other than BenefitModule's LogIned flag.
 */
using System.Linq;
using System.Text;
using Assets.GameLogic.GameModules.BenefitModule;
using CProto;
using UnityEngine;
using UnityPlayer;
using Xunit;

public class RewardTests : GameTest
{
    [Fact]
    public void J37_SignIn()
    {
        // The three awards map state 1 to "signin_stateok" and state 2 to "signin_stateed". The
        // first award's coin value of 5000 is what the detail box shows after its row is clicked.
        Boot(@"{ 'CMD_BENEFIT_INFOCS': [ { 'class': 'CMD_BENEFIT_INFOSC', 'fields': { 'm_stAward': [
              { 'm_cType': 1, 'm_cState': 1, 'm_dwCoin': 5000 },
              { 'm_cType': 2, 'm_cState': 2 },
              { 'm_cType': 3, 'm_cState': 1, 'm_dwCoin': 20000, 'm_dwTimes': 3, 'm_dwGold': 20 } ] } } ],
            'CMD_BENEFIT_GETCS': [ { 'class': 'CMD_BENEFIT_GETSC', 'fields': { 'm_cType': 1 } } ] }");
        Player.Execute("open SignIn");
        string path = "UI Root/Default/SignIn/";
        Transform list = Player.Find(path + "List").transform;
        // Rows are created when the info reply arrives, so the test waits for all three before
        // reading their state labels.
        Until(() => list.childCount == 3);
        Assert.Equal(new[] { "signin_stateok", "signin_stateed", "signin_stateok" },
            list.Cast<Transform>().Select(t => t.Find("State").GetComponent<UILabel>().text));

        // The path matches the first cloned row, the type-1 award, so the request sent by Button1
        // must carry m_cType 1.
        Player.Execute("click " + path + "List/SignInItem(Clone)");
        Assert.Equal("5000", Player.Find(path + "Box/gainLabel").GetComponent<UILabel>().text);
        Player.Execute("click " + path + "Box/Button1");
        Assert.Equal(1, Request<CMD_BENEFIT_GETCS>().m_cType);
        Player.Execute("click " + path + "BtnClose");
    }

    [Fact]
    public void J38_LogInReward()
    {
        Boot(@"{ 'CMD_BENEFIT_DETAILCS': [ { 'class': 'CMD_BENEFIT_DETAILSC', 'fields': { 'm_dwDay': 3 } } ],
            'CMD_BENEFIT_LOGINCS': [ { 'class': 'CMD_BENEFIT_LOGINSC', 'fields': { 'm_cResult': 0 } } ] }");
        // LogIned is cleared before opening so the login-reward window treats today's reward as
        // still unclaimed.
        BenefitModule.Instance.LogIned = false;
        Player.Execute("open LogInRewardUI");
        Transform list = Player.Find("UI Root/Default/LogInRewardUI/List").transform;
        Until(() => list.childCount == 7);
        // With m_dwDay 3, the first two days read as claimed, the third as claimable and the
        // fourth as upcoming. Only the first four of the seven rows are checked.
        Assert.Equal(new[] { "signin_stateed", "signin_stateed", "signin_stateok", "signin_statewill" },
            list.Cast<Transform>().Take(4).Select(t => t.Find("BtnLabel").GetComponent<UILabel>().text));
        Assert.Equal("sp", list.GetChild(2).Find("Objts1").GetComponent<UISprite>().spriteName);

        // Clicking the third row's button claims the day. The window closes once the result-0
        // reply is handled, exactly one login request is sent and the success bubble appears.
        UICamera.Click(list.GetChild(2).Find("Button").gameObject);
        Until(() => !MainUI.Instance.GetUIBlock("LogInRewardUI").Opened);
        Assert.Single(_server.Requests.OfType<CMD_BENEFIT_LOGINCS>());
        Assert.True(UIMsgCenter.IsTextInBubble("signin_loginsuccess"));
    }

    [Fact]
    public void J39_NewReward()
    {
        Boot(@"{ 'CMD_NEW_AWARD_INFOCS': [ { 'class': 'CMD_NEW_AWARD_INFOSC', 'fields': { 'm_cResult': 1, 'm_dwCoolDown': 0,
              'm_stReward': [ { 'm_bType': 1, 'm_nID': 201, 'm_nVal': 3 }, { 'm_bType': 2, 'm_nID': 0, 'm_nVal': 500 }, { 'm_bType': 1, 'm_nID': 101, 'm_nVal': 1 } ] } } ],
            'CMD_NEW_AWARD_GETCS': [ { 'class': 'CMD_NEW_AWARD_GETSC', 'fields': { 'm_cResult': 1, 'm_dwCoolDown': 600,
              'm_stReward': [ { 'm_bType': 1, 'm_nID': 301, 'm_nVal': 1 } ] } } ] }");
        Player.Execute("open NewRewardUI");
        string path = "UI Root/Default/NewRewardUI/";
        CellTable table = Player.Find(path + "Table").GetComponent<CellTable>();
        // The table gets four children for three rewards. The wait also checks cell 1's icon, so
        // the cells are filled before the first one is read.
        Until(() => table.transform.childCount == 4 && ((SimpleItemCell)table.GetCell(1)).IconSprite.spriteName == "item_101");
        Assert.Equal("item_201", ((SimpleItemCell)table.GetCell(0)).IconSprite.spriteName);

        Player.Execute("click " + path + "Button");
        // The get reply replaces the list with item 301 and starts a 600-second cooldown. After
        // about one second the button shows 00:09:5x, counting down from 10:00.
        Until(() => ((SimpleItemCell)table.GetCell(0)).IconSprite.spriteName == "item_301");
        Player.Execute("wait 1");
        Assert.StartsWith("00:09:5", Player.Find(path + "Button").GetComponent<UILabel>().text);
        // A click during the cooldown must not send a second get request, and the button stays
        // disabled.
        Player.Execute("click " + path + "Button");
        Player.Execute("wait 2");
        Assert.Single(_server.Requests.OfType<CMD_NEW_AWARD_GETCS>());
        Assert.False(Player.Find(path + "Button").GetComponent<UIImageButton>().enabled);
        Player.Execute("click " + path + "BtnClose");
    }

    [Fact]
    public void J40_DailyGoal()
    {
        Boot(@"{ 'CMD_ENLIVEN_QUEST_QUERYCS': [ { 'class': 'CMD_ENLIVEN_QUEST_QUERYSC', 'fields': { 'm_uiEnlivenValue': 45,
              'm_stQuest': [ { 'm_uiID': 1, 'm_uiCompNums': 1, 'm_uiHasCompNums': 1 }, { 'm_uiID': 2, 'm_uiCompNums': 3, 'm_uiHasCompNums': 1 }, { 'm_uiID': 3, 'm_uiCompNums': 1 } ],
              'm_stAward': [ { 'm_uiID': 1, 'm_uiAwardValue': 30 }, { 'm_uiID': 2, 'm_uiAwardValue': 60 } ] } } ] }");
        Player.Execute("open DailyGoalUI");
        string path = "UI Root/Default/DailyGoalUI/";
        DailyGoalUI view = Player.Find(path).GetComponent<DailyGoalUI>();
        Until(() => view.Pages.CellCount == 3);
        // Activity is the enliven value over 100. Each progress label is completed over required,
        // so quest 1 reads 1/1 and quest 2 reads 1/3. The activity labels list the two award
        // values and leave the remaining two empty.
        Assert.Equal("45/100", view.EnlivenLabel.text);
        Assert.Equal(new[] { "1/1", "1/3" }, Enumerable.Range(0, 2).Select(i => view.Pages.GetCell(i).ProgressLabel.text));
        Assert.Equal(new[] { "30", "60", "", "" }, view.ActivityLabels.GetComponentsInChildren<UILabel>().Select(l => l.text));
        // The third quest's cell links to another screen, and clicking it is expected to open
        // Tavern.
        UICamera.Click(view.Pages.GetCell(2).gameObject);
        Assert.True(MainUI.Instance.GetUIBlock("Tavern").Opened);
    }

    [Fact]
    public void J41_GiftCode()
    {
        Boot("{ 'CMD_GIFTCODECS': [ { 'class': 'CMD_GIFTCODESC' } ] }");
        Player.Execute("open GiftCode");
        string path = "UI Root/Default/GiftCode/";
        // The typed text wraps the code in colour markup and ends with a space. The command
        // returns null on success.
        Assert.Null(Player.Execute("type " + path + "inputCode [ff0000]ABCD-1234[-] "));
        Player.Execute("click " + path + "BtnSubmit");

        CMD_GIFTCODECS request = Request<CMD_GIFTCODECS>();
        // Only the bare code is sent: markup and surrounding whitespace are stripped. The input is
        // cleared, and the success reply closes the window.
        Assert.Equal("ABCD-1234", Encoding.UTF8.GetString(request.m_szCode));
        Assert.Equal("", Player.Find(path + "inputCode").GetComponent<ChatUIInput>().text);
        Until(() => UIMsgCenter.IsTextInBubble("setting_codesuccess"));
        Assert.False(MainUI.Instance.GetUIBlock("GiftCode").Opened);
    }

    [Fact]
    public void GiftCode_OnlySymbols_SendsNothing()
    {
        Boot("{ 'CMD_GIFTCODECS': [ { 'class': 'CMD_GIFTCODESC' } ] }");
        Player.Execute("open GiftCode");
        // Markup with no content reduces to an empty code, which shows the "chat_empty" bubble
        // instead of sending a request.
        Player.Execute("type UI Root/Default/GiftCode/inputCode [00ff00][-] ");
        Player.Execute("click UI Root/Default/GiftCode/BtnSubmit");

        Assert.True(UIMsgCenter.IsTextInBubble("chat_empty"));
        Assert.Empty(_server.Requests.OfType<CMD_GIFTCODECS>());
    }
}
