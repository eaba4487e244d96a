/*
 * Exercises tactics, buddy team, destiny stones, the destiny shop, wing upgrades, the tattoo bag
 * and soul catching against scripted servers. Each test boots with connect messages built from
 * small JSON helpers, waits until the modules hold that data, then opens a screen with
 * Host.Execute. It clicks or drags by path or calls UICamera.Click directly, and checks both the
 * widget state and the requests recorded for the server. Because each Execute command runs one
 * frame after its action, asserts can follow a click directly, while server replies are awaited
 * with Until.
 */
using System;
using System.Linq;
using Assets.Core;
using Assets.GameLogic.GameModules.BuddyModule;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.DestinyModule;
using Assets.GameLogic.GameModules.TattooModule;
using Assets.GameLogic.GameModules.MiracleModule;
using Assets.GameLogic.GameModules.ItemBagModule;
using Assets.GameLogic.GameModules.GameOnlineModule;
using CProto;
using UnityEngine;
using Xunit;
using Host = UnityPlayer.Player;

public class DestinyTacticsTests : GameTest
{
    /// <summary>
    /// Builds one tactic object. The feats value is what the tactic's next level costs in the
    /// test's data: level 3 costs 200, and upgrading from 5000 feats leaves the 4800 in the reply.
    /// </summary>
    private static string TacticsObj(int id, int level, int feats, int updateLevel)
    {
        return "{ 'm_wTacticsID': " + id + ", 'm_wLevel': " + level + ", 'm_dwFeats': " + feats + ", 'm_wUpdateLevel': " + updateLevel + " }";
    }

    [Fact]
    public void J26_Tactics()
    {
        Boot("{ 'onConnect': [ " + MasterInfo((CONSTANT.LIFEATT_LEVEL, 30)) + " ],"
            + " 'CMD_TACTICS_INFOCS': [ { 'class': 'CMD_TACTICS_INFOSC', 'fields': { 'm_dwFeats': 5000, 'm_astTactics': [ "
            + TacticsObj(1, 3, 200, 20) + ", " + TacticsObj(2, 0, 100, 40) + " ] } } ],"
            + " 'CMD_TACTICS_UPGRADECS': [ { 'class': 'CMD_TACTICS_UPGRADESC', 'fields': { 'm_dwFeats': 4800, 'm_dwCDTime': 60, 'm_stTactics': "
            + TacticsObj(1, 4, 250, 20) + " } } ] }");
        // A non-zero level means the pushed master info has been applied.
        Until(() => CharacterManager.Instance.MasterPlayer().GetAttribute(CONSTANT.LIFEATT_LEVEL) != 0);

        Host.Execute("open Tactics");
        TacticsView view = TacticsView.Instance;
        Until(() => view.TacticsGrid.transform.childCount == 2);
        TacticsItem[] items = view.TacticsGrid.GetComponentsInChildren<TacticsItem>();
        Assert.Equal(new[] { "Iron Wall", "Sharp Blade" }, items.Select(i => i.Name.text));
        // Tactic 2 is at level 0 and shows an empty attribute, while tactic 1 at level 3 shows
        // +60.
        Assert.Equal(new[] { "+60", "" }, items.Select(i => i.Attribute.text));
        Assert.Equal(("Lv.3", "Defence +60", "200tips_feats"), (view.TacticsInfo.TacticsLevel.text, view.StarManager.AllEffectLabel.text, view.StarManager.Cost.text));

        StarNode next = view.StarManager.CurrentStarNode;
        // The next star node's index equals the current level: 3 here and 4 after the upgrade.
        Assert.Equal((3, 2), (next.NodeIndex, next.State));
        UICamera.Click(next.gameObject);
        Until(() => view.TacticsInfo.TacticsLevel.text == "Lv.4");
        Assert.Equal(1, Request<CMD_TACTICS_UPGRADECS>().m_wTacticsID);
        Assert.Equal(("4800tips_feats", 4), (view.StarManager.Have.text, view.StarManager.CurrentStarNode.NodeIndex));
    }

    private static string Role(int id, int baseId, string name)
    {
        // The attribute array is empty, so a buddy's level reads as 0 in its tip ("Lv.0").
        return "{ 'm_dwRoleID': " + id + ", 'm_dwBaseID': " + baseId + ", 'm_szName': '" + name + "', 'm_adwAttr': [] }";
    }

    [Fact]
    public void J28_BuddyTeam()
    {
        Boot("{ 'onConnect': [ " + MasterInfo((CONSTANT.LIFEATT_LEVEL, 30)) + ", { 'class': 'CMD_BARRACK_TEAM_INFOSC', 'fields': { 'm_astRole': [ "
            + Role(21, 2, "Robin") + ", " + Role(22, 3, "Merlin") + " ] } } ] }");
        Until(() => BuddyManager.Instance.BuddyTeam.GetBuddys().Count == 2);

        Host.Execute("open FormationUI");
        BuddyTeamView view = MainUI.Instance.GetUIBlock("FormationUI").GetComponent<BuddyTeamView>();
        Until(() => view.TeamTable.GetCell(1) != null && view.TeamTable.GetCell(1).IconSprite.enabled);
        TeamBuddyCell[] cells = view.TeamTable.GetComponentsInChildren<TeamBuddyCell>();
        // Base ids 2 and 3 appear as role_12 and role_13, so the sprite name is not the base id
        // itself. The four team cells hold roles 21 and 22 and two empty cells with RoleID 0.
        Assert.Equal(new[] { "role_12", "role_13" }, cells.Take(2).Select(c => c.IconSprite.spriteName));
        Assert.Equal(new uint[] { 21, 22, 0, 0 }, cells.Select(c => c.RoleID));
        Host.Execute("click " + Path(cells[1].gameObject));
        Host.Execute("wait 10");
        Assert.Equal("Merlin\nLv.0", UITextTip.Instance.Text.text);
    }

    [Fact]
    public void DestinyInfo_RepeatedRoleReplacesItsStones()
    {
        // OBJ is replaced to make two infos for the same role 7, first with stone 5001 and then
        // with 5003.
        string info = "{ 'class': 'CMD_DESTINY_STONE_INFOSC', 'fields': { 'm_dwRoleID': 7, 'm_stDestinyStonePkg': { 'm_destinyStoneAstrolabe': [ { 'm_items': [ { 'm_dwObjID': OBJ } ] } ] } } }";
        Boot("{ 'onConnect': [ " + info.Replace("OBJ", "5001") + ", " + info.Replace("OBJ", "5003") + " ] }");
        Until(() => Module<DestinyManager>.Instance.CurrentDestinyInfo != null
            && Module<DestinyManager>.Instance.CurrentDestinyInfo.DestinyStoneInfo[7].m_destinyStoneAstrolabe[0].m_items[0].m_dwObjID == 5003);
        // Exactly one role entry remains and it holds 5003, so the second info replaced the first
        // instead of adding to it.
        DestinyStonePkg stones = Assert.Single(Module<DestinyManager>.Instance.CurrentDestinyInfo.DestinyStoneInfo).Value;
        Assert.Equal(5003u, stones.m_destinyStoneAstrolabe[0].m_items[0].m_dwObjID);
    }

    private static string Bag(params (int id, int pos, int num)[] items)
    {
        // Container type 1 with capacity 10 is the item bag that GetItemCountByID reads in these
        // tests.
        return "{ 'class': 'CMD_PACKOBJ_INFOSC', 'fields': { 'm_bConType': 1, 'm_bCapacity': 10, 'm_astPackObj': [ "
            + string.Join(", ", items.Select(i => "{ 'm_dwBaseID': " + i.id + ", 'm_bPos': " + i.pos + ", 'm_bNum': " + i.num + " }")) + " ] } }";
    }

    private static string StoneSlot(int obj, int attr, int value)
    {
        // StoneSlot(0, 0, 0) is used as an empty slot. The attr codes map to labels in the
        // asserts: 0 gives role_physicAttack, 1 gives role_physicDef and 2 gives role_magicAttack.
        return "{ 'm_dwObjID': " + obj + ", 'm_wAttr': " + attr + ", 'm_wAttrAddValue': " + value + " }";
    }

    [Fact]
    public void J25_DestinyStones()
    {
        string empty = StoneSlot(0, 0, 0);
        // Two astrolabes of five slots each. The first has stone 5001 (attr 0, +15) in slot 0, and
        // the second has 5003 (attr 2, +30) in slot 0. The place reply puts 5002 (attr 1, +8) at
        // position 1.
        Boot("{ 'onConnect': [ " + MasterInfo((CONSTANT.LIFEATT_DESTINY_STONE_COUNT, 3000)) + ", " + Bag((5002, 0, 2)) + ","
            + " { 'class': 'CMD_DESTINY_STONE_INFOSC', 'fields': { 'm_dwRoleID': 7, 'm_stDestinyStonePkg': { 'm_destinyStoneAstrolabe': [ { 'm_items': [ "
            + StoneSlot(5001, 0, 15) + ", " + empty + ", " + empty + ", " + empty + ", " + empty + " ] }, { 'm_items': [ "
            + StoneSlot(5003, 2, 30) + ", " + empty + ", " + empty + ", " + empty + ", " + empty + " ] } ] } } } ],"
            + " 'CMD_DESTINY_STONE_REMOVECS': [ { 'class': 'CMD_DESTINY_STONE_REMOVESC', 'fields': { 'm_dwRoleID': 7 } } ],"
            + " 'CMD_DESTINY_STONE_PLACECS': [ { 'class': 'CMD_DESTINY_STONE_PLACESC', 'fields': { 'm_dwRoleID': 7, 'm_bDestinyStoneItemPosition': 1,"
            + " 'm_bDestinyStoneItemObj': " + StoneSlot(5002, 1, 8) + " } } ] }");
        Until(() => Module<DestinyManager>.Instance.CurrentDestinyInfo != null && ItemBag.Instance.GetItemCountByID(5002) == 2);

        Host.Execute("open Destiny");
        DestinyUIView view = MainUI.Instance.GetUIBlock("Destiny").GetComponent<DestinyUIView>();
        Until(() => view.ShowNumber.text != "");
        // A filled slot shows background Dstone3. After the stone is removed it shows Dstone1.
        Assert.Equal(("Arthur", "item5001", "role_physicAttack: 15", "Dstone3", "3000"),
            (view.Gr.GetComponentInChildren<DestinyUICell>().Name.text, view.stone_0.spriteName, view.stone_vales[0].text, view.bgstone[0].spriteName, view.ShowNumber.text));

        Host.Execute("click UI Root/Default/Destiny/Slot0");
        DestinyUIMosaic mosaic = view.Mosaic.GetComponent<DestinyUIMosaic>();
        // The mosaic panel lists bag stone 5002 with count 2 and hides uisprite_0.
        Assert.Equal(("2", "item5002", false), (mosaic.lable_1.text, mosaic.uisprite_1.spriteName, mosaic.uisprite_0.gameObject.activeSelf));
        Host.Execute("click UI Root/Default/Destiny/Mosaic/BtnRemove");
        UICamera.Click(UIMsgCenter.Instance.MessageBox.YesButton);
        CMD_DESTINY_STONE_REMOVECS remove = Request<CMD_DESTINY_STONE_REMOVECS>();
        Until(() => !view.stone_0.enabled);
        // The remove request names role 7, astrolabe type 0 and position 0, the slot clicked
        // first.
        Assert.Equal((7u, 0, 0), (remove.m_dwRoleID, remove.m_bDestinyStoneAstrolabeType, remove.m_bDestinyStoneItemPosition));
        Assert.Equal(("", "Dstone1"), (view.stone_vales[0].text, view.bgstone[0].spriteName));

        Host.Execute("click UI Root/Default/Destiny/Slot1");
        // The stone to place is a child of Mosaic named after its item id.
        Host.Execute("click UI Root/Default/Destiny/Mosaic/5002");
        UICamera.Click(UIMsgCenter.Instance.MessageBox.YesButton);
        CMD_DESTINY_STONE_PLACECS place = Request<CMD_DESTINY_STONE_PLACECS>();
        Assert.Equal((7u, 5002u, 0, 1), (place.m_dwRoleID, place.m_dwItemID, place.m_bDestinyStoneAstrolabeType, place.m_bDestinyStoneItemPosition));
        Until(() => view.stone_vales[1].text == "role_physicDef: 8");

        Host.Execute("click UI Root/Default/Destiny/BtnRight");
        // BtnRight switches to the second astrolabe, whose slot 0 shows 5003's +30 magic attack.
        // BtnLeft goes back to the first astrolabe, whose slot 1 shows the placed +8.
        Assert.Equal(("Destiny_Type_WATER", "role_magicAttack: 30"), (view.centerlabel.text, view.stone_vales[0].text));
        Host.Execute("click UI Root/Default/Destiny/BtnLeft");
        Assert.Equal(("Destiny_Type_SOLL", "role_physicDef: 8"), (view.centerlabel.text, view.stone_vales[1].text));
        Host.Execute("click UI Root/Default/Destiny/BtnRight");
        Host.Execute("click UI Root/Default/Destiny/Gr/7");
        // After BtnRight, clicking the role cell Gr/7 shows the first astrolabe again, and its
        // slot 0 is still empty from the removal.
        Assert.Equal(("Destiny_Type_SOLL", ""), (view.centerlabel.text, view.stone_vales[0].text));
    }

    [Fact]
    public void DestinyShop_BuysWithEnoughStonesAndSells()
    {
        // The master holds 1200 destiny stones. The first shop item costs 1000, so the buy goes
        // through, while 5003 costs 3000 and is refused.
        Boot("{ 'onConnect': [ " + MasterInfo((CONSTANT.LIFEATT_DESTINY_STONE_COUNT, 1200)) + ", " + Bag((5002, 0, 2)) + " ],"
            + " 'CMD_DESTINY_STONE_COMPOUNDCS': [ { 'class': 'CMD_DESTINY_STONE_COMPOUNDSC', 'fields': { 'm_bResult': 0 } } ] }");
        Until(() => CharacterManager.Instance.MasterPlayer().GetAttribute(CONSTANT.LIFEATT_DESTINY_STONE_COUNT) != 0 && ItemBag.Instance.GetItemCountByID(5002) == 2);

        Host.Execute("open DestinyShop");
        DestinyShopUIView shop = MainUI.Instance.GetUIBlock("DestinyShop").GetComponent<DestinyShopUIView>();
        Assert.Equal(3, shop.Gr.GetComponentsInChildren<DestinyShopUICell>().Length);
        // Sell value 250, and the attribute text is a 10 - 20 range ending in a newline.
        Assert.Equal(("1000", "250", "role_physicAttack:10 - 20\n"), (shop.buyValue.text, shop.SellValue.text, shop.Att.text));
        Host.Execute("click UI Root/Default/DestinyShop/BtnBuy");
        UICamera.Click(UIMsgCenter.Instance.MessageBox.YesButton);
        Until(() => UIMsgCenter.IsTextInBubble("buy_success"));
        Assert.Equal(5001u, Request<CMD_DESTINY_STONE_COMPOUNDCS>().m_dwObjectID);

        Host.Execute("click UI Root/Default/DestinyShop/Gr/5003");
        Host.Execute("click UI Root/Default/DestinyShop/BtnBuy");
        Assert.True(UIMsgCenter.IsTextInBubble("Destiny_Shop_NOT"));
        Assert.Equal(("tactics_itemHL", "3000"), (shop.Gr.transform.Find("5003").GetComponent<DestinyShopUICell>().Bg.spriteName, shop.buyValue.text));
        // The refused buy sends no second compound request, and the selected cell is highlighted
        // with tactics_itemHL.
        Assert.Single(_server.Requests.OfType<CMD_DESTINY_STONE_COMPOUNDCS>());

        Host.Execute("click UI Root/Default/DestinyShop/Gr/5002");
        Host.Execute("click UI Root/Default/DestinyShop/BtnChange");
        Assert.Equal("Destiny_Shop_AllCount2", shop.StoneAllCountLabel.text);
        // Max sets the sell count to all stones held, so the request carries 5002 with a count of
        // 2.
        Host.Execute("click UI Root/Default/DestinyShop/stoneChangeDescription/Max");
        Host.Execute("click UI Root/Default/DestinyShop/stoneChangeDescription/BtnSell");
        UICamera.Click(UIMsgCenter.Instance.MessageBox.YesButton);
        CMD_DESTINY_STONE_SELLCS sell = Request<CMD_DESTINY_STONE_SELLCS>();
        Assert.Equal((5002u, 2u), (sell.m_dwItemID, sell.m_dwCounts));
    }

    [Fact]
    public void J29_WingUpgrade()
    {
        // Wing 1 at star 2 with merit 25 shows a 25.00% rate. The pet message (type 3, base 1,
        // empty name) is expected to be named "miracle_pet_name Little Fox Arthur". The upgrade
        // reply moves to wing 2 with m_bResult 7.
        Boot("{ 'onConnect': [ " + MasterInfo((CONSTANT.LIFEATT_LEVEL, 30)) + ", " + Bag((5101, 0, 5)) + ","
            + " { 'class': 'CMD_MIRACLE_INFOSC', 'fields': { 'm_bType': 1, 'm_bWingID': 1, 'm_bWingStar': 2, 'm_wWingMerit': 25, 'm_petRoleBase': { 'm_szName': '' } } },"
            + " { 'class': 'CMD_MIRACLE_INFOSC', 'fields': { 'm_bType': 3, 'm_petRoleBase': { 'm_dwBaseID': 1, 'm_szName': '' } } } ],"
            + " 'CMD_MIRACLE_WING_UPGRADECS': [ { 'class': 'CMD_MIRACLE_WING_UPGRADESC', 'fields': { 'm_bType': 1, 'm_bWingID': 2, 'm_bResult': 7 } } ] }");
        Until(() => MiracleMgr.Instance.WingMgr.WingData != null && ItemBag.Instance.GetItemCountByID(5101) == 5);
        // The HUD name and position are read one frame after the root object "Pet" exists.
        Until(() => Host.Find("Pet") != null);
        Host.Execute("wait 1");
        Assert.Equal("miracle_pet_name Little Fox Arthur", Host.Find("Pet").GetComponent<CharacterBarHUD>().Name);
        Assert.Equal(new Vector3(0f, 0.6f, -2f), Host.Find("Pet").transform.position);

        Host.Execute("open WingUpgrade");
        WingUpgradeView view = MainUI.Instance.GetUIBlock("WingUpgrade").GetComponent<WingUpgradeView>();
        Until(() => view.curWingName.text != "");
        Assert.Equal(("Feather Wing", "Flame Wing", "25.00%", "miracle_prop_string2 14 12 8 7 6 5"), (view.curWingName.text, view.nextWingName.text, view.rationText.text, view.curWingDesc.text));
        Host.Execute("click UI Root/Default/WingUpgrade/BtnUpgrade");
        Until(() => view.succBox.activeSelf);
        CMD_MIRACLE_WING_UPGRADECS upgrade = Request<CMD_MIRACLE_WING_UPGRADECS>();
        // The request carries the current wing 1, its merit 25 and currency 2. After the reply,
        // both names move one step up.
        Assert.Equal((1, 25, 2), (upgrade.m_bWingID, upgrade.m_wWingMerit, upgrade.m_bCurrency));
        Assert.Equal(("Flame Wing", "Storm Wing"), (view.curWingName.text, view.nextWingName.text));
    }

    [Fact]
    public void J27_TattooBag()
    {
        // Container type 3 is the tattoo bag, with capacity 4 and tattoo 6001 at position 0. Type
        // 4 is role 7's worn slots, with capacity 1. The wear reply sends both containers again:
        // the bag empty and the worn slot holding 6001.
        Boot("{ 'onConnect': [ " + MasterInfo((CONSTANT.LIFEATT_LEVEL, 30)) + ","
            + " { 'class': 'CMD_PACKOBJ_INFOSC', 'fields': { 'm_bConType': 3, 'm_bCapacity': 4, 'm_astPackObj': [ { 'm_dwBaseID': 6001, 'm_bPos': 0, 'm_bNum': 3 } ] } },"
            + " { 'class': 'CMD_PACKOBJ_INFOSC', 'fields': { 'm_bConType': 4, 'm_dwObjectID': 7, 'm_bCapacity': 1 } } ],"
            + " 'CMD_TATTOO_WEARCS': [ { 'class': 'CMD_PACKOBJ_INFOSC', 'fields': { 'm_bConType': 3, 'm_bCapacity': 4 } },"
            + " { 'class': 'CMD_PACKOBJ_INFOSC', 'fields': { 'm_bConType': 4, 'm_dwObjectID': 7, 'm_bCapacity': 1, 'm_astPackObj': [ { 'm_dwBaseID': 6001, 'm_bPos': 0, 'm_bNum': 3 } ] } } ] }");
        Until(() => TattooModule.Instance.TattooBag.Container.GetObjectCount() == 1
            && Module<Assets.GameLogic.GameModules.CharacterModule.CharacterManager>.Instance.MasterPlayer().TattooContainer.Capacity == 1);

        Host.Execute("open TattooBag");
        TattooBagView view = TattooBagView.Instance;
        Until(() => view.BagTable.GetComponentsInChildren<TattooBagCell>().Length == 6);
        TattooBagCell[] bag = view.BagTable.GetComponentsInChildren<TattooBagCell>();
        // The bag view has 6 cells for a capacity of 4, and cell 5 shows icon_lock. The second
        // worn cell shows tactics_lock because only one worn slot is open.
        Assert.Equal(("Tiger", "Lv.3", false, "icon_lock"), (bag[0].NameLabel.text, bag[0].level.text, bag[1].IconSprite.enabled, bag[5].IconSprite.spriteName));
        Assert.Equal((false, "tactics_lock"), (view.WearTable.cells[0].IconSprite.enabled, view.WearTable.cells[1].IconSprite.spriteName));

        Host.Execute("drag " + Path(bag[0].gameObject) + " UI Root/Default/TattooBag/UpdateCell");
        // Dropping on UpdateCell only fills that cell and shows a need of 150.
        Assert.Equal(("item_6001", "150"), (view.UpdateCell.IconSprite.spriteName, view.NeedLabel.text));
        Host.Execute("drag " + Path(bag[0].gameObject) + " " + Path(view.WearTable.cells[0].gameObject));
        Until(() => view.WearTable.cells[0].IconSprite.enabled);
        CMD_TATTOO_WEARCS wear = Request<CMD_TATTOO_WEARCS>();
        // m_bOn 1 puts bag position 0 into worn position 0 for role 7.
        Assert.Equal((1, 0, 0, 7u), (wear.m_bOn, wear.m_bBagPos, wear.m_bWearPos, wear.m_dwRoleID));
        Assert.Equal(("Tiger", "+18"), (view.WearTable.cells[0].NameLabel.text, view.WearTable.cells[0].LevelLabel.text));
        // The bag cell is cleared by the reply's empty bag info.
        Assert.Null(bag[0].CellObject);
    }

    [Fact]
    public void J27_SoulCatch()
    {
        // The catcher starts at 2 ("Adept") with one soul at position 0. A catch reply brings
        // catcher 3 ("Expert") and a soul at position 1, and a drop reply removes position 0.
        Boot("{ 'onConnect': [ { 'class': 'CMD_PACKOBJ_INFOSC', 'fields': { 'm_bConType': 3, 'm_bCapacity': 4 } },"
            + " { 'class': 'CMD_TATTOO_SOUL_INFOSC', 'fields': { 'm_bCatcher': 2, 'm_astSoul': [ { 'm_dwBaseID': 6001, 'm_bPos': 0, 'm_bNum': 1 } ] } }, "
            + MasterInfo((CONSTANT.LIFEATT_LEVEL, 30)) + " ],"
            + " 'CMD_TATTOO_CATCH_SOULCS': [ { 'class': 'CMD_TATTOO_CATCH_SOULSC', 'fields': { 'm_bCatcher': 3, 'm_stSoul': { 'm_dwBaseID': 6001, 'm_bPos': 1, 'm_bNum': 1 } } } ],"
            + " 'CMD_TATTOO_DROP_SOULCS': [ { 'class': 'CMD_TATTOO_DROP_SOULSC', 'fields': { 'm_bPos': 0 } } ] }");
        Until(() => CharacterManager.Instance.MasterPlayer().GetAttribute(CONSTANT.LIFEATT_LEVEL) != 0);

        Host.Execute("open SoulCatch");
        SoulCatchView view = SoulCatchView.Instance;
        // The cells are looked up once and checked again after the replies, so the view updates
        // them in place.
        SoulCell[] cells = view.soulContainerView.GetComponentsInChildren<SoulCell>();
        Until(() => cells[0].IconSprite.enabled);
        Assert.Equal(("Adept", "item_6001", false), (view.catcherView.CatcherName.text, cells[0].IconSprite.spriteName, cells[1].IconSprite.enabled));

        Host.Execute("click UI Root/Default/SoulCatch/catchFunc");
        // Clicking catchFunc sends m_bAll 0.
        Assert.Equal(0, Request<CMD_TATTOO_CATCH_SOULCS>().m_bAll);
        Until(() => cells[1].IconSprite.enabled);
        Assert.Equal("Expert", view.catcherView.CatcherName.text);

        Host.Execute("drag " + Path(cells[0].gameObject) + " UI Root/Default/SoulCatch/ForceSlot");
        Assert.Equal(0, Request<CMD_TATTOO_DROP_SOULCS>().m_bPos);
        Until(() => !cells[0].IconSprite.enabled);
        // One soul is left after the drop at position 0.
        Assert.Equal(1, TattooModule.Instance.SoulWorksInst.SoulCount);
    }
}
