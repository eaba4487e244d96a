/*
 * Runs the equipment-assembly flow through the game's UI: `Boot` is given a script of server
 * messages, `Until` waits on game state, `Host.Execute` opens panels and clicks UI paths, and
 * `Request` returns what the client sent. `Pack` builds the bag messages that both tests and the
 * assemble reply use. The first test follows the teaching prompt, detours to the world map through
 * a material link, returns, and assembles. The second gives the drawing timing fields and checks
 * that no base equipment is shown and no assemble request is sent.
 */
using System.Linq;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.TeachingModule;
using Assets.GameLogic.GameModules.Worldmap;
using CProto;
using Xunit;
using Host = UnityPlayer.Player;

public class EquipAssembleTests : GameTest
{
    /// <summary>
    /// Builds a `CMD_PACKOBJ_INFOSC` JSON message with capacity 10 from (base ID, position, count)
    /// tuples. Container type 2 gets object ID 7 and every other type gets 0. For example,
    /// `Pack(2)` gives an empty `m_astPackObj` list. The 7 matches the role ID awaited at startup
    /// and asserted in the sent request.
    /// </summary>
    private static string Pack(int conType, params (int id, int pos, int num)[] objs)
    {
        return "{ 'class': 'CMD_PACKOBJ_INFOSC', 'fields': { 'm_bConType': " + conType + ", 'm_dwObjectID': " + (conType == 2 ? 7 : 0) + ", 'm_bCapacity': 10, 'm_astPackObj': [ "
            + string.Join(", ", objs.Select(o => "{ 'm_dwBaseID': " + o.id + ", 'm_bPos': " + o.pos + ", 'm_bNum': " + o.num + " }")) + " ] } }";
    }

    [Fact]
    public void J55_EquipAssembly()
    {
        // The starting bag holds 101 at position 0, drawing 2001 at position 1 and a stack of five
        // 201 at position 2. The assemble request is answered with a bag holding only 103,
        // followed by a success result for drawing 2001 at position 1.
        Boot("{ 'onConnect': [ " + MasterInfo((CONSTANT.Version, 10)) + ", " + Pack(1, (101, 0, 1), (2001, 1, 1), (201, 2, 5)) + ", " + Pack(2)
            + ", { 'class': 'CMD_WORLDMAP_INFOSC', 'fields': { 'm_dwMainCityID': 20001, 'm_dwCurMapID': 20001, 'm_adwOpenMapIDs': [ 20004 ] } } ], "
            + "'CMD_EQUIP_ASSEMBLECS': [ " + Pack(1, (103, 0, 1)) + ", { 'class': 'CMD_EQUIP_ASSEMBLESC', 'fields': { 'm_bResult': 0, 'm_dwAssembleID': 2001, 'm_dwAssemblePos': 1 } } ] }");
        Until(() => CharacterManager.Instance.MasterPlayer().GetRoleID() == 7 && WorldmapModule.Instance.InMainCity());
        // The drama is pushed only once the role and main city are ready, and the test then waits
        // for it to raise the assemble prompt.
        _server.Push("[ { 'class': 'CMD_DRAMA_PLAYSC', 'fields': { 'm_wDramaID': 13 } } ]");
        Until(() => TeachingManager.Instance.Prompt == PromptType._assemble);
        Host.Execute("click UI Root/Default/BlackUI/Button");
        string ui = "UI Root/Default/";

        Host.Execute("open ItemBagUI");
        // The drawing was packed at bag position 1, so cell 1 is the cell whose path is clicked.
        string drawing = Path(ItemBagView.Instance.BagTable.GetCell(1).gameObject);
        Host.Execute("click " + drawing);
        Host.Execute("click " + drawing);
        EquipAssemble view = EquipAssemble.Instance;
        Assert.Equal(("Steel Sword Drawing", "Steel Sword", "Iron Sword"), (view.DrawingName.text, view.EquipName.text, view.BaseEquipName.text));
        Assert.Equal(new[] { "Iron Ore 5/5", "Wing Feather 0/2" }, view.Materials.Where(c => c.gameObject.activeSelf).Select(c => c.NameLabel.text + " " + c.CountLabel.text));

        // The first material row leads to the world map, where point 20004 (listed as open in the
        // map info) carries the teaching label. Closing the map brings EquipAssemble back.
        Host.Execute("click " + Path(view.Materials[0].gameObject));
        Until(() => Host.Find(ui + "WorldMap/MapTiles1/Point20004/HorizonPrompt") != null);
        Assert.Equal("teach_click", Host.Find(ui + "WorldMap/MapTiles1/Point20004/HorizonPrompt").GetComponent<UILabel>().text);
        Assert.Same(WorldMapView.Instance.questionShow, Host.Find(ui + "WorldMap/MapTiles1").GetComponent<WorldMapTile>().question);
        Assert.False(MainUI.Instance.GetUIBlock("EquipAssemble").Opened);
        Host.Execute("click " + ui + "WorldMap/MsgBtnClose");
        Assert.True(MainUI.Instance.GetUIBlock("EquipAssemble").Opened);

        Host.Execute("click " + ui + "EquipAssemble/AssembleBtn");
        CMD_EQUIP_ASSEMBLECS sent = Request<CMD_EQUIP_ASSEMBLECS>();
        // Expected values are base equipment 101 taken from bag position 0, role 7, container type
        // 1, position 0, no gold, and drawing 2001 at position 1.
        Assert.Equal((101u, 7u, 1, 0, 0, 2001u, 1u), (sent.m_dwBaseEquipID, sent.m_dwRoleID, (int)sent.m_bConType, (int)sent.m_bConPos, (int)sent.m_bIsConsumeGold, sent.m_dwAssembleID, sent.m_dwAssemblePos));
        Until(() => UIMsgCenter.IsTextInBubble("assemble_notifysuccess"));
        // After the reply's bag replaces the old one, the material count drops to 0/5, the base
        // equipment name is empty and the prompt is cleared.
        Assert.Equal(("0/5", ""), (view.Materials[0].CountLabel.text, view.BaseEquipName.text));
        Assert.Equal(PromptType._none, TeachingManager.Instance.Prompt);
        Host.Execute("click " + ui + "EquipAssemble/btn_Close");
        // Once assembly is done, closing the map again must no longer reopen EquipAssemble.
        Host.Execute("open WorldMap");
        Host.Execute("wait 1");
        Host.Execute("click " + ui + "WorldMap/MsgBtnClose");
        Assert.False(MainUI.Instance.GetUIBlock("EquipAssemble").Opened);
    }

    [Fact]
    public void J55_ExpiredDrawingTakesNoBaseEquip()
    {
        // The drawing here carries `m_nTimeFlag` 1, start time 1000 and total time 60. The test
        // expects these values to make the drawing count as expired.
        Boot("{ 'onConnect': [ " + MasterInfo((CONSTANT.Version, 10)) + ", { 'class': 'CMD_PACKOBJ_INFOSC', 'fields': { 'm_bConType': 1, 'm_bCapacity': 10, 'm_astPackObj': [ "
            + "{ 'm_dwBaseID': 101, 'm_bPos': 0, 'm_bNum': 1 }, { 'm_dwBaseID': 2001, 'm_bPos': 1, 'm_bNum': 1, 'm_nTimeFlag': 1, 'm_nStartTime': 1000, 'm_nAllTime': 60 } ] } }, " + Pack(2) + " ] }");
        Until(() => CharacterManager.Instance.MasterPlayer().GetRoleID() == 7);
        Host.Execute("open ItemBagUI");
        string drawing = Path(ItemBagView.Instance.BagTable.GetCell(1).gameObject);
        Host.Execute("click " + drawing);
        Host.Execute("click " + drawing);
        Assert.Equal(("Steel Sword Drawing", ""), (EquipAssemble.Instance.DrawingName.text, EquipAssemble.Instance.BaseEquipName.text));
        Host.Execute("click UI Root/Default/EquipAssemble/AssembleBtn");
        // The wait gives any request time to arrive before the test checks that none of that type
        // was recorded.
        Host.Execute("wait 5");
        Assert.Empty(_server.Requests.OfType<CMD_EQUIP_ASSEMBLECS>());
    }
}
