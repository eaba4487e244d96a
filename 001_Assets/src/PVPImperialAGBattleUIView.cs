/*
 * Drives the in-battle panel of a gang battle. It listens on the main connection for battle info,
 * score and result messages, fills five ranking rows plus the player's own row, and shows buff
 * icons. When a result arrives, it hands the final rows and winner to PVPImperialRankUIView
 * through static fields and queues that UI to open. The info, result and score handlers are
 * registered in Start and removed in OnDestroy, while the buff handler and the refreshAGBuffEvent
 * subscription last only while the UI block is open. The static isPVPImperial and isDrawgame flags
 * expose the battle state to other code.
 */
using System;
using System.Text;
using System.Collections.Generic;

using UnityEngine;
using Assets.Scripts.Common.UI.Newbie;

using Assets.CustomLib.UI;
using Assets.CustomLib;
using Assets.CustomLib.Module;

using Assets.Core;
using Assets.Core.DataManager;
using Assets.Core.Network;
using Assets.Core.Address;
using Assets.Core.BridaLiaFSM;
using Assets.Core.ResourcesModule;

using Stage = Assets.GameLogic.GameModules.DungeonModule.Stage;
using DungeonModule = Assets.GameLogic.GameModules.DungeonModule.DungeonModule;
using Assets.GameLogic;
using Assets.GameLogic.GameModules.MessageModule;
using Assets.GameLogic.GameModules.GameOnlineModule;
using Assets.GameLogic.GameModules.Worldmap;
using Assets.GameLogic.GameModules.ArmyGroupModule;
using Assets.GameLogic.GameModules.GameSoundsModule;
using Assets.GameLogic.GameModules.TriggerModule;
using Assets.GameLogic.GameModules.ItemModule;
using ItemDetailInfo = Assets.GameLogic.GameModules.ItemModule.ItemDetailInfo;
using Assets.GameLogic.Enemies;
using Assets.GameLogic.UIComponent;
using Assets.Scripts.Common.Util;

using RuntimePlatform = UnityEngine.RuntimePlatform;
using Assets.CustomLib.UI.BagModule;
using Assets.GameLogic.UI.NewbieModule;
using Assets.Core.Module;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.DungeonModule;
using Assets.GameLogic.GameModules.MovieModule;
using Assets.GameLogic.Modules.CityScene;

public class PVPImperialAGBattleUIView : MonoBehaviour
{
    public static string PVPImperial_MapName;

    /// <summary>
    /// Also the number of rank rows refreshed per info message, so rankList must hold at least five
    /// items.
    /// </summary>
    private const int _buffMax = 5;
    /// <summary>
    /// Command ids passed to RegisterMsg and UnregisterMsg, and each register must be undone with
    /// the same id and handler.
    /// </summary>
    private const int GangBattleBuffCmd = 12953;
    private const int GangBattleInfoCmd = 12957;
    private const int GangBattleResultCmd = 12958;
    private const int GangBattleScoreCmd = 12959;
    public static PVPImperialAGBattleUIView Instance = null;
    /// <summary>
    /// Receives the raw per-slot buff level bytes, where the byte index is the FightBuffData id.
    /// </summary>
    public delegate void RefreshAGBuffEventHandler(byte[] buffs);
    public event RefreshAGBuffEventHandler refreshAGBuffEvent;

    public UIAnchor anchor;
    public PVPImperialRankItem[] rankList;
    public PVPImperialRankItem selfRank;
    public string PVPImperial_Winer;
    public static bool isPVPImperial;
    public static bool isDrawgame;
    public PVPImperialBuffController BuffCtl;

    public UIImageButton hpBtn;

    /// <summary>
    /// Reloaded from Data/FightBuffData each time the UI opens, then looked up by buff slot index.
    /// </summary>
    DataManager<FightBuffData> _fightBuffDataMgr = new DataManager<FightBuffData>();
    /// <summary>
    /// _buffs and _buffLevels are parallel: entry k of each describes the same buff. Both are
    /// rebuilt on every refresh and keep only slots that have a nonzero level and known data.
    /// </summary>
    List<int> _buffLevels = new List<int>();
    List<FightBuffData> _buffs = new List<FightBuffData>();
    public List<int> BuffLevels
    {
        get { return _buffLevels; }
    }


    /// <summary>
    /// Only logs the gang field of the refresh and does not touch the UI.
    /// </summary>
    public static void PopSettleInfo(CProto.BattleFieldDungeonRefresh info)
    {
        Debug.LogWarning("New Battle Info:" + info.m_dwGang);
    }

    private void Awake()
    {
        // The most recently awakened view becomes the static Instance.
        Instance = this;
    }

    void Start()
    {
        // The anchor uses whichever UI camera is current when the view starts.
        anchor.uiCamera = UICamera.currentCamera;

        // Registration is skipped when there is no main connection, and OnDestroy checks the same
        // way before unregistering.
        if (GameOnlineManager.MainConnection != null)
        {
            GameOnlineManager.MainConnection.RegisterMsg(GangBattleInfoCmd, OnNewGangBattleInfo);
            GameOnlineManager.MainConnection.RegisterMsg(GangBattleResultCmd, OnNewGangBattleResult);
            GameOnlineManager.MainConnection.RegisterMsg(GangBattleScoreCmd, OnNewGangBattleScore);
        }
    }

    void OnDestroy()
    {
        if (GameOnlineManager.MainConnection != null)
        {
            GameOnlineManager.MainConnection.UnregisterMsg(GangBattleInfoCmd, OnNewGangBattleInfo);
            GameOnlineManager.MainConnection.UnregisterMsg(GangBattleResultCmd, OnNewGangBattleResult);
            GameOnlineManager.MainConnection.UnregisterMsg(GangBattleScoreCmd, OnNewGangBattleScore);
        }
    }

    /// <summary>
    /// Called when the UI block opens or closes. Both branches use MainConnection directly, so it
    /// must exist. Opens and closes must alternate: two opens in a row would subscribe
    /// RefreshBuffInfo twice and run it twice per message.
    /// </summary>
    public void OnUIToggle(UIBlock ui)
    {
        if (ui.Opened)
        {
            GameOnlineManager.MainConnection.RegisterMsg(GangBattleBuffCmd, OnBattleInfo);
            _fightBuffDataMgr.Load("Data/FightBuffData");
            refreshAGBuffEvent += RefreshBuffInfo;
            // The HP button is hidden on open and is not shown again on close.
            hpBtn.gameObject.SetActiveRecursively(false);
            isPVPImperial = true;
        }
        else
        {
            GameOnlineManager.MainConnection.UnregisterMsg(GangBattleBuffCmd, OnBattleInfo);
            refreshAGBuffEvent -= RefreshBuffInfo;
            isPVPImperial = false;
        }
    }

    public PVPImperialRankItem[] getPVPImperialRankList()
    {
        return rankList;
    }

    public PVPImperialRankItem getPVPImperialSelfRank()
    {
        return selfRank;
    }

    /// <summary>
    /// A win gang id of 0 means a draw. Otherwise the winner's name comes from the army group
    /// manager. In both cases OnFinal then hands everything to the rank screen.
    /// </summary>
    void OnNewGangBattleResult(ref byte[] data, int msgLen)
    {
        CProto.CMD_DUNGEON_GANG_BATTLE_RESULTSC result = new CProto.CMD_DUNGEON_GANG_BATTLE_RESULTSC();
        result.Decode(ref data, 0, msgLen);
        if (result.m_dwWinGangId == 0)
        {
            isDrawgame = true;
        }
        else
        {

            isDrawgame = false;
            ArmyGroupInfo agInfo = Module<ArmyGroupManager>.Instance.GetAGInfo((int)result.m_dwWinGangId);
            PVPImperial_Winer = agInfo.AGName;
            Debug.Log("New Battle Info:" + result.m_dwWinGangId + "," + PVPImperial_Winer);
        }
        OnFinal();
    }

    void OnNewGangBattleScore(ref byte[] data, int msgLen)
    {
        CProto.CMD_DUNGEON_GANG_BATTLE_SCORESC scData = new CProto.CMD_DUNGEON_GANG_BATTLE_SCORESC();
        scData.Decode(ref data, 0, msgLen);
        uint score = scData.m_dwScore;

        // The localized format string receives the score as {0}.
        string highestRankScore = string.Format(Localization.GetString("pvp_imperial_ui_getscore"), score);
        UIMsgCenter.Notify(highestRankScore, false);
    }

    void OnNewGangBattleInfo(ref byte[] data, int msgLen)
    {
        CProto.CMD_DUNGEON_GANG_BATTLE_INFOSC info = new CProto.CMD_DUNGEON_GANG_BATTLE_INFOSC();
        info.Decode(ref data, 0, msgLen);
        Player master = Module<CharacterManager>.Instance.MasterPlayer();
        int agId = (int)master.GetAttribute(CProto.CONSTANT.LIFEATT_GANG_ID);
        ArmyGroupInfo agInfo = Module<ArmyGroupManager>.Instance.GetAGInfo(agId);
        string selfRankString = string.Empty;
        // Rows beyond the number of gangs received get null data, which blanks them. For example,
        // with 3 gangs, rows 1 to 3 show ranks 1 to 3 and rows 4 and 5 are cleared.
        for (short i = 0; i < _buffMax; i++)
        {
            CProto.CrystalGangInfo gangInfo = null;
            if (i < info.m_gangs_arraylen)
            {
                gangInfo = info.m_gangs[i];
            }
            rankList[i].Refresh((ushort)(i + 1), gangInfo);
        }
        // The player's rank text is copied from the row whose UTF-8 gang name equals the player's
        // army group name. If no row matches, the rank text stays empty.
        for (int i = 0; i < info.m_gangs_arraylen; i++)
        {
            string name = System.Text.Encoding.UTF8.GetString(info.m_gangs[i].m_szName);
            if (agInfo != null && agInfo.AGName.Equals(name))
            {
                selfRankString = rankList[i].rank.text;
                break;
            }
        }

        // The own row is filled only when the player's army group is known; otherwise it keeps its
        // earlier text.
        if (master != null && agInfo != null)
        {
            selfRank.RefreshMine(agInfo.AGName, selfRankString, info.m_dwMyscore);
        }
    }

    /// <summary>
    /// Sets the winner (empty on a draw), map name and the row components themselves into
    /// PVPImperialRankUIView's static fields. The rank screen reads the rows' label text only when
    /// it opens, so these fields must be set before the queued show-UI notify is handled. The
    /// countdown UI is hidden at the same time.
    /// </summary>
    void OnFinal()
    {
        if (isDrawgame)
        {
            PVPImperialRankUIView.PVPImperial_Winer = string.Empty;
        }
        else
        {
            PVPImperialRankUIView.PVPImperial_Winer = PVPImperial_Winer;
        }
        PVPImperialRankUIView.PVPImperial_MapName = PVPImperial_MapName;
        PVPImperialRankUIView.finalRankList = rankList;
        PVPImperialRankUIView.finalSelfRank = selfRank;
        MainUI.Instance.ShowUIBlock("CountDownUI", false);
        NotifyInfo info = new NotifyInfo();
        info.notifyString = "PVPImperialRankUI";
        info.type = NotifyType._showUI;
        Module<MessageModule>.Instance.MessageMgr.addNotifyString(info);
    }

    void OnBattleInfo(ref byte[] data, int msgLen)
    {
        CProto.CMD_DUNGEON_BATTLEFIELD_INFOSC result = new CProto.CMD_DUNGEON_BATTLEFIELD_INFOSC();
        result.Decode(ref data, 0, msgLen);

        // Only battlefield info with m_bType 2 carries buffs for this view. Other types are
        // ignored, as are messages that arrive while nothing is subscribed.
        if (result.m_bType == 2 && refreshAGBuffEvent != null)
        {
            refreshAGBuffEvent(result.m_fightBuff);
        }
    }

    /// <summary>
    /// Compares the new bytes with the previous buff list before rebuilding it. A warning appears
    /// when slot 0 or slot 3 becomes nonzero while that buff was absent. For example, if buff 3 was
    /// inactive and buffs[3] is 2, the defend warning shows once; on later refreshes buff 3 is in
    /// _buffs and the warning does not repeat. buffs must have at least five entries.
    /// </summary>
    void RefreshBuffInfo(byte[] buffs)
    {
        if (!IsBuffExist(0) && buffs[0] != 0)
        {
            UIMsgCenter.Warning(Localization.GetString("dungeon_fightbuff_lessfood"));
        }

        if (!IsBuffExist(3) && buffs[3] != 0)
        {
            UIMsgCenter.Warning(Localization.GetString("dungeon_fightbuff_defend"));
        }

        // Clearing must come after the IsBuffExist checks, because those checks read the previous
        // list.
        _buffLevels.Clear();
        _buffs.Clear();

        for (int i = 0; i < 5; i++)
        {
            if (buffs[i] != 0)
            {
                // Slots without data are skipped for both lists, which keeps the levels aligned
                // with the buffs.
                FightBuffData data = _fightBuffDataMgr.GetData((short)i) as FightBuffData;
                if (data != null)
                {
                    _buffs.Add(data);
                    _buffLevels.Add((int)buffs[i]);
                }
            }
        }

        BuffCtl.InitialList(_buffs, _buffLevels);
    }

    private bool IsBuffExist(short id)
    {
        foreach (FightBuffData data in _buffs)
        {
            if (data.ID == id)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Builds one line per active buff, name then description, each prefixed with the NGUI yellow
    /// colour code, and shows the text as a tip.
    /// </summary>
    public void ShowBuffTip()
    {
        string text = string.Empty;
        foreach (FightBuffData data in _buffs)
        {
            text += "[ffff00]" + data.name + ":" + data.describe + "\n";
        }
        UITextTip.Instance.ShowText(text, null, null, null, null);
    }
}
