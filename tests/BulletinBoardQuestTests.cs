/*
 * Checks the bulletin-board quest screen against a scripted random-quest list of two quests. It
 * waits for the VIP level from the pushed master info, opens the board and reads the first quest's
 * name, award icons and stars. It then checks that the second quest's button is disabled, reads
 * the reset-count label, and expects exactly one reset request after ResetBtn is clicked.
 */
using System.Linq;
using Assets.Core;
using Assets.GameLogic.GameModules.VIPModule;
using CProto;
using UnityEngine;
using Xunit;
using Host = UnityPlayer.Player;

public partial class QuestTests
{
    [Fact]
    public void J43_BulletinBoardQuests()
    {
        // Quest 201 is a 3-star quest with experience and money awards. Quest 202 has
        // m_bQuestStatus 5 and only a contribution award, and its button is expected to be
        // disabled.
        Start(6, QuestList((101, 0, 301, 3)) + ", " + MasterInfo((CONSTANT.LIFEATT_LEVEL, 6), (CONSTANT.LIFEATT_VIP, 3)), "'CMD_RANDOMQUEST_LISTCS': [ { 'class': 'CMD_RANDOMQUEST_LISTSC', 'fields': { 'm_resetCount': 2, 'm_QuestList': [ "
            + "{ 'm_dwQuestID': 201, 'm_star': 3, 'm_QuestAward': { 'm_experience': 12000, 'm_money': 500, 'm_reputation': 9 } }, "
            + "{ 'm_dwQuestID': 202, 'm_star': 5, 'm_bQuestStatus': 5, 'm_QuestAward': { 'm_contribution': 40 } } ] } } ]");
        // The master info, including VIP level 3, is applied before the board is opened.
        Until(() => Module<VIPManager>.Instance.CurrentVipLevel == 3);
        Host.Execute("open BulletinBoard");
        GameObject board = Host.Find("UI Root/Default/BulletinBoard");
        Until(() => board.GetComponentsInChildren<RandomQuest>().Length == 2);

        RandomQuest[] rows = board.GetComponentsInChildren<RandomQuest>();
        Transform first = rows[0].transform.Find("QuestItem");
        Assert.Equal("Hunt Wolves", first.Find("Label").GetComponent<UILabel>().text);
        Assert.Equal(new[] { "icn_exp", "icn_money" }, new[] { "awardIcon1", "awardIcon2" }.Select(n => first.Find(n).GetComponent<UISprite>().spriteName));
        // Quest 201 has m_star 3, so star3 is shown and star4 is hidden.
        Assert.False(first.Find("star4").gameObject.activeSelf);
        Assert.True(first.Find("star3").gameObject.activeSelf);
        Assert.False(rows[1].transform.Find("Button").GetComponent<UIDisableButton>().Enabled);
        // The label reads 7 although the server sent m_resetCount 2, so the shown count is not the
        // raw server value.
        Assert.Equal("quest_reset_count 7", board.transform.Find("ResetCountLabel").GetComponent<UILabel>().text);

        Host.Execute("click UI Root/Default/BulletinBoard/ResetBtn");
        // The test first waits for a reset request to arrive and then asserts that only one was
        // sent, so a double send from a single click would fail.
        Until(() => _server.Requests.OfType<CMD_RANDOMQUEST_RESETCS>().Any());
        Assert.Single(_server.Requests.OfType<CMD_RANDOMQUEST_RESETCS>());
    }
}
