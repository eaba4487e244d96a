/*
 * Drives the tower screen from the evening manager. Opening subscribes to the manager's info event
 * and asks for the master's info, and each reply is kept and drawn. The buttons send fight, auto
 * war, reset, revive and ranking requests; fight, auto war and revive first check the kept info.
 */
using UnityEngine;
using Assets.Core;
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.EveningModule;

/// <summary>
/// The evening tower screen: the current floor, best record, revivals and resets left, and one cell per
/// floor under Floors. b_CheckEveningOpen tells the ranking screen to show this tower's ranking.
/// </summary>
public class EveningUIView : MonoBehaviour
{
    public static bool b_CheckEveningOpen = false;

    public UILabel TowerLabel;
    public UILabel RecordLabel;
    public UILabel ReviveLabel;
    public UILabel ResetLabel;
    public GameObject Floors;

    private EveningInfo _info;

    public void OnUIToggle(UIBlock ui)
    {
        if (ui.Opened)
        {
            // Subscribes before the request goes out so the reply is not missed.
            Module<EveningManager>.Instance.EveningInfoEvent += RefreshInfo;
            Module<EveningManager>.Instance.SendEveningInfo(RoleID());
        }
        else
        {
            Module<EveningManager>.Instance.EveningInfoEvent -= RefreshInfo;
        }
    }

    uint RoleID()
    {
        return Module<CharacterManager>.Instance.MasterPlayer().GetRoleID();
    }

    void RefreshInfo(EveningInfo info)
    {
        _info = info;
        EveningTowerData floor = Module<EveningManager>.Instance._Data.GetData((short)info.TowerIndex) as EveningTowerData;
        // Without a tower data row, the label falls back to index over max, for example "3/50".
        TowerLabel.text = floor != null ? floor.name : info.TowerIndex + "/" + info.MaxTower;
        RecordLabel.text = string.Format(Localization.GetString("babel_rankrecord"), info.Best);
        ReviveLabel.text = info.RevivalTimes.ToString();
        ResetLabel.text = info.ResetTimes + "/" + info.ItemResetTimes;
        // Every object under Floors gets the info; objects without a ResetCell method are skipped
        // without error.
        Floors.BroadcastMessage("ResetCell", info, SendMessageOptions.DontRequireReceiver);
    }

    void OnFight()
    {
        // A fight needs kept info, a living master and a monster index other than -1.
        if (_info != null && !_info.isDead && _info.MonsterIndex != -1)
        {
            Module<EveningManager>.Instance.SendFightEvening(_info.TowerIndex, _info.MonsterIndex);
        }
    }

    void OnAutoWar()
    {
        if (_info != null && !_info.isDead)
        {
            Module<EveningManager>.Instance.SendAutoWar(_info.TowerIndex);
        }
    }

    void OnReset()
    {
        Module<EveningManager>.Instance.SendRestEvening(RoleID());
    }

    void OnRevive()
    {
        // Revival is only asked for while the kept info says dead.
        if (_info != null && _info.isDead)
        {
            Module<EveningManager>.Instance.SendRevival(RoleID());
        }
    }

    void OnRank()
    {
        b_CheckEveningOpen = true;
        MainUI.Instance.ShowUIBlock("BabelRankUI");
        Module<EveningManager>.Instance.SendRankInfo(RoleID());
    }

    void OnClose()
    {
        MainUI.Instance.ToggleUIBlock("EveningUI");
    }
}
