/*
 * Tests using a bag item on a chosen party role, and the fight screen after an arena replay. The
 * first boots with a barrack role and one item in bag slot 3. It picks that role in the item-use
 * screen, then checks the use request and the notice text. The second boots with HP 80 of 120 and
 * pushes a fight report while the arena screen is open. It clicks the report to enter battle and
 * checks that the fight UI shows the HP.
 */
using System.Linq;
using Assets.Core;
using Assets.GameLogic.GameModules.ItemBagModule;
using Assets.GameLogic.GameModules.CharacterModule;
using CProto;
using Newtonsoft.Json;
using Xunit;
using Host = UnityPlayer.Player;

public class ItemUseFightTests : GameTest
{
    [Fact]
    public void J56_ItemRoleChoice()
    {
        uint[] attr = new uint[(int)CONSTANT.LIFEATT_COUNT];
        // The barrack role's attributes: strength 95, skill 100 and intelligence 0, each against a
        // maximum of 100.
        attr[(int)CONSTANT.LIFEATT_STRENGTH] = 95;
        attr[(int)CONSTANT.LIFEATT_SKILL] = 100;
        attr[(int)CONSTANT.LIFEATT_STRENGTH_MAX] = attr[(int)CONSTANT.LIFEATT_INTELLIGENCE_MAX] = attr[(int)CONSTANT.LIFEATT_SKILL_MAX] = 100;
        Boot("{ 'onConnect': [ " + MasterInfo((CONSTANT.LIFEATT_LEVEL, 5)) + ", { 'class': 'CMD_BARRACK_TEAM_INFOSC', 'fields': { 'm_astRole': [ "
            + "{ 'm_dwRoleID': 21, 'm_dwBaseID': 2, 'm_szName': 'Robin', 'm_adwAttr': " + JsonConvert.SerializeObject(attr) + " } ] } }, "
            + "{ 'class': 'CMD_PACKOBJ_INFOSC', 'fields': { 'm_bConType': 1, 'm_bCapacity': 10, 'm_astPackObj': [ { 'm_dwBaseID': 321, 'm_bPos': 3, 'm_bNum': 2 } ] } } ] }");
        // Waits until the bag holds base ID 321 before opening the bag screen.
        Until(() => ItemBag.Instance.GetItemByID(321) != null);

        Host.Execute("open ItemBagUI");
        // Cell index 3 matches m_bPos 3 of the packed item.
        Host.Execute("click " + Path(ItemBagView.Instance.BagTable.GetComponentsInChildren<ItemBagCell>()[3].gameObject));
        // Thirty frames are stepped before the text tip's button is clicked.
        Host.Execute("wait 30");
        Host.Execute("click UI Root/UITextTip/Button");
        // Two icons are expected in the role list: the master player and the barrack role.
        Until(() => ItemUseView.Instance != null && ItemUseView.Instance.roleList.CellTable.transform.childCount == 2);
        IconCell[] roles = ItemUseView.Instance.roleList.CellTable.GetComponentsInChildren<IconCell>();
        Assert.Equal(new[] { "role_1", "role_12" }, roles.Select(r => r.IconSprite.spriteName));

        // Picks the second role, ID 21, so the use request carries that object ID together with
        // bag position 3.
        Host.Execute("click " + Path(roles[1].gameObject));
        Host.Execute("click UI Root/Default/ItemUseUI/btn_Use");
        CMD_PACKOBJ_USECS use = Request<CMD_PACKOBJ_USECS>();
        Assert.Equal((21u, 3), (use.m_dwObjectID, (int)use.m_bPos));
        Assert.True(UIMsgCenter.IsTextInBubble("notify_add3d 5 10 0"));
    }

    [Fact]
    public void J58_FightScreen()
    {
        Boot("{ 'onConnect': [ " + MasterInfo((CONSTANT.LIFEATT_HP, 80), (CONSTANT.LIFEATT_HPMAX, 120)) + " ], "
            + "'CMD_ABATTOIR_LOOKUP_RECORDCS': [ { 'class': 'CMD_ABATTOIR_LOOKUP_RECORDSC', 'fields': { } } ] }");
        // Role ID 7 comes from MasterInfo and marks that the master info has arrived.
        Until(() => CharacterManager.Instance.MasterPlayer().GetRoleID() == 7);
        Host.Execute("open CharactorDetail");
        Host.Execute("click UI Root/Default/CharactorDetail/btn_Close");
        Assert.False(MainUI.Instance.GetUIBlock("CharactorDetail").Opened);
        // FightUI has no block yet, since no battle has run.
        Assert.Null(MainUI.Instance.GetUIBlock("FightUI"));

        Host.Execute("open QUAinshowUI");
        Host.Execute("wait 1");
        // The report is pushed while the arena screen is open; its first poster then becomes
        // visible and can be clicked.
        _server.Push("[ { 'class': 'CMD_ABATTOIR_FIGHT_REPORTSC', 'fields': { 'm_stFightRecord': { 'm_szAttackName': 'Bob', 'm_szDefenceName': 'Dan', 'm_szReplayUUID': 'R9' } } } ]");
        Until(() => Host.Find("UI Root/Default/QUAinshowUI/Poster_lab0").activeSelf);
        Host.Execute("click UI Root/Default/QUAinshowUI/Poster_lab0/0");
        // Clicking the poster's child leads to the battle state, which the test waits for.
        Until(() => StateManager.Instance.CurrentStateName == "BattleState");
        Host.Execute("click UI Root/Default/QUAinshowUI/BtnClose");
        Host.Execute("open CharactorDetail");
        Host.Execute("click UI Root/Default/CharactorDetail/btn_Close");
        // After the battle state, closing the detail screen leaves FightUI open, showing 80/120
        // from the master info.
        Assert.True(MainUI.Instance.GetUIBlock("FightUI").Opened);
        Assert.Equal("80/120", FightView.Instance.HPLabel.text);
    }
}
