using System.Linq;
using CProto;
using UnityEngine;
using Xunit;
using Host = UnityPlayer.Player;

public partial class GuildTests
{
    /// <summary>
    /// The key names the request class this reply list answers; the second member has m_chState 1
    /// and no role type, and the last-login entry is tied to it by role ID 8.
    /// </summary>
    private const string GangInfo = "'CMD_GANG_INFOCS': [ { 'class': 'CMD_GANG_INFOSC', 'fields': { "
        + "'m_stGang': { 'm_dwGangId': 5, 'm_szGangName': 'Lions', 'm_dwLvl': 3, 'm_szLeaderName': 'Arthur', 'm_dwRoleCnt': 2 }, 'm_stRoles': [ "
        + "{ 'm_dwRoleId': 7, 'm_szRoleName': 'Arthur', 'm_dwRoleType': 2, 'm_dwRoleLvl': 40, 'm_dwRank': 1, 'm_dwContribution': 900, 'm_dwReputation': 50, 'm_dwCombat': 12000 }, "
        + "{ 'm_dwRoleId': 8, 'm_szRoleName': 'Gawain', 'm_dwRoleLvl': 35, 'm_dwRank': 2, 'm_dwContribution': 300, 'm_dwReputation': 20, 'm_dwCombat': 9000, 'm_chState': 1 } ], "
        + "'m_stJoinRoles': [ { 'm_dwRoleId': 11, 'm_szRoleName': 'Kay' } ], 'm_stRoleTimes': [ { 'm_dwRoleId': 8, 'm_szLastLoginTime': '2026-12-01' } ] } } ]";

    [Fact]
    public void J10_GuildScreen()
    {
        Start(5, GangList + ", " + GangInfo);
        Host.Execute("open ArmyGroupUI");
        ArmyGroupUIView view = MainUI.Instance.GetUIBlock("ArmyGroupUI").GetComponent<ArmyGroupUIView>();
        // Waits for the member page, both member rows and a non-empty applicant label before any
        // assert reads them.
        Until(() => view.State2.activeSelf && view.ManagerList.GetComponentsInChildren<AGManagerItem>().Length == 2 && view.ApplyLabel.text != "");

        AGManagerItem[] rows = view.ManagerList.GetComponentsInChildren<AGManagerItem>();
        Assert.Equal(new[] { "[FFFFFF]Arthur", "[7F7F7F]Gawain" }, rows.Select(r => r.NameLabel.text));
        Assert.Equal(new[] { "[FFFFFF]armygroup_position_1", "[7F7F7F]armygroup_position_3" }, rows.Select(r => r.PositionLabel.text));
        Assert.Equal("2026-12-01", rows[1].Occupybel.text);
        // The single entry in m_stJoinRoles gives the count of 1 in the applicant label.
        Assert.Equal("armygroup_function_3(1)", view.ApplyLabel.text);

        // Index [1] picks the second row, the member with role ID 8, whose tip offers the elite
        // position.
        Host.Execute("click " + Path + "ArmyGroupUI/ManagerList/AGManagerItem(Clone)[1]");
        GameObject promote = UIRelationshipTip.Instance.Panel.GetComponentsInChildren<UILabel>()
            .First(l => l.text == "armygroup_position_elite").transform.parent.gameObject;
        UICamera.Click(promote);
        // Confirming the message box sends the promote request, checked below as role ID 8 with
        // role type 1.
        UICamera.Click(UIMsgCenter.Instance.MessageBox.YesButton);

        CMD_GANG_PROMOTECS request = Request<CMD_GANG_PROMOTECS>();
        Assert.Equal((8u, 1u), (request.m_dwRoleId, request.m_dwRoleType));

        Host.Execute("click " + Path + "ArmyGroupUI/BtnWelfare");
        AGWelfareCell[] cells = MainUI.Instance.GetUIBlock("AGWelfareUI").GetComponent<AGWelfareUIView>().Cells;
        // Waits until the third cell has its info before reading all three cells.
        Until(() => cells[2].Info != null);
        Assert.Equal(new[] { "icn_buff1 Battle EXP", "icn_buff2 Quest EXP", "icon_lock armygroup_welfare_nolevel 4" }, cells.Select(c => c.Icon.spriteName + " " + c.Label.text));
        Host.Execute("open ArmyGroupUI");
        Host.Execute("click " + Path + "ArmyGroupUI/BtnBag");
        // Clicks the disable button on the second name row; the bag view then shows that member's
        // name with its second state page active.
        Host.Execute("click " + Path + "ArmyGroupBag/NameList/AGNameItem(Clone)[1]/DisableBtn");
        Assert.Equal(("Gawain", true), (ArmyGroupBagView.Instance.NameLabel.text, ArmyGroupBagView.Instance.State2.activeSelf));
    }

    [Fact]
    public void GuildScreen_WithoutGuildListsGuilds()
    {
        // With gang ID 0 in the master info the screen shows the guild list page, and no
        // guild-info request must be sent.
        Start(0, GangList);
        Host.Execute("open ArmyGroupUI");
        ArmyGroupUIView view = MainUI.Instance.GetUIBlock("ArmyGroupUI").GetComponent<ArmyGroupUIView>();
        Until(() => view.State1.activeSelf);

        Assert.True(view.Top1.activeSelf);
        Assert.Equal(new[] { "Lions", "Wolves" }, view.AGList.GetComponentsInChildren<ArmyGroupItem>().Select(r => r.NameLabel.text));
        Assert.Empty(_server.Requests.OfType<CMD_GANG_INFOCS>());
    }
}

public partial class GuildTests
{
    [Fact]
    public void J12_GuildShop()
    {
        // Two replies are scripted for the same request class, one for shop type 4 and one for
        // type 6; the test later checks that two list requests were sent with those types in that
        // order.
        Start(5, "'CMD_SHOP_LISTCS': [ { 'class': 'CMD_SHOP_LISTSC', 'fields': { 'm_bShopType': 4, 'm_adwBaseID': [ 101, 102 ] } }, "
            + "{ 'class': 'CMD_SHOP_LISTSC', 'fields': { 'm_bShopType': 6, 'm_adwBaseID': [ 201 ] } } ]");
        UICamera.Click(Host.Find("UI Root/MainButtons/AGShopUI"));
        AGShopView view = MainUI.Instance.GetUIBlock("AGShopUI").GetComponent<AGShopView>();
        Until(() => view.List.transform.childCount == 2);

        ShopItem[] rows = view.List.GetComponentsInChildren<ShopItem>();
        Assert.Equal(new[] { "Iron Sword", "Leather Armor" }, rows.Select(r => r.NameLabel.text));
        Assert.Equal(new[] { "500", "300" }, rows.Select(r => r.PriceLabel.text));
        // These counts are the LIFEATT_DADI and LIFEATT_FEATS values, 1200 and 340, that Start
        // puts in the master info.
        Assert.Equal(("1200", "340"), (view.CountLabel.text, view.FeatsCountLabel.text));

        // Clicking the second row and confirming buys base ID 102, the second entry of the type-4
        // list reply.
        Host.Execute("click " + Path + "AGShopUI/List/AGShopItem(Clone)[1]");
        UICamera.Click(UIMsgCenter.Instance.MessageBox.YesButton);
        Assert.Equal(102u, Request<CMD_SHOP_BUYCS>().m_dwBaseID);

        // The repurchase button switches to the type-6 list, which holds the single base ID 201,
        // and highlights the button sprite.
        Host.Execute("click " + Path + "AGShopUI/RepurchaseBtn");
        Until(() => view.List.transform.childCount == 1);
        Assert.Equal("Iron Ore", view.List.GetComponentInChildren<ShopItem>().NameLabel.text);
        Assert.Equal("autobattle_timehl", view.RepurchaseBtn.GetComponentInChildren<UISprite>().spriteName);
        // Waits for the second list request before comparing the shop types in send order.
        Until(() => _server.Requests.OfType<CMD_SHOP_LISTCS>().Count() == 2);
        Assert.Equal(new byte[] { 4, 6 }, _server.Requests.OfType<CMD_SHOP_LISTCS>().Select(r => r.m_bShopType));
    }
}
