/*
 * Covers the character screens, equipment forging and the item bag against a scripted server. Each
 * test builds the connect messages from MasterInfo and Pack, boots through Start and drives the UI
 * through Host.Execute. Each click or drag command runs one frame afterwards, so asserts can read
 * the updated widgets directly. Request returns the request the client sent. The forge-cost test
 * calls EquipManager without booting.
 */
using System;
using System.Linq;
using Assets.Core;
using Assets.GameLogic;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.EquipModule;
using Assets.GameLogic.GameModules.ItemBagModule;
using Assets.GameLogic.GameModules.PackModule;
using CProto;
using UnityEngine;
using Xunit;
using Host = UnityPlayer.Player;

public class CharacterTests : GameTest
{
    /// <summary>
    /// Builds one CMD_PACKOBJ_INFOSC message, with one pack object per tuple. For example, Pack(2,
    /// 6, (101, 0, 1)) gives container type 2, object id 7, capacity 6 and item 101 at position 0
    /// with count 1. Only container type 2 is tied to object 7, the role id that Start waits for.
    /// Every other type gets object id 0.
    /// </summary>
    private static string Pack(int conType, int capacity, params (int id, int pos, int num)[] objs)
    {
        return "{ 'class': 'CMD_PACKOBJ_INFOSC', 'fields': { 'm_bConType': " + conType + ", 'm_dwObjectID': " + (conType == 2 ? 7 : 0)
            + ", 'm_bCapacity': " + capacity + ", 'm_astPackObj': [ "
            + string.Join(", ", objs.Select(o => "{ 'm_dwBaseID': " + o.id + ", 'm_bPos': " + o.pos + ", 'm_bNum': " + o.num + " }")) + " ] } }";
    }

    /// <summary>
    /// Boots against a server that pushes the given messages and then the master's info on connect,
    /// and runs frames until the master's info is in.
    /// </summary>
    private void Start(string master, string onConnect = null, string replies = null)
    {
        // The onConnect messages come before the master info. The replies are extra top-level keys
        // of the same JSON object, one per request command name, such as 'CMD_EQUIP_FORGECS'.
        Boot("{ 'onConnect': [ " + (onConnect != null ? onConnect + ", " : "") + master + " ]"
            + (replies != null ? ", " + replies : "") + " }");
        // Waits on role id 7, the id that the equipment pack and the requests in these tests refer
        // to.
        Until(() => CharacterManager.Instance.MasterPlayer().GetRoleID() == 7);
    }

    [Fact]
    public void J07_CharacterPanelAndDetails()
    {
        // 250000 copper is expected as "25W", a count in units of 10000 (250000 / 10000 = 25).
        // 2550 critical-hit value is expected to read "26%" in the detail view.
        Start(MasterInfo((CONSTANT.LIFEATT_GOLD, 1234), (CONSTANT.LIFEATT_COPPER, 250000), (CONSTANT.LIFEATT_STRENGTH, 31), (CONSTANT.LIFEATT_HP, 80),
            (CONSTANT.LIFEATT_HPMAX, 120), (CONSTANT.LIFEATT_COMBATCAPACITY, 4321), (CONSTANT.LIFEATT_CRIHIT_VALUE, 2550)), Pack(2, 6, (101, 0, 1)));

        Host.Execute("open CharactorValueUI");
        CharactorValueItem[] items = MainUI.Instance.GetUIBlock("CharactorValueUI").GetComponentsInChildren<CharactorValueItem>();
        Assert.Equal(new[] { "Crystal", "Copper" }, items.Select(i => i.NameLabel.text));
        Assert.Equal(new[] { "1234", "25W" }, items.Select(i => i.CountLabel.text));
        Host.Execute("click " + Path(items[0].gameObject));
        // The tip's text must begin with the localized "value_name" format filled in with the
        // first item's name.
        Assert.StartsWith(string.Format(Localization.GetString("value_name"), "Crystal"), UITextTip.Instance.Text.text);

        Host.Execute("open ItemBagUI");
        CharactorPanel panel = CharactorView.Instance.Panel;
        Assert.EndsWith("]Arthur", panel.Name.text);
        Assert.Equal("ocupation_warrior", panel.OcupationName.text);
        Assert.Equal(new[] { "31", "80", "120" }, new[] { panel.Strength.text, panel.HP.text, panel.MaxHP.text });
        Assert.Equal("Charge:Rushes the enemy.", panel.SkillName.text);
        Assert.Equal("item_101", ((WearEquipCell)panel.EquipTable.GetCell(0)).IconSprite.spriteName);

        Host.Execute("click UI Root/Default/ItemBagUI/DetailButton");
        CharactorDetail detail = MainUI.Instance.GetUIBlock("CharactorDetail").GetComponent<CharactorDetail>();
        Assert.Equal("4321", detail.CombatCapacity.text);
        Assert.Equal("26%", detail.CriticalHitValueLevel.text);
        Host.Execute("open ItemBagUI");
        Host.Execute("click UI Root/Default/ItemBagUI/Panel/PracticeBtn");
        Assert.True(MainUI.Instance.GetUIBlock("PracticeUI").Opened);
    }

    [Fact]
    public void J08_EquipForge()
    {
        Start(MasterInfo((CONSTANT.LIFEATT_COPPER, 10000), (CONSTANT.LIFEATT_GOLD, 100)), Pack(2, 6, (101, 0, 1)),
            "'CMD_EQUIP_FORGECS': [ { 'class': 'CMD_EQUIP_FORGESC', 'fields': { 'm_bResult': 0, 'm_dwObjectID': 7, 'm_bConType': 2, 'm_bConPos': 0 } } ]");

        Host.Execute("open EquipForge");
        Host.Execute("wait 2");
        ForgePanel forge = EquipForge.Instance.ForgePanel;
        // At forge level 1 the sword costs 300 gold and 3 crystal. After the level-2 reply the
        // gold cost rises to 450.
        Assert.Equal("Iron Sword    [D7CA00]Lv. 1", forge.EquipName.text);
        Assert.Equal("equip_effectcurtips_attack+55", forge.Effect.text);
        Assert.Equal(new[] { "300", "3", "100%" }, new[] { forge.CostGold.text, forge.CostCrystal.text, forge.SucessRate.text });
        Host.Execute("click UI Root/Default/EquipForge/ForgePanel/UseMoney");
        Assert.Equal("100%", forge.SucessRate.text);

        Host.Execute("click UI Root/Default/EquipForge/ForgePanel/ForgeBtn");
        CMD_EQUIP_FORGECS request = Request<CMD_EQUIP_FORGECS>();
        // The request targets the equipped sword sent by Pack(2, ...): object 7, container type 2,
        // position 0.
        Assert.Equal((7u, 2, 0), (request.m_dwObjectID, (int)request.m_bConType, (int)request.m_bConPos));
        Until(() => forge.EquipName.text.EndsWith("Lv. 2"));
        Assert.Equal("Iron Sword    [D7CA00]Lv. 2", forge.EquipName.text);
        Assert.Equal("450", forge.CostGold.text);
    }

    [Fact]
    public void J09_BagCellsDragAndTips()
    {
        // The item at position 1 has count 0, so its count label is expected to be hidden. The
        // Replace puts gem 201 into the item at position 4, and the tip later shows that gem. It
        // matches the exact text Pack writes for (101, 4, 1), so a change to Pack's formatting
        // would leave the gem out without an error.
        Start(MasterInfo((CONSTANT.LIFEATT_LEVEL, 5), (CONSTANT.LIFEATT_GOLD, 60)), Pack(1, 10, (201, 0, 5), (102, 1, 0), (301, 2, 1), (101, 4, 1), (311, 5, 1))
            .Replace("'m_bPos': 4, 'm_bNum': 1", "'m_bPos': 4, 'm_bNum': 1, 'm_stMosaicItems': [ { 'm_dwObjID': 9, 'm_dwBaseID': 201 } ]"),
            "'CMD_PACKOBJ_MOVECS': [ " + Pack(1, 10, (201, 3, 5), (102, 1, 0), (301, 2, 1)) + " ]");

        Host.Execute("open ItemBagUI");
        ItemBagCell[] cells = ItemBagView.Instance.BagTable.GetComponentsInChildren<ItemBagCell>();
        Assert.Equal(10, cells.Length);
        Assert.Equal(("item_201", true, "5"), (cells[0].IconSprite.spriteName, cells[0].CountLabel.enabled, cells[0].CountLabel.text));
        Assert.Equal(GameDefines.QualityBGColor(1), cells[1].QualityBG.color);
        Assert.False(cells[1].CountLabel.enabled);

        Host.Execute("click " + Path(cells[2].gameObject));
        // The tip is checked 30 frames after the click.
        Host.Execute("wait 30");
        Assert.StartsWith("[" + NGUITools.EncodeColor(GameDefines.QualityTextColor(3)) + "]Copper Pouch\n\n[CC6600]Holds copper.", UITextTip.Instance.Text.text);
        Host.Execute("click UI Root/UITextTip/Button");
        Assert.Equal(2, Request<CMD_PACKOBJ_USECS>().m_bPos);
        Host.Execute("click " + Path(cells[5].gameObject));
        Host.Execute("wait 30");
        Host.Execute("click UI Root/UITextTip/Button");
        // Using item 311 at position 5 first asks for confirmation to spend 50. Yes is clicked
        // directly, and the request is picked by position, m_bPos == 5.
        Assert.Equal("notify_giftitemcost 50", UIMsgCenter.Instance.MessageBox.MessageLabel.text);
        UICamera.Click(UIMsgCenter.Instance.MessageBox.YesButton);
        Request<CMD_PACKOBJ_USECS>(r => r.m_bPos == 5);
        Host.Execute("click " + Path(cells[4].gameObject));
        Host.Execute("wait 30");
        TipsDiamondItem gem = Assert.Single(UITextTip.Instance.InlayObjt.GetComponentsInChildren<TipsDiamondItem>());
        Assert.Equal(("item_201", "Iron Ore"), (gem.Icon.spriteName, gem.Desc.text));

        Host.Execute("drag " + Path(cells[0].gameObject) + " " + Path(cells[3].gameObject));
        CMD_PACKOBJ_MOVECS move = Request<CMD_PACKOBJ_MOVECS>();
        // Dragging cell 0 onto cell 3 sends a move with source 0 and destination 3. The icons
        // change only after the reply's bag info arrives.
        Assert.Equal((0, 3), ((int)move.m_bSrcPos, (int)move.m_bDstPos));
        Until(() => cells[3].CellObject != null);
        Assert.Equal("item_201", cells[3].IconSprite.spriteName);
        Assert.False(cells[0].IconSprite.enabled);
    }

    [Fact]
    public void ForgeFailure_WarnsSeventyPercentOfTheFeeAndKeepsTheLevel()
    {
        // m_bResult 1 marks a failed forge.
        Start(MasterInfo((CONSTANT.LIFEATT_COPPER, 10000)), Pack(2, 6, (101, 0, 1)),
            "'CMD_EQUIP_FORGECS': [ { 'class': 'CMD_EQUIP_FORGESC', 'fields': { 'm_bResult': 1, 'm_dwObjectID': 7, 'm_bConType': 2, 'm_bConPos': 0 } } ]");
        Host.Execute("open EquipForge");
        Host.Execute("wait 2");

        Host.Execute("click UI Root/Default/EquipForge/ForgePanel/ForgeBtn");
        // The bubble text joins the item name, the "equip_forgefail" key and 210, which is 70% of
        // the level-1 fee of 300 (300 × 0.7 = 210).
        Until(() => UIMsgCenter.IsTextInBubble("Iron Swordequip_forgefail210"));
        Assert.Equal("Iron Sword    [D7CA00]Lv. 1", EquipForge.Instance.ForgePanel.EquipName.text);
    }

    [Fact]
    public void ForgeCost_RankEightCostsRankSevenAndUnknownLevelsAreFree()
    {
        EquipManager forge = EquipManager.Instance;
        // Level 8 costs 700 and 7, as the test name says rank seven does. Level 6 of type 2 costs
        // 1050 and 14. Type 9 and level 9 are unknown and give 0.
        Assert.Equal((700, 7), (forge.GetForeMoney(1, 8), forge.GetForeCrystal(1, 8)));
        Assert.Equal((1050, 14), (forge.GetForeMoney(2, 6), forge.GetForeCrystal(2, 6)));
        Assert.Equal((0, 0), (forge.GetForeMoney(9, 0), forge.GetForeCrystal(2, 9)));
    }

    [Fact]
    public void BagItemUse_SendsTheRequestUnlessTheCurrencyWouldPassTheCap()
    {
        // With copper at 2099999500, using the copper pouch is expected to be refused with a "too
        // much money" bubble.
        Start(MasterInfo((CONSTANT.LIFEATT_LEVEL, 5), (CONSTANT.LIFEATT_COPPER, 2099999500)), Pack(1, 10, (301, 2, 1)));
        ItemObj pouch = (ItemObj)ItemBag.Instance.Container.GetObject(2);

        pouch.Use();
        Host.Execute("wait 2");
        Assert.True(UIMsgCenter.IsTextInBubble("notify_money_toomuch Copper Pouch"));

        // Writes the attribute array directly, without any server message, so the second Use sees
        // 0 copper and sends position 2 with count 1.
        CharacterManager.Instance.MasterPlayer().RoleDynamicInfo.m_adwAttr[(int)CONSTANT.LIFEATT_COPPER] = 0;
        pouch.Use();
        CMD_PACKOBJ_USECS use = Request<CMD_PACKOBJ_USECS>();
        Assert.Equal((2, 1), ((int)use.m_bPos, (int)use.m_bNum));
    }
}
