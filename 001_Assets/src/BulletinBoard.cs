using System;
using System.Collections.Generic;
using Assets.Core;
using Assets.GameLogic.GameModules.GameOnlineModule;
using Assets.GameLogic.GameModules.QuestModule;
using CProto;
using UnityEngine;

/// <summary>
/// The bulletin board: asks the server for its quests when opened, keeps them for the
/// RandomQuestList below it, and resets the board on request.
/// </summary>
public class BulletinBoard : MonoBehaviour
{
    public GameObject ResetBtn;
    public GameObject ResetCountLabel;
    public List<RandomQuestInfo> questInfoList = new List<RandomQuestInfo>();
    public int resetCount;

    void Awake()
    {
        GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_RANDOMQUEST_LIST, OnQuestList);
        GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_RANDOMQUEST_RESET, OnQuestList);
    }

    void OnDestroy()
    {
        GameOnlineManager.MainConnection.UnregisterMsg((UInt16)CmdID.NTF_RANDOMQUEST_LIST, OnQuestList);
        GameOnlineManager.MainConnection.UnregisterMsg((UInt16)CmdID.NTF_RANDOMQUEST_RESET, OnQuestList);
    }

    void OnUIToggle(UIBlock ui)
    {
        if (ui.Opened)
        {
            GameOnlineManager.MainConnection.SendMsg(new CMD_RANDOMQUEST_LISTCS { Cmd = (UInt16)CmdID.NTF_RANDOMQUEST_LIST });
        }
    }

    private void OnQuestList(ref byte[] data, int msgLen)
    {
        CMD_RANDOMQUEST_LISTSC msg = new CMD_RANDOMQUEST_LISTSC();
        msg.Decode(ref data, 0, msgLen);
        questInfoList = new List<RandomQuestInfo>(msg.m_QuestList);
        resetCount = msg.m_resetCount;
        RandomQuestList list = GetComponentInChildren<RandomQuestList>();
        list.Host = gameObject;
        list.reset();
    }

    public void OnReset()
    {
        GameOnlineManager.MainConnection.SendMsg(new CMD_RANDOMQUEST_RESETCS { Cmd = (UInt16)CmdID.NTF_RANDOMQUEST_RESET });
    }

    public void showList()
    {
        GetComponentInChildren<RandomQuestList>().gameObject.SetActive(true);
    }

    /// <summary>
    /// The board can be reset only while none of its quests is held by the master.
    /// </summary>
    public bool checkResetBtn()
    {
        QuestManager mgr = Module<QuestModule>.Instance.QuestMgr;
        return questInfoList.TrueForAll(q => !mgr.isAcceptedQuest(q.m_dwQuestID));
    }

    public void ShowResetBtn(bool show)
    {
        ResetBtn.SetActive(show);
    }
}
