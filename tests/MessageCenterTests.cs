/*
 * Tests of the message center: notice bubbles, the message box and the wait-for-reply modal state.
 * The constructor boots with one scripted reply to the create-room request, which the modal-state
 * test relies on, and steps one frame before any test runs.
 */
using System;
using System.Linq;
using Assets.Core;
using Assets.GameLogic.GameModules.ChatModule;
using Assets.GameLogic.GameModules.GameOnlineModule;
using Assets.GameLogic.GameModules.MessageModule;
using CProto;
using UnityEngine;
using UnityPlayer;
using Xunit;

public class MessageCenterTests : GameTest
{
    private readonly UIMsgCenter _center;

    public MessageCenterTests()
    {
        Boot(@"{ 'CMD_ACTIVITY_CREATE_ROOMCS': [
        { 'class': 'CMD_ACTIVITY_CREATE_ROOMSC', 'fields': { 'm_createResult': 1 } } ] }");
        _center = UIMsgCenter.Instance;
        EngineLoop.Frame();
    }

    private UILabel[] Bubbles()
    {
        return _center.BubbleText.GetComponentsInChildren<UILabel>();
    }

    [Fact]
    public void Bubble_ShowsWarningsAndQueuedNotices()
    {
        // A warning shows in the bubble at once, while notices added after it appear only once
        // frames are stepped.
        UIMsgCenter.Warning("careful");
        UILabel warning = Assert.Single(Bubbles());
        Assert.Equal(("careful", _center.WarningColor), (warning.text, warning.color));
        Assert.True(UIMsgCenter.IsNotifyVisible());

        UIMsgCenter.Notify("queued");
        UIMsgCenter.SystemNotify("system says");
        Assert.False(UIMsgCenter.IsTextInBubble("queued"));
        // Two frames are enough for the queued notice to appear.
        EngineLoop.Frames(2);
        UILabel notice = Bubbles().Single(l => l.text == "queued");
        Assert.Equal(_center.NotifyColor, notice.color);
        // SystemNotify also adds its text to the chat module's system messages.
        Assert.Equal("system says", Module<ChatManager>.Instance.SystemMessages.Last().content);

        // After 90 more frames the bubbles have expired and none remain.
        EngineLoop.Frames(90);
        Assert.False(UIMsgCenter.IsNotifyVisible());
        Assert.Empty(Bubbles());
    }

    [Fact]
    public void MsgBox_AnswersPressedButton()
    {
        UIMsgBox.Result answer = null;
        // Custom data 7 comes back in the result along with the pressed button and the check-box
        // state.
        UIMsgCenter.MsgBox("Sure?", UIMsgBox.ButtonType.YESNO_CHECK, r => answer = r, 7);
        UIMsgBox box = _center.MessageBox;
        Assert.True(box.gameObject.activeInHierarchy);
        Assert.Equal("Sure?", box.MessageLabel.text);
        UICamera.Click(box.CheckBox.gameObject);
        UICamera.Click(box.NoButton);
        Assert.Equal((UIMsgBox.ResultType.NO, true, (object)7), (answer.ResultID, answer.Checked, answer.CustomData));
        Assert.False(box.gameObject.activeSelf);

        // The lack-crystal prompt reuses the same message box; its Yes button opens the Recharge
        // screen.
        UIMsgCenter.ShowLackCrystal();
        UICamera.Click(box.YesButton);
        Assert.True(MainUI.Instance.GetUIBlock("Recharge").Opened);
    }

    [Fact]
    public void ModalState_WaitEndsOnReplyOrTimeOut()
    {
        const ushort reply = (ushort)CmdID.NTF_ACTIVITY_CREATE_ROOM;
        UIMsgCenter.WaitForNetMsg(reply, 0.2f, 60f);
        Assert.False(UIMsgCenter.IsWaitForNetMsg(reply));
        Assert.True(UIMsgCenter.IsWaitAnyNetMsg());
        EngineLoop.Frames(10);
        // Ten frames after the wait starts, the modal mask is shown.
        Assert.True(_center.ModalState.Mask.activeSelf);

        GameOnlineManager.MainConnection.SendMsg(new CMD_ACTIVITY_CREATE_ROOMCS { Cmd = reply });
        Until(() => !UIMsgCenter.IsWaitAnyNetMsg());
        EngineLoop.Frame();
        Assert.False(_center.ModalState.Mask.activeSelf);

        // No scripted reply uses this ID, so this wait is never answered; after 20 frames it is
        // still reported as awaited while the mask stays hidden.
        UIMsgCenter.WaitForNetMsg(20001, 0f, 0.5f);
        Assert.True(UIMsgCenter.IsWaitAnyNetMsg());
        EngineLoop.Frames(20);
        Assert.True(UIMsgCenter.IsWaitForNetMsg(20001));
        Assert.False(_center.ModalState.Mask.activeSelf);
    }
}
