/*
 * Runs the relationship screens end to end against a scripted server: the friends list with its
 * tip menu, friend operations, the players-nearby pages, the trumpet broadcast and invitation
 * answers. Each test boots with a JSON script. Its onConnect entries arrive at connection, and its
 * other keys, named after request classes, list the replies to those requests. The test then
 * clicks or types through Player and UICamera, waits with Until, and inspects both the UI and the
 * captured requests. String fields of requests are byte arrays, decoded as UTF-8 before comparing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Assets.Core;
using CharacterManager = Assets.GameLogic.GameModules.CharacterModule.CharacterManager;
using Assets.GameLogic.GameModules.RelationshipModule;
using CProto;
using UnityEngine;
using UnityPlayer;
using Xunit;

public class FriendsTests : GameTest
{
    /// <summary>
    /// The invitation kept by InvitationUIView is static, so it is cleared here to keep one test's
    /// invitation out of the next.
    /// </summary>
    public override void Dispose()
    {
        InvitationUIView.SetInvitation(null);
        base.Dispose();
    }

    private static string Text(byte[] bytes)
    {
        return Encoding.UTF8.GetString(bytes);
    }

    private static GameObject Tip
    {
        get { return Player.Find("UI Root/UIRelationshipTip"); }
    }

    /// <summary>
    /// Labels are read in child order, which ClickTipButton relies on when it clicks a child by the
    /// same index.
    /// </summary>
    private static string[] TipButtons()
    {
        return Tip.GetComponent<UIRelationshipTip>().Panel.GetComponentsInChildren<UILabel>().Select(l => l.text).ToArray();
    }

    private static void ClickTipButton(int index)
    {
        UICamera.Click(Tip.GetComponent<UIRelationshipTip>().Panel.transform.GetChild(index).gameObject);
    }

    [Fact]
    public void J30_FriendsAndInvitations()
    {
        Boot(@"{ 'onConnect': [ { 'class': 'CMD_RELATION_INVITATION_ACKSC', 'fields': { 'm_dwGUID': 11, 'm_wInvID': 5, 'm_bType': 1, 'm_dwMapID': 20004, 'm_szName': 'Bors' } } ],
                  'CMD_RELATION_LISTCS': [ { 'class': 'CMD_RELATION_LISTSC', 'fields': { 'm_bType': 0, 'm_astList': [
                    { 'm_dwGUID': 12, 'm_szName': 'Kay', 'm_wLevel': 25, 'm_dwBaseID': 1, 'm_szGangName': 'Table', 'm_szMood': 'Tired', 'm_bOnline': 0, 'm_bFriendType': 2 },
                    { 'm_dwGUID': 13, 'm_szName': 'Lancelot', 'm_wLevel': 41, 'm_dwBaseID': 1, 'm_szGangName': 'Lake', 'm_szMood': '', 'm_bOnline': 1, 'm_bFriendType': 2 },
                    { 'm_dwGUID': 11, 'm_szName': 'Bors', 'm_wLevel': 30, 'm_dwBaseID': 1, 'm_szGangName': 'Table', 'm_szMood': 'Ready', 'm_bOnline': 1, 'm_bFriendType': 1 } ] } } ],
                  'CMD_RELATION_OPCS': [ { 'class': 'CMD_RELATION_OPSC', 'fields': { 'm_bResult': 0 } } ] }");
        UICamera.Click(Player.Find("UI Root/MainButtons/RelationshipUI"));
        string path = "UI Root/Default/RelationshipUI/";
        // Rows appear only after the list reply arrives, so the test waits for all three before
        // reading them.
        Until(() => Player.Find(path + "list").GetComponentsInChildren<RelationshipItem>().Length == 3);

        RelationshipItem[] rows = Player.Find(path + "list").GetComponentsInChildren<RelationshipItem>();
        // The server sends Kay, Lancelot, Bors. The expected order puts Bors, the only friend type
        // 1, first and the offline Kay after the online Lancelot.
        Assert.Equal(new[] { "Bors", "Lancelot", "Kay" }, rows.Select(r => r.Name.text));
        // The first row shows the level with a Lv. prefix, Knight for base ID 1, the gang name and
        // the mood.
        Assert.Equal(new[] { "Lv.30", "Knight", "Table", "Ready" }, new[] { rows[0].Level.text, rows[0].Profession.text, rows[0].Army.text, rows[0].Mood.text });
        // Only the offline Kay has a dimmed name, and only Bors, with friend type 1, has a visible
        // tag.
        Assert.Equal(new[] { 1f, 1f, 0.7058824f }, rows.Select(r => r.Name.alpha));
        Assert.Equal(new[] { 1f, 0f, 0f }, rows.Select(r => r.tag.alpha));

        UICamera.Click(rows[2].gameObject);
        // Index 2 of Kay's menu is the blacklist action, so the request carries GUID 12, the
        // add-black op and the name Kay.
        Assert.Equal(new[] { "chat_checkinfo", "relationship_remove_friend", "relationship_moveto_blacklist", "relationship_moveto_enemies", "chat_private" }, TipButtons());
        ClickTipButton(2);
        CMD_RELATION_OPCS op = Request<CMD_RELATION_OPCS>(r => true);
        Assert.Equal((12u, (byte)CONSTANT.RELATIONOP_ADDBLACK, "Kay"), (op.m_dwGUID, op.m_bOp, Text(op.m_szName)));
        // A second list request shows the list is fetched again after the operation. Result 0 from
        // the scripted reply shows in a bubble.
        Until(() => _server.Requests.OfType<CMD_RELATION_LISTCS>().Count() == 2);
        Assert.True(UIMsgCenter.IsTextInBubble("relationship_opresult_0"));

        Player.Execute("click " + path + "BtnAdd");
        Assert.True(Player.Find(path + "box").activeSelf);
        Assert.Equal("relationship_add_friend", Player.Find(path + "box/Title").GetComponent<UILabel>().text);
        // Adding by name sends GUID 0 with the typed name and closes the input box.
        Player.Execute("type " + path + "box/input Gawain");
        Player.Execute("click " + path + "box/BtnOK");
        op = Request<CMD_RELATION_OPCS>(r => Text(r.m_szName) == "Gawain");
        Assert.Equal((0u, (byte)CONSTANT.RELATIONOP_ADDFRIEND), (op.m_dwGUID, op.m_bOp));
        Assert.False(Player.Find(path + "box").activeSelf);

        Player.Execute("click " + path + "BtnEnemies");
        Request<CMD_RELATION_LISTCS>(r => r.m_bType == (byte)CONSTANT.RELATIONLIST_ENEMY);
        UICamera.Click(rows[0].gameObject);
        ClickTipButton(4);
        Assert.Equal((true, "Bors"), (ChatView.Instance.Opened(), ChatView.Instance.privateName.text));

        // The connect-time invitation from Bors, type 1 for map 20004, fills the window with the
        // expected sender and body. Accepting answers with GUID 11 and invitation ID 5, then
        // closes the window.
        Player.Execute("open InvitationUI");
        InvitationUIView invitation = MainUI.Instance.GetUIBlock("InvitationUI").GetComponent<InvitationUIView>();
        Assert.Equal(("Invitation from Bors", "Join me in Misty Forest: we both earn the reward."), (invitation.from.text, invitation.body.text));
        Player.Execute("click UI Root/Default/InvitationUI/BtnAccept");
        CMD_RELATION_INVITATION_ACKCS ack = Request<CMD_RELATION_INVITATION_ACKCS>(r => true);
        Assert.Equal((11u, (ushort)5, (byte)CONSTANT.RELATION_RE_ACCEPT), (ack.m_dwGUID, ack.m_wInvID, ack.m_bReply));
        Assert.False(MainUI.Instance.GetUIBlock("InvitationUI").Opened);
    }

    [Fact]
    public void J31_PlayersNearby()
    {
        Boot(@"{ 'CMD_RELATION_GETNEARCS': [
                    { 'class': 'CMD_RELATION_GETNEARSC', 'fields': { 'm_bResult': 0, 'm_wPage': 0, 'm_wPageCnt': 2, 'm_astList': [
                        { 'm_szName': 'Percival', 'm_wLevel': 40, 'm_szGangName': 'Grail', 'm_dwArenaRank': 3, 'm_wIconID': 2 },
                        { 'm_szName': 'Tristan', 'm_wLevel': 35, 'm_szGangName': '', 'm_dwArenaRank': 12, 'm_wIconID': 1 } ] } },
                    { 'class': 'CMD_RELATION_GETNEARSC', 'fields': { 'm_bResult': 0, 'm_wPage': 1, 'm_wPageCnt': 2, 'm_astList': [
                        { 'm_szName': 'Gawain', 'm_wLevel': 38, 'm_szGangName': 'Orkney', 'm_dwArenaRank': 7, 'm_wIconID': 1 } ] } } ] }");
        UICamera.Click(Player.Find("UI Root/MainButtons/PlayersNearby"));
        string path = "UI Root/Default/PlayersNearby/list";
        // Page 0 reports two pages, so the third row appears only after page 1 is also requested
        // and appended.
        Until(() => Player.Find(path).GetComponentsInChildren<PlayersNearbyItem>().Length == 3);

        PlayersNearbyItem[] rows = Player.Find(path).GetComponentsInChildren<PlayersNearbyItem>();
        Assert.Equal(new[] { "Percival", "Tristan", "Gawain" }, rows.Select(r => r.name.text));
        // Gang and arena rank are appended to their key text and the icon ID becomes a role_
        // sprite name. An empty gang shows the not-in-army-group text instead.
        Assert.Equal(new[] { "Lv.40", "relationship_armygroupGrail", "relationship_arenaRank3", "role_2" },
            new[] { rows[0].level.text, rows[0].army.text, rows[0].arenaRank.text, rows[0].icon.spriteName });
        Assert.Equal("relationship_nearby_notin_armygroup", rows[1].army.text);

        UICamera.Click(rows[1].gameObject);
        // A nearby player's menu has three entries. Index 1 adds Tristan as a friend by name with
        // GUID 0.
        Assert.Equal(new[] { "chat_checkinfo", "relationship_add_friend", "chat_private" }, TipButtons());
        ClickTipButton(1);
        CMD_RELATION_OPCS op = Request<CMD_RELATION_OPCS>(r => true);
        Assert.Equal((0u, (byte)CONSTANT.RELATIONOP_ADDFRIEND, "Tristan"), (op.m_dwGUID, op.m_bOp, Text(op.m_szName)));
    }

    [Fact]
    public void J32_Trumpet()
    {
        Boot("{ 'onConnect': [ " + MasterInfo() + " ] }");
        // The master's name is sent as the chat sender, so the test waits until Arthur is known.
        Until(() => CharacterManager.Instance.MasterPlayer().Name == "Arthur");
        Player.Execute("open TrumpetUI");
        string path = "UI Root/Default/TrumpetUI/";
        Assert.True(Player.Find(path + "input").GetComponent<ChatUIInput>().selected);

        // Text made only of colour markup counts as empty and brings up the chat_empty bubble.
        Player.Execute("type " + path + "input [ff0000][-]");
        Player.Execute("click " + path + "BtnSubmit");
        Assert.True(UIMsgCenter.IsTextInBubble("chat_empty"));

        // The markup is stripped from the sent content, leaving Tourney at noon, sent as a trumpet
        // message on the world channel. The window then closes.
        Player.Execute("type " + path + "input Tourney at [00ff00]noon[-]");
        Player.Execute("click " + path + "BtnSubmit");
        CMD_CHATCS chat = Request<CMD_CHATCS>(r => true);
        Assert.Equal(((byte)CONSTANT.CHAT_MESSAGE_TYPE_TRUMPET, (byte)CONSTANT.CHAT_CHANNEL_WORLD, "Arthur", "Tourney at noon"),
            (chat.m_bMsgType, chat.m_bChannel, Text(chat.m_szName), Text(chat.m_szContent)));
        Assert.False(MainUI.Instance.GetUIBlock("TrumpetUI").Opened);
    }
    [Fact]
    public void PlayersNearby_SkipsFailedAndRepeatedPages()
    {
        string page = "{ 'class': 'CMD_RELATION_GETNEARSC', 'fields': { 'm_bResult': 0, 'm_wPage': 1, 'm_wPageCnt': 2, 'm_astList': [ { 'm_szName': 'Gawain' } ] } }";
        // Replies to the nearby request come in this order: page 0, page 1, page 1 again, then a
        // failed result.
        Boot("{ 'CMD_RELATION_GETNEARCS': [ " + page.Replace("'m_wPage': 1", "'m_wPage': 0") + ", " + page + ", " + page
            + ", { 'class': 'CMD_RELATION_GETNEARSC', 'fields': { 'm_bResult': 1, 'm_wPage': 0 } } ] }");
        RelationshipManager manager = Module<RelationshipManager>.Instance;
        int fired = 0;
        List<PlayerInfoNearby> shown = null;
        // The handler counts events and keeps the last list it was given.
        RelationshipManager.RefreshNearbyList handler = (list, clear) => { fired++; shown = list; };
        manager.RefreshNearbyListEventHandler += handler;
        manager.RequestPlayersNearby(0);
        Until(() => fired == 2);
        // Twenty frames with 5 ms sleeps give any later reply real time to arrive and be handled
        // before the counts are checked.
        for (int i = 0; i < 20; i++)
        {
            System.Threading.Thread.Sleep(5);
            EngineLoop.Frame();
        }
        // Unsubscribing first stops the module from calling into this test's locals afterward.
        manager.RefreshNearbyListEventHandler -= handler;
        // Two events, a last list of two entries and page 1 of 2 show that the repeated page and
        // the failed reply changed nothing.
        Assert.Equal((2, 2, 1, 2), (fired, shown.Count, manager.CurNearbyPage, manager.NearbyPageCnt));
    }

    [Fact]
    public void Invitation_ClearedByClosing_SendsNoAnswer()
    {
        // An invitation of type 0 for map 999 is expected to give an empty body.
        Boot(@"{ 'onConnect': [ { 'class': 'CMD_RELATION_INVITATION_ACKSC', 'fields': { 'm_dwGUID': 11, 'm_wInvID': 6, 'm_bType': 0, 'm_dwMapID': 999, 'm_szName': 'Kay' } } ] }");
        Until(() => InvitationUIView.invitation != null);
        Player.Execute("open InvitationUI");
        InvitationUIView view = MainUI.Instance.GetUIBlock("InvitationUI").GetComponent<InvitationUIView>();
        Assert.Equal(("Invitation from Kay", ""), (view.from.text, view.body.text));
        Player.Execute("click UI Root/Default/InvitationUI/BtnDeny");
        Assert.Equal((byte)CONSTANT.RELATION_RE_DENY, Request<CMD_RELATION_INVITATION_ACKCS>(r => true).m_bReply);
        Player.Execute("open InvitationUI");
        // After reopening, Ignore closes the window. After waiting, the only answer sent is still
        // the one from Deny.
        Player.Execute("click UI Root/Default/InvitationUI/BtnIgnore");
        Player.Execute("wait 20");
        Assert.Single(_server.Requests.OfType<CMD_RELATION_INVITATION_ACKCS>());
        Assert.False(MainUI.Instance.GetUIBlock("InvitationUI").Opened);
    }
}
