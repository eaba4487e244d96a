/*
 * Drives the babel tower screen from BabelManager's info event. Opening the UI block subscribes
 * RefreshInfo and requests info; closing it unsubscribes, so updates reach the view only while it
 * is open. Each info fills the labels, floor list, boss panel and revive panel. It is also kept
 * for fight checks and for the revive panel.
 */
using UnityEngine;
using Assets.Core;
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.BabelModule;
using Assets.GameLogic.GameModules.DataModule;

/// <summary>
/// The babel tower screen: the floor pages, the current tower and best record, the boss of the
/// current tower, and the revive panel shown while the role lies dead.
/// </summary>
public class BabelUIView : MonoBehaviour
{
    public static BabelUIView Instance;

    public BabelFloorList FloorList;
    public BabelRevivePanel RevivePanel;
    public BabelBossPanel BossPanel;
    public UILabel TowerLabel;
    public UILabel RecordLabel;

    private BabelInfo _info;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        // Only the view that is still registered clears Instance, so a newer view is not unset.
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void OnUIToggle(UIBlock ui)
    {
        if (ui.Opened)
        {
            Module<BabelManager>.Instance.BabelInfoEvent += RefreshInfo;
            Module<BabelManager>.Instance.RequestInfo();
        }
        else
        {
            Module<BabelManager>.Instance.BabelInfoEvent -= RefreshInfo;
        }
    }

    void RefreshInfo(BabelInfo info)
    {
        _info = info;
        TowerLabel.text = string.Format(Localization.GetString("babel_tower"), info.TowerIndex);
        RecordLabel.text = string.Format(Localization.GetString("babel_rankrecord"), info.BestRecord);
        FloorList.RefreshView(info);
        // A monster index with no monster group row removes the boss shown.
        MonsterGroupData boss = Module<MonsterGroupMgr>.Instance.GetMonsterGroupData((short)info.MonsterIndex);
        if (boss != null)
        {
            BossPanel.NameLabel.text = boss.name;
            BossPanel.RefreshPanel(boss.resPath);
        }
        else
        {
            BossPanel.DestroyBoss();
        }
        EnableRevivePanel(info.IsDead);
    }

    public void EnableRevivePanel(bool enable)
    {
        RevivePanel.gameObject.SetActive(enable);
        if (enable)
        {
            // Uses the stored info, which is null before the first refresh.
            RevivePanel.RefreshPanel(_info);
        }
    }

    void OnFight()
    {
        // A fight is requested only after info has arrived, while the role is alive, and when the
        // monster index is not -1.
        if (_info != null && !_info.IsDead && _info.MonsterIndex != -1)
        {
            Module<BabelManager>.Instance.RequestFight();
        }
    }

    void OnRank()
    {
        MainUI.Instance.ToggleUIBlock("BabelRankUI");
    }

    void OnClose()
    {
        MainUI.Instance.ToggleUIBlock("BabelUI");
    }
}
