/*
 * Quest, cutscene and tutorial tests. Start clears the quest manager and the opera manager's
 * showing flag, then boots with a master level and extra pushes. It waits for role 7 and for quest
 * 101 to be accepted, so every test's pushes must include a quest list holding quest 101.
 * QuestList builds that push from (id, target type, base ID, count) tuples. Dialogue and tutorial
 * tests push drama IDs, then click or drag through StageUI, OperaUI and BlackUI by path. Prompt
 * and Pack support the tutorial-step test.
 */
using System;
using System.Linq;
using Assets.Core;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.DungeonModule;
using Assets.GameLogic.GameModules.QuestModule;
using Assets.GameLogic.GameModules.TeachingModule;
using CProto;
using UnityEngine;
using Xunit;
using Host = UnityPlayer.Player;

public partial class QuestTests : GameTest
{
    /// <summary>
    /// Both target objects get the same base ID and count; for (101, 0, 301, 3) the entry holds
    /// quest 101, target type 0, and base ID 301 with count 3 in both kill-monster and
    /// exchange-item targets. Each quest awards 100 experience, and m_SubmittedIDs is empty.
    /// </summary>
    private static string QuestList(params (int id, int type, int baseId, int count)[] quests)
    {
        return "{ 'class': 'CMD_QUEST_LISTSC', 'fields': { 'm_QuestList': [ " + string.Join(", ", quests.Select(q => "{ 'm_dwQuestID': " + q.id
            + ", 'm_QuestTarget': { 'bTargetType': " + q.type + ", 'killMonster': { 'm_dwBaseID': " + q.baseId + ", 'm_dwCount': " + q.count
            + " }, 'exchangeItem': { 'm_dwBaseID': " + q.baseId + ", 'm_dwCount': " + q.count + " } }, 'm_QuestAward': { 'm_experience': 100 } }"))
            + " ], 'm_SubmittedIDs': [] } }";
    }

    private void Start(uint level, string onConnect, string replies = null)
    {
        // Quest state from earlier tests is cleared and the opera showing flag reset before
        // booting.
        Module<QuestModule>.Instance.QuestMgr.clear();
        Module<Assets.GameLogic.GameModules.OperaModule.OperaModule>.Instance.operaMgr.IsShowing = false;
        // When replies is null the JSON holds only the onConnect list.
        Boot("{ 'onConnect': [ " + MasterInfo((CONSTANT.LIFEATT_LEVEL, level)) + ", " + onConnect + " ]" + (replies != null ? ", " + replies : "") + " }");
        // Acceptance of quest 101 is the readiness signal, so every caller's onConnect must
        // contain it.
        Until(() => CharacterManager.Instance.MasterPlayer().GetRoleID() == 7 && Module<QuestModule>.Instance.QuestMgr.isAcceptedQuest(101));
    }

    /// <summary>
    /// GetComponent on the result of a null Find throws, which is why the waits check Find for null
    /// before reading the text.
    /// </summary>
    private static string Text(string path)
    {
        return Host.Find(path).GetComponent<UILabel>().text;
    }

    [Fact]
    public void J42_Quests()
    {
        // Quest 101 needs 3 of base ID 301 and the target push reports 5 done; quest 201, target
        // type 8, needs 2 of base ID 5 and reports 1.
        Start(6, QuestList((101, 0, 301, 3), (201, 8, 5, 2)) + ", { 'class': 'CMD_QUEST_TARGETSC', 'fields': { 'm_dwQuestID': 101, "
            + "'m_QuestTarget': { 'bTargetType': 0, 'killMonster': { 'm_dwBaseID': 301, 'm_dwCount': 3 } }, 'm_dwAccomplishCount': 5 } }, { 'class': 'CMD_QUEST_TARGETSC', 'fields': { 'm_dwQuestID': 201, "
            + "'m_QuestTarget': { 'bTargetType': 8, 'exchangeItem': { 'm_dwBaseID': 5, 'm_dwCount': 2 } }, 'm_dwAccomplishCount': 1 } }");
        // Waits for quest 101 to be accomplished and for the bubble showing 1 of 2 for the
        // exchange quest.
        Until(() => Module<QuestModule>.Instance.QuestMgr.isAccomplishedQuest(101) && UIMsgCenter.IsTextInBubble("Wolf Pelt    1/2"));

        QuestInquiry inquiry = new QuestInquiry();
        Assert.Equal(_HouseState._submitable, inquiry.getQuestStateByHouse(8));
        Assert.Equal(_HouseState._acceptable, inquiry.getQuestStateByHouse(5));
        // Quest 101 shows 3/3 although 5 were reported, so the displayed progress stops at the
        // target count.
        Assert.Equal("Stone Golem    3/3", Module<QuestModule>.Instance.QuestMgr.getQuestbyID(101).Target.getTarget());
        Assert.False(Module<QuestModule>.Instance.QuestMgr.isAccomplishedQuest(201));
    }

    [Fact]
    public void QuestChain_HeldFollowUpHidesEarlierQuest_AndLevelLimitApplies()
    {
        // At level 4, house 7 offers nothing and house 8 holds an unsubmittable quest; the same
        // quests at level 5 make house 7 acceptable.
        Start(4, QuestList((101, 0, 301, 3)));
        Assert.Equal(_HouseState._none, new QuestInquiry().getQuestStateByHouse(7));
        Assert.Equal(_HouseState._unsubmitable, new QuestInquiry().getQuestStateByHouse(8));

        // Dispose is called directly to tear down the first boot before the second Start; the
        // Dispose at test end then cleans up the second one.
        Dispose();
        Start(5, QuestList((101, 0, 301, 3)));
        Assert.Equal(_HouseState._acceptable, new QuestInquiry().getQuestStateByHouse(7));
    }

    [Fact]
    public void J44_DialogueAndCutscenes()
    {
        // Dramas 1, 2 and 3 are pushed as separate messages after the quest list, and the test
        // walks through them in that order: StageUI, then OperaUI, then BlackUI.
        Start(6, QuestList((101, 0, 301, 3)) + string.Concat(new[] { 1, 2, 3 }.Select(id => ", { 'class': 'CMD_DRAMA_PLAYSC', 'fields': { 'm_wDramaID': " + id + " } }")));
        string stage = "UI Root/Default/StageUI/";
        // Find is checked first because the dialogue object may not exist yet.
        Until(() => Host.Find(stage + "Dialogue") != null && Text(stage + "Dialogue") == "Who goes there?");
        Assert.Equal("Who goes there?", Text(stage + "Dialogue"));
        Assert.Equal("Guard", Text(stage + "LeftName"));

        Host.Execute("click " + stage + "Button");
        Until(() => Text(stage + "Dialogue") == "A friend. The mine needs you.");
        Assert.Equal("Hero", Text(stage + "LeftName"));

        Host.Execute("click " + stage + "Button");
        // The second click closes the stage dialogue, after which the next drama's lines show in
        // OperaUI.
        Assert.False(MainUI.Instance.GetUIBlock("StageUI").Opened);
        string opera = "UI Root/Default/OperaUI/";
        Until(() => Host.Find(opera + "leftLabel") != null && Text(opera + "leftLabel") == "Bandit:\r\n        Who goes there?");
        // BlackUI has not been created while the opera lines are showing.
        Assert.Null(MainUI.Instance.GetUIBlock("BlackUI"));
        Host.Execute("click " + opera + "Button");
        Until(() => Text(opera + "Button/Label") == "A friend. The mine needs you.");
        Host.Execute("click " + opera + "Button");
        Until(() => Host.Find("UI Root/Default/BlackUI/info") != null && Text("UI Root/Default/BlackUI/info") == "A new feature is open!");
    }

    [Fact]
    public void StageUI_HorizontalSwipeSkipsDrama_VerticalDoesNot()
    {
        // Only drama 1 is pushed, so StageUI is the only cutscene on screen.
        Start(6, QuestList((101, 0, 301, 3)) + ", { 'class': 'CMD_DRAMA_PLAYSC', 'fields': { 'm_wDramaID': 1 } }");
        Until(() => MainUI.Instance.GetUIBlock("StageUI") != null && MainUI.Instance.GetUIBlock("StageUI").Opened);
        string stage = "UI Root/Default/StageUI/";
        // Dragging to LeftObject leaves StageUI open, while dragging to Finger closes it.
        Host.Execute("drag " + stage + "Button " + stage + "LeftObject");
        Assert.True(MainUI.Instance.GetUIBlock("StageUI").Opened);
        Host.Execute("drag " + stage + "Button " + stage + "Finger");
        Assert.False(MainUI.Instance.GetUIBlock("StageUI").Opened);
    }

    [Fact]
    public void OperaUI_LineBesideSpeakerName_ThenBlackScreenLine()
    {
        Start(6, QuestList((101, 0, 301, 3)) + ", { 'class': 'CMD_DRAMA_PLAYSC', 'fields': { 'm_wDramaID': 2 } }");
        string opera = "UI Root/Default/OperaUI/";
        // The left label holds the speaker name, a line break and an indent before the line, while
        // the right label stays empty.
        Until(() => Host.Find(opera + "leftLabel") != null && Text(opera + "leftLabel") == "Bandit:\r\n        Who goes there?");
        Assert.Equal("Bandit:\r\n        Who goes there?", Text(opera + "leftLabel"));
        Assert.Equal("", Text(opera + "rightLabel"));

        Host.Execute("click " + opera + "Button");
        // After the click, the next line appears on the button's own label with its background
        // shown.
        Until(() => Text(opera + "Button/Label") == "A friend. The mine needs you.");
        Assert.True(Host.Find(opera + "Button/Background").activeSelf);
        Assert.Equal("", Text(opera + "rightLabel"));

        // A third click closes OperaUI.
        Host.Execute("click " + opera + "Button");
        Assert.False(MainUI.Instance.GetUIBlock("OperaUI").Opened);
    }

    [Fact]
    public void BlackUI_PromptAnnouncesOpenedFunction()
    {
        Start(6, QuestList((101, 0, 301, 3)) + ", { 'class': 'CMD_DRAMA_PLAYSC', 'fields': { 'm_wDramaID': 3 } }");
        string black = "UI Root/Default/BlackUI/";
        // Drama 3 opens BlackUI with an announcement; the first click shows the icon and hint of
        // the opened function, the second closes the screen.
        Until(() => Host.Find(black + "info") != null && Text(black + "info") == "A new feature is open!");
        Host.Execute("click " + black + "Button");
        Assert.Equal("icn_bag", Host.Find(black + "Sprite").GetComponent<UISprite>().spriteName);
        Assert.Equal("function_openhint mainui_bag", Text(black + "textTip"));

        Host.Execute("click " + black + "Button");
        Assert.False(MainUI.Instance.GetUIBlock("BlackUI").Opened);
        // Closing records the bag as an opened function and shows its icon in the fly-in layer.
        Assert.Contains(IconFlyin.FlyTarget.Bag, FunctionView.Instance.AllOpenedFunctions);
        Assert.Equal("icn_bag", Host.Find("UI Root/IconFlyin/Bag").GetComponent<UISprite>().spriteName);
    }

    [Fact]
    public void J45_Tutorial()
    {
        // Pushes a warp to map 102, a second master info that marks the role as temporary at level
        // 6, and dramas 1 and 4; a game-setting query is answered with drama 9.
        Start(6, QuestList((101, 0, 301, 3)) + ", { 'class': 'CMD_WORLDMAP_WARPSC', 'fields': { 'm_dwMapID': 102 } }, " + MasterInfo((CONSTANT.LIFEATT_LEVEL, 6), (CONSTANT.LIFEATT_IS_TEMP_ROLE, 1))
            + ", { 'class': 'CMD_DRAMA_PLAYSC', 'fields': { 'm_wDramaID': 1 } }, { 'class': 'CMD_DRAMA_PLAYSC', 'fields': { 'm_wDramaID': 4 } }",
            "'CMD_QUERY_GAME_SETTINGCS': [ { 'class': 'CMD_DRAMA_PLAYSC', 'fields': { 'm_wDramaID': 9 } } ]");
        string stage = "UI Root/Default/StageUI/";
        Until(() => Host.Find(stage + "Dialogue") != null && Text(stage + "Dialogue") == "Who goes there?");
        Host.Execute("click " + stage + "Button");
        Until(() => Text(stage + "Dialogue") == "A friend. The mine needs you.");
        Host.Execute("click " + stage + "Button");
        // A widget at x 2, z 10 is linked to quest 101 so the tutorial arrow has a target; after
        // one frame the arrow's right vector must point along +y, a quarter turn.
        GameObject widget = new GameObject("Widget");
        widget.transform.position = new Vector3(2f, 0f, 10f);
        DungeonModule.Instance.State.LinkEvents.Add(new LinkEvent { QuestId = 101, Importance = 1, Widget = widget });
        Host.Execute("wait 1");

        Vector3 arrow = Host.Find("UI Root/TyroUI/sprites").transform.localRotation * Vector3.right;
        // The precision argument compares the components rounded to 3 decimal places.
        Assert.Equal(0f, arrow.x, 3);
        Assert.Equal(1f, arrow.y, 3);
        Assert.False(Host.Find("UI Root/TyroUI/Label").activeSelf);

        // Closes BlackUI; the first GiftCode open shows the settings prompt, and the second open
        // closes it and removes the prompt.
        Host.Execute("click UI Root/Default/BlackUI/Button");
        Host.Execute("open GiftCode");
        Assert.Equal("teach_click", Text("UI Root/MainButtons/Setting/HorizonPrompt"));
        Host.Execute("open GiftCode");
        Assert.Null(Host.Find("UI Root/MainButtons/Setting/HorizonPrompt"));

        Host.Execute("open Setting");
        // Opening Setting moves the tutorial to the activity prompt, shown in BlackUI with the
        // activity icon.
        Until(() => TeachingManager.Instance.Prompt == PromptType._activity);
        Assert.Equal("icn_activity", Host.Find("UI Root/Default/BlackUI/Sprite").GetComponent<UISprite>().spriteName);
        Host.Execute("click UI Root/Default/BlackUI/Button");
        Host.Execute("open GiftCode");
        Assert.Equal("teach_activity", Text("UI Root/MainButtons/Activity/HorizonPrompt"));
    }

    /// <summary>
    /// Pushes a drama and waits for BlackUI; if the expected prompt is not set yet, one click
    /// advances the screen first, then the prompt is asserted and BlackUI clicked to close.
    /// </summary>
    private void Prompt(int drama, PromptType prompt)
    {
        _server.Push("[ { 'class': 'CMD_DRAMA_PLAYSC', 'fields': { 'm_wDramaID': " + drama + " } } ]");
        Until(() => MainUI.Instance.GetUIBlock("BlackUI") != null && MainUI.Instance.GetUIBlock("BlackUI").Opened);
        if (TeachingManager.Instance.Prompt != prompt)
        {
            Host.Execute("click UI Root/Default/BlackUI/Button");
        }
        Assert.Equal(prompt, TeachingManager.Instance.Prompt);
        Host.Execute("click UI Root/Default/BlackUI/Button");
    }

    /// <summary>
    /// Even container types get object ID 7, the role ID MasterInfo uses, and odd ones 0; the item
    /// sits at position 2 in container type 1 and at 0 elsewhere, and baseId 0 gives an empty pack.
    /// Pack(2, 6, 101) gives object 7, capacity 6 and item 101 at position 0.
    /// </summary>
    private static string Pack(int conType, int capacity, int baseId = 0)
    {
        return "{ 'class': 'CMD_PACKOBJ_INFOSC', 'fields': { 'm_bConType': " + conType + ", 'm_dwObjectID': " + (conType % 2 == 0 ? 7 : 0) + ", 'm_bCapacity': " + capacity
            + ", 'm_astPackObj': [ " + (baseId == 0 ? "" : "{ 'm_dwBaseID': " + baseId + ", 'm_bPos': " + (conType == 1 ? 2 : 0) + ", 'm_bNum': 1 }") + " ] } }";
    }

    [Fact]
    public void J45_TutorialStepsInsideScreens()
    {
        // One tactics entry, returned by the tactics-info reply.
        string tactics = "{ 'm_wTacticsID': 1, 'm_wLevel': 3, 'm_dwFeats': 200, 'm_wUpdateLevel': 20 }";
        // Level 30 with 100000 copper, packs for containers 1 to 4, one barrack role and world-map
        // info on connect. Replies cover forging, tactics info and tattoo wearing, which answers
        // with container 3 emptied and container 4 holding 6001.
        Start(30, QuestList((101, 0, 301, 3)) + ", " + MasterInfo((CONSTANT.LIFEATT_LEVEL, 30), (CONSTANT.LIFEATT_COPPER, 100000)) + ", " + Pack(1, 10, 301)
            + ", " + Pack(2, 6, 101) + ", " + Pack(3, 4, 6001) + ", " + Pack(4, 1)
            + ", { 'class': 'CMD_BARRACK_TEAM_INFOSC', 'fields': { 'm_astRole': [ { 'm_dwRoleID': 21, 'm_dwBaseID': 2, 'm_szName': 'Robin', 'm_adwAttr': [] } ] } }"
            + ", { 'class': 'CMD_WORLDMAP_INFOSC', 'fields': { 'm_dwMainCityID': 20001, 'm_dwCurMapID': 20001, 'm_adwOpenMapIDs': [ 20004 ] } }",
            "'CMD_EQUIP_FORGECS': [ { 'class': 'CMD_EQUIP_FORGESC', 'fields': { 'm_bResult': 1, 'm_dwObjectID': 7, 'm_bConType': 2, 'm_bConPos': 0 } } ],"
            + " 'CMD_TATTOO_WEARCS': [ " + Pack(3, 4) + ", " + Pack(4, 1, 6001) + " ],"
            + " 'CMD_TACTICS_INFOCS': [ { 'class': 'CMD_TACTICS_INFOSC', 'fields': { 'm_dwFeats': 5000, 'm_astTactics': [ " + tactics + " ] } } ]");
        string ui = "UI Root/Default/";

        Prompt(3, PromptType._bag);
        Host.Execute("open ItemBagUI");
        // Cell 2 holds item 301, since Pack(1, 10, 301) puts it at position 2; two clicks on it
        // send a use request for that position.
        string pouch = Path(ItemBagView.Instance.BagTable.GetCell(2).gameObject);
        Host.Execute("click " + pouch);
        Host.Execute("click " + pouch);
        Assert.Equal(2, Request<CMD_PACKOBJ_USECS>().m_bPos);
        Assert.Equal("teach_close", Text(ui + "ItemBagUI/btn_Close/HorizonPrompt"));
        Host.Execute("click " + ui + "ItemBagUI/btn_Close");
        Assert.False(MainUI.Instance.GetUIBlock("ItemBagUI").Opened);

        Prompt(10, PromptType._tactics);
        Host.Execute("open Tactics");
        // Waits for the prompt on the second star node; clicking the current node then sends an
        // upgrade request.
        Until(() => TacticsView.Instance.StarManager.CurrentStarMap.Nodes[1].transform.Find("HorizonPrompt") != null);
        Assert.Equal("teach_tactics_node", Text(Path(TacticsView.Instance.StarManager.CurrentStarMap.Nodes[1].gameObject) + "/HorizonPrompt"));
        Host.Execute("click " + Path(TacticsView.Instance.StarManager.CurrentStarNode.gameObject));
        Request<CMD_TACTICS_UPGRADECS>();
        Assert.Equal("teach_close", Text(ui + "Tactics/btn_Close/HorizonPrompt"));
        Host.Execute("click " + ui + "Tactics/btn_Close");
        Assert.False(MainUI.Instance.GetUIBlock("Tactics").Opened);

        Prompt(12, PromptType._tattoo);
        Host.Execute("open TattooBag");
        // Drags tattoo 6001 from bag cell 0 to the first wear cell; the wear reply refreshes both
        // containers and the close prompt then appears.
        Host.Execute("drag " + Path(TattooBagView.Instance.BagTable.GetCell(0).gameObject) + " " + Path(TattooBagView.Instance.WearTable.cells[0].gameObject));
        Until(() => Host.Find(ui + "TattooBag/btn_Close/HorizonPrompt") != null);
        Assert.Equal("teach_close", Text(ui + "TattooBag/btn_Close/HorizonPrompt"));
        Host.Execute("click " + ui + "TattooBag/btn_Close");

        Prompt(7, PromptType._forge);
        Host.Execute("open EquipForge");
        Host.Execute("wait 2");
        Host.Execute("click " + ui + "EquipForge/ForgePanel/UseMoney");
        // Five forges are sent one at a time, each confirmed by the request count reaching i; the
        // close prompt must stay absent until all five are done.
        for (int i = 1; i <= 5; i++)
        {
            Assert.Null(Host.Find(ui + "EquipForge/btn_Close/HorizonPrompt"));
            Host.Execute("click " + ui + "EquipForge/ForgePanel/ForgeBtn");
            // The lambda reads the loop variable i while Until runs inside the same pass, so it
            // sees that pass's value.
            Until(() => _server.Requests.OfType<CMD_EQUIP_FORGECS>().Count() == i);
        }
        Assert.Equal("teach_close", Text(ui + "EquipForge/btn_Close/HorizonPrompt"));
        Host.Execute("click " + ui + "EquipForge/btn_Close");

        Prompt(14, PromptType._elite);
        Host.Execute("open WorldMap");
        Assert.Equal("teach_elite_go", Text(ui + "WorldMap/blackhole/HorizonPrompt"));
        Host.Execute("click " + ui + "WorldMap/MapTiles1");
        Assert.Null(Host.Execute("click " + ui + "WorldMap/AutoDoAllUpBtn"));
        // After the tile click and the auto button, the tutorial's UI object is hidden.
        Assert.False(Teaching.Instance._uiObject.activeSelf);
        Host.Execute("click " + ui + "WorldMap/MsgBtnClose");

        Prompt(8, PromptType._barrack);
        Host.Execute("open Tavern");
        Assert.Equal("teach_tavern_begin", Text(ui + "Tavern/Introduction/Button/HorizonPrompt"));
        // A second open command closes Tavern again.
        Host.Execute("open Tavern");

        Prompt(4, PromptType._weixin);
        Host.Execute("open Setting");
        Assert.Equal("teach_click", Text(ui + "Setting/btn_wechat/HorizonPrompt"));
        // After closing and reopening Setting the same prompt is shown again, so it stays until
        // its button is clicked, which clears the prompt.
        Host.Execute("open Setting");
        Host.Execute("open Setting");
        Assert.Equal("teach_click", Text(ui + "Setting/btn_wechat/HorizonPrompt"));
        Host.Execute("click " + ui + "Setting/btn_wechat");
        Assert.True(MainUI.Instance.GetUIBlock("WeChat").Opened);
        Assert.Equal(PromptType._none, TeachingManager.Instance.Prompt);
        Host.Execute("open Setting");

        Prompt(11, PromptType._formation);
        Host.Execute("open FormationUI");
        BuddyTeamView team = MainUI.Instance.GetUIBlock("FormationUI").GetComponent<BuddyTeamView>();
        // Waits until the first team cell shows its icon, then drags it onto the first formation
        // cell to check the drop prompt.
        Until(() => team.TeamTable.GetCell(0).IconSprite.enabled);
        Host.Execute("drag " + Path(team.TeamTable.GetCell(0).gameObject) + " " + ui + "FormationUI/formationField/Cells0");
        Assert.Equal("teach_drop", Text(ui + "FormationUI/formationField/Cells0/HorizonPrompt"));
    }
}
