/*
 * Drives the tower (babel), tavern card draw, evening tower, arena and lottery screens against a
 * scripted server and checks labels, sprites and the requests each click produces. Start boots
 * with 500 gold plus any messages pushed on connect, such as the bag info, then waits for the
 * master player's base info. Most tests follow the same order: open or click into a UI block, wait
 * for the scripted reply to fill it, assert what is shown, then click on and read the request with
 * Request<T>. One test subscribes to the arena log event directly instead of going through the UI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Core;
using Assets.GameLogic.GameModules.GameOnlineModule;
using Assets.GameLogic.GameModules.QUAinshowModule;
using CProto;
using UnityEngine;
using Xunit;
using Host = UnityPlayer.Player;

public class TowerArenaTests : GameTest
{
    /// <summary>
    /// The bag info is pushed on connect for the screens that need a container before they work;
    /// its capacity is 20.
    /// </summary>
    private const string Bag = "{ 'class': 'CMD_PACKOBJ_INFOSC', 'fields': { 'm_bConType': 1, 'm_bCapacity': 20 } }";

    private void Start(string replies, string pushed = null)
    {
        // The pushed messages follow the master info in the onConnect list, so they arrive after
        // it; with no pushed messages the list holds only the master info.
        Boot("{ 'onConnect': [ " + MasterInfo((CONSTANT.LIFEATT_GOLD, 500)) + (pushed != null ? ", " + pushed : "") + " ], " + replies + " }");
        // Waiting for RoleBaseInfo means the master info has been handled before any screen is
        // opened.
        Until(() => Module<Assets.GameLogic.GameModules.CharacterModule.CharacterManager>.Instance.MasterPlayer().RoleBaseInfo != null);
    }

    [Fact]
    public void J21_Tower()
    {
        // The fight request gets a babel info reply, not a fight reply; with m_dwRoleStat 1 it
        // makes the revive panel appear.
        Start("'CMD_BABEL_INFOCS': [ { 'class': 'CMD_BABEL_INFOSC', 'fields': { 'm_dwCurrentTower': 8, 'm_dwMonsterGroupId': 301, "
            + "'m_dwRevivalLeft': 1, 'm_dwMyRecord': 12, 'm_dwGemAward': [ 1, 0 ] } } ], "
            + "'CMD_BABEL_FIGHTCS': [ { 'class': 'CMD_BABEL_INFOSC', 'fields': { 'm_dwCurrentTower': 8, 'm_dwRevivalLeft': 1, 'm_dwGemAward': [ 1, 0 ], 'm_dwRoleStat': 1 } } ]");
        UICamera.Click(Host.Find("UI Root/MainButtons/BabelUI"));
        BabelFloorList list = BabelUIView.Instance.FloorList;
        Until(() => list.CurrentCell != null);

        BabelFloorCell[] cells = list.PanelGrid.transform.GetChild(0).GetComponent<BabelFloorPanel>().Cells;
        // At current tower 8 the first panel shows one cleared floor, the current floor and three
        // locked ones. The current cell is the second, on panel index 0.
        Assert.Equal(new[] { "babel_have", "babel_current", "babel_lock", "babel_lock", "babel_lock" }, cells.Select(c => c.Icon.spriteName));
        Assert.Same(cells[1], list.CurrentCell);
        Assert.Equal(0, list.GetCurrentIndex());
        BabelBossPanel boss = BabelUIView.Instance.BossPanel;
        Assert.Equal(("Stone Golem", "Monster/golem"), (boss.NameLabel.text, boss.AppearanceRoot.transform.GetChild(0).name));

        // Clicking the first cell claims its gem award, sending award type 0 for tower 1. The
        // fight button then sends the current tower 8 and monster group 301 from the info reply.
        Host.Execute("click UI Root/Default/BabelUI/FloorList/PanelGrid/MainInfoPanel(Clone)/Cells0");
        Host.Execute("click UI Root/Default/BabelUI/BtnFight");
        CMD_BABEL_AWARDCS award = Request<CMD_BABEL_AWARDCS>();
        Assert.Equal((0, 1), (award.m_dwType, award.m_dwTower));
        CMD_BABEL_FIGHTCS fight = Request<CMD_BABEL_FIGHTCS>();
        Assert.Equal((8, 301), (fight.m_dwCurrentTower, fight.m_dwMonsterGroupId));
        Until(() => BabelUIView.Instance.RevivePanel.gameObject.activeSelf);
        Host.Execute("click UI Root/Default/BabelUI/RevivePanel/BtnRevive");
        Request<CMD_BABEL_REVIVALCS>();
    }

    [Fact]
    public void J24_TavernAndTarot()
    {
        Start("'CMD_TAVERN_INFOCS': [ { 'class': 'CMD_TAVERN_INFOSC', 'fields': { 'm_dwFreeCount': 3, 'm_dwFreeCD': 0 } } ], "
            + "'CMD_TAVERN_OPEN_CARDCS': [ { 'class': 'CMD_TAVERN_OPEN_CARDSC', 'fields': { 'm_dwGetCard': 12, 'm_adwMissCard': [ 1, 5, 600, 2 ] } } ]");
        Host.Execute("open Tavern");
        TavernView view = TavernView.Instance;
        // The free-info label joins its key with the free count 3 and 5; the wait means the info
        // reply has been applied.
        Until(() => view.FreeInfo.text == "tavern_intro13_2 3 5");
        Host.Execute("click UI Root/Default/Tavern/Introduction/Button");
        Host.Execute("wait 30");
        // Card2 is clicked, so the drawn card 12 is expected at position 2 and the four missed
        // cards fill the other positions in their reply order: 1, 5, 12, 600, 2.
        Host.Execute("click UI Root/Default/Tavern/Cards/Card2");
        CMD_TAVERN_OPEN_CARDCS open = Request<CMD_TAVERN_OPEN_CARDCS>();
        Assert.Equal((0u, (byte)0), (open.m_dwType, open.m_bTenfold));
        TarotCard[] cards = view.Cards.GetComponentsInChildren<TarotCard>();
        Until(() => cards.All(c => c.BG.spriteName == "tavern_card_front"));
        Assert.Equal(new[] { "1", "5", "12", "600", "2" }, cards.Select(c => c.Label.text));
        Assert.Equal(new[] { "callup_0", "callup_1", "callup_3", "callup_3", "callup_0" }, cards.Select(c => c.Icon.spriteName));

        Host.Execute("wait 100");
        Host.Execute("click UI Root/Default/Tavern/BtnMaster");
        // The AllMode1 radio switches to the tenfold draw: the card click asks for confirmation
        // first, then sends type 1 with m_bTenfold 1. The request is picked by its type so the
        // earlier single draw is not returned.
        Host.Execute("click UI Root/Default/Tavern/radios/AllMode1");
        Host.Execute("wait 30");
        Host.Execute("click UI Root/Default/Tavern/Cards/Card1");
        UICamera.Click(UIMsgCenter.Instance.MessageBox.YesButton);
        open = Request<CMD_TAVERN_OPEN_CARDCS>(r => r.m_dwType == 1);
        Assert.Equal(1, open.m_bTenfold);

        Host.Execute("wait 200");
        Host.Execute("click UI Root/Default/Tavern/ReturnBtn");
        Host.Execute("click UI Root/Default/Tavern/Introduction/Button");
        Host.Execute("wait 30");
        Host.Execute("click UI Root/Default/Tavern/Cards/Card0");
        // After returning to the single mode, the test waits until three open requests exist
        // before reading the latest one, which must be type 0 again.
        Until(() => _server.Requests.OfType<CMD_TAVERN_OPEN_CARDCS>().Count() == 3);
        open = Request<CMD_TAVERN_OPEN_CARDCS>();
        Assert.Equal((0u, (byte)0), (open.m_dwType, open.m_bTenfold));
    }

    [Fact]
    public void EveningTower_RankingFallsBackToBabelWhenClosed()
    {
        Start("'CMD_GODSTREASURE_TOWER_INFOCS': [ { 'class': 'CMD_GODSTREASURE_TOWER_INFOSC', 'fields': { 'm_dwCurrentTower': 3, "
            + "'m_dwMonsterGroupId': 103, 'm_dwRevivalLeft': 2, 'm_dwMyRecord': 5, 'm_dwGemAward': [ 2, 0 ], 'm_dwResetCnt': 1, 'm_dwItemResetCnt': 2 } } ], "
            + "'CMD_GODSTREASURE_TOWER_RANKCS': [ { 'class': 'CMD_GODSTREASURE_TOWER_RANKSC', 'fields': { 'm_stTopRankInfo': [ { 'm_szName': 'Cora', "
            + "'m_RoleArmyRank': 3, 'm_dwTower': 9 } ], 'm_stSelfInfo': { 'm_szName': 'Arthur', 'm_RoleArmyRank': 1, 'm_dwTower': 5 }, 'm_stSelfRank': 4 } } ]", Bag);
        Host.Execute("open EveningUI");
        EveningUIView evening = MainUI.Instance.GetUIBlock("EveningUI").GetComponent<EveningUIView>();
        Until(() => evening.ReviveLabel.text != "");
        // Revives show m_dwRevivalLeft 2, and resets read 1/2 from m_dwResetCnt 1 and
        // m_dwItemResetCnt 2.
        Assert.Equal(("Moonless Stair", "2", "1/2"), (evening.TowerLabel.text, evening.ReviveLabel.text, evening.ResetLabel.text));
        Assert.Equal(new[] { "Godtower4", "Godtower5", "Godtower3", "Godtower3", "Godtower3", "Godtower2" },
            evening.Floors.GetComponentsInChildren<EventingCell>().Take(6).Select(c => c.Icon.spriteName));
        // The clicked floor cell sends an award request for tower 2, while the fight button sends
        // the current tower 3 with monster group 103.
        Host.Execute("click UI Root/Default/EveningUI/Floors/0/1");
        Assert.Equal(2, Request<CMD_GODSTREASURE_TOWER_AWARDCS>().m_dwTower);
        Host.Execute("click UI Root/Default/EveningUI/BtnFight");
        CMD_GODSTREASURE_TOWER_FIGHTCS fight = Request<CMD_GODSTREASURE_TOWER_FIGHTCS>();
        Assert.Equal((3, 103), (fight.m_dwCurrentTower, fight.m_dwMonsterGroupId));

        // The rank button of the evening window fills the babel rank view from the evening-tower
        // rank reply. The top entry is ranked 1, the player's own row shows rank 4, and no babel
        // rank request may be sent.
        Host.Execute("click UI Root/Default/EveningUI/BtnRank");
        BabelRankUIView rank = MainUI.Instance.GetUIBlock("BabelRankUI").GetComponent<BabelRankUIView>();
        Until(() => rank.SelfItem.NameLabel.text != "");
        BabelRankTheme top = rank.List.GetComponentInChildren<BabelRankTheme>();
        Assert.Equal(("Cora", "1", "armyrank_3"), (top.NameLabel.text, top.RankLabel.text, top.ArmyRankIcon.spriteName));
        Assert.Equal(("Arthur", "4"), (rank.SelfItem.NameLabel.text, rank.SelfItem.RankLabel.text));
        Assert.Empty(_server.Requests.OfType<CMD_BABEL_RANKCS>());

        // Opening the rank view directly, outside the evening window, is expected to request the
        // babel ranking.
        Host.Execute("open BabelRankUI");
        Host.Execute("open BabelRankUI");
        Request<CMD_BABEL_RANKCS>();
    }

    [Fact]
    public void ArenaLog_KeepsLastFiveFightsAndOwnFightsApart()
    {
        // Six reports are built; the player is the attacker in reports 2 and 5, with defenders
        // named F1 to F6.
        string reports = string.Join(", ", Enumerable.Range(1, 6).Select(i => "{ 'class': 'CMD_ABATTOIR_FIGHT_REPORTSC', 'fields': { 'm_stFightRecord': { "
            + "'m_szAttackName': '" + (i == 2 || i == 5 ? "Arthur" : "Dan") + "', 'm_szDefenceName': 'F" + i + "', 'm_szReplayUUID': 'R' } } }"));
        Start("'CMD_ABATTOIR_ENTERCS': [ " + reports + " ]");
        List<QUAinshowLogClass> all = null, own = null;
        // The handler stores both lists passed by the event: all fights and the player's own
        // fights.
        QUAinshowManager.Instance.QUAinshowLogInfoEvent += (a, m) => (all, own) = (a, m);
        QUAinshowManager.Instance.SendOpenUIMessage();
        Until(() => all != null && all.Last().DeName == "F6");
        // Only the latest five fights are kept, so F1 is dropped. The player's two own fights stay
        // in the own list, which is checked from its end.
        Assert.Equal(new[] { "F2", "F3", "F4", "F5", "F6" }, all.Select(l => l.DeName));
        Assert.Equal(new[] { "F2", "F5" }, own.Skip(own.Count - 2).Select(l => l.DeName));
    }

    [Fact]
    public void J22_Arena()
    {
        // The join request's scripted reply sequence contains a cooldown of 30, the arena info,
        // one report, and the final ranking.
        Start("'CMD_ABATTOIR_FIGHICS': [ { 'class': 'CMD_ABATTOIR_FIGHISC', 'fields': { 'm_sCoolDate': 30 } }, "
            + "{ 'class': 'CMD_ABATTOIR_INFOSC', 'fields': { 'm_dwFightCount': 4, 'm_dwWinningStreak': 2, 'm_dwGold': 300, 'm_dwItemId': 201, "
            + "'m_dwToalGolds': 1200, 'm_dwItemToal': 3 } }, { 'class': 'CMD_ABATTOIR_FIGHT_REPORTSC', 'fields': { 'm_stFightRecord': { "
            + "'m_szAttackName': 'Arthur', 'm_dwAttackWinningStreaks': 1, 'm_szDefenceName': 'Bob', 'm_bIsAttackerWin': 1, 'm_szReplayUUID': 'R1' } } }, "
            + "{ 'class': 'CMD_ABATTOIR_FINSC', 'fields': { 'm_stAbattoirResultsInfoOther': [ { 'm_szName': 'Bob', 'm_sWinningStreakFirst': 7 }, "
            + "{ 'm_szName': 'Arthur', 'm_sWinningStreakFirst': 3, 'm_sWinningStreakFirstCounts': 2 } ], 'm_stAbattoirResultsInfoSelf': { 'm_sRank': 2 } } } ]", Bag);
        Host.Execute("open QUAinshowUI");
        Host.Execute("wait 1");
        QUAinshowUI view = MainUI.Instance.GetUIBlock("QUAinshowUI").GetComponent<QUAinshowUI>();
        ArenaCD arenaCD = view.GetComponentInChildren<ArenaCD>();
        Assert.Equal("mainui_arena", arenaCD.Label.text);

        Host.Execute("click UI Root/Default/QUAinshowUI/BtnJoin");
        // The join request is expected to carry m_bPlaceholder 1. The report then fills the first
        // poster line, and the game switches to the battle state.
        Assert.Equal(1, Request<CMD_ABATTOIR_FIGHICS>().m_bPlaceholder);
        Until(() => view.Poster_lab[0].text != "");
        Assert.Equal("QUA_Show_LOgWin1 [FFFF00]Arthur[FFFFFF] Bob 2", view.Poster_lab[0].text);
        Assert.Equal("BattleState", StateManager.Instance.CurrentStateName);

        Host.Execute("open QUAinshowUI");
        Host.Execute("open QUAinshowUI");
        // About two seconds after the arena window is opened twice, the 30-second cooldown reads
        // 00:00:29.
        Host.Execute("wait 2");
        Assert.Equal("00:00:29", arenaCD.Label.text);
        // The totals come from m_dwToalGolds and m_dwItemToal, and the item sprite name pads item
        // id 201 to four digits as item0201.
        Assert.Equal(("1200", "3", "item0201"), (view.reward1_lab.text, view.reward3_lab.text, view.reward2_sp.spriteName));
        Assert.Equal("QUA_Show_WINreward 300", view.Winreward.text);
        Assert.Equal(new[] { "Bob", "Arthur", "" }, view.rankName.Take(3).Select(l => l.text));
        // The first ranking line carries one value (7), while the player's line carries both the
        // value 3 and the count 2; the third rank name stays empty because only two entries were
        // sent.
        Assert.Equal(("QUA_Show_RANK2 7", "QUA_Show_RANK1 3 2", "2"), (view.rankValues[0].text, view.rankValues[1].text, view.Myrank.text));

        // After the long wait, clicking the first poster's link asks for the replay whose UUID
        // came in the report.
        Host.Execute("wait 900");
        Host.Execute("click UI Root/Default/QUAinshowUI/Poster_lab0/0");
        Assert.Equal("R1", System.Text.Encoding.UTF8.GetString(Request<CMD_ABATTOIR_LOOKUP_RECORDCS>().m_RecordUUID));
    }

    [Fact]
    public void J23_Lottery()
    {
        // Six prize entries of treasure type 1 are built, so the wait below and the wheel both
        // count six.
        string prizes = string.Join(", ", new[] { 101, 102, 201, 301, 5001, 5002 }.Select(id => "{ 'm_dwTreasureType': 1, 'm_dwItemId': " + id + " }"));
        Start("'CMD_LOTTERY_HUNTCS': [ { 'class': 'CMD_LOTTERY_HUNTSC', 'fields': { 'm_dwResult': 0, 'm_dwItemId': 201 } } ]",
            Bag + ", { 'class': 'CMD_LOTTERY_INFOSC', 'fields': { 'm_astTreasure': [ " + prizes + " ], 'm_adwGoldPerTime': [ 10, 20, 30, 40 ], "
            + "'m_dwHeroKeyID': 301, 'm_dwDragonKeyID': 5003 } }");
        Until(() => Assets.GameLogic.GameModules.LotteryManager.LotteryManager.Instance.getTreasureItem1().Length == 6);
        Host.Execute("open LotteryUI_Main");
        LotteryUI_Main menu = MainUI.Instance.GetUIBlock("LotteryUI_Main").GetComponent<LotteryUI_Main>();
        // The crystal label shows the 500 gold from Start, and no hero keys are held.
        Assert.Equal(("500", "0"), (menu.CystalLabel.text, menu.HeroKeyLabel.text));
        Host.Execute("click UI Root/Default/LotteryUI_Main/HeroKeyLabel");
        Assert.StartsWith("[18AADB]lottery_key_hero\n\n[CC6600]lottery_key_hero_tip", UITextTip.Instance.Text.text);

        Host.Execute("click UI Root/Default/LotteryUI_Main/BtnPlace_Hero");
        LotteryUI_Content wheel = MainUI.Instance.GetUIBlock("LotteryUI_Content").GetComponent<LotteryUI_Content>();
        Until(() => wheel.picker.getElementCount() == 6);
        Host.Execute("click UI Root/Default/LotteryUI_Content/CrystalLabel");
        Assert.Equal("[18AADB]tips_crystal", UITextTip.Instance.Text.text);
        Host.Execute("click UI Root/Default/LotteryUI_Content/BtnOne");
        UICamera.Click(UIMsgCenter.Instance.MessageBox.YesButton);
        CMD_LOTTERY_HUNTCS hunt = Request<CMD_LOTTERY_HUNTCS>();
        // The single hunt goes out as type 1, times 0, after the cost confirmation.
        Assert.Equal((1u, 0u), (hunt.m_dwType, hunt.m_dwTimes));
        // While the wheel spins, BtnOne reads "worldmap_stop"; clicking it again stops the spin.
        // The result dialog then names the item shown on the picker, and the button returns to its
        // single-draw label.
        Until(() => wheel.LabelOne.text == "worldmap_stop");
        Host.Execute("click UI Root/Default/LotteryUI_Content/BtnOne");
        Until(() => wheel.DialogResult.activeSelf);
        Assert.Equal(("Iron Ore", "Iron Ore", "lottery_onetime"), (wheel.DialogResult_Name.text, wheel.picker.CurrentLabelTitle, wheel.LabelOne.text));
    }
}
