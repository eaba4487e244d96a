/*
 * Shows the world boss fight panel: a damage ranking list and the player's own rank, damage and
 * damage share. Both are refreshed whenever the server sends a world boss info message, and the
 * activity icon is set when the panel opens. The static PopSettleInfo stores the settlement for
 * KillBossRankUIView and queues that UI to open when the settlement is not null.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

using Assets.Core;
using Assets.Core.DataManager;
using Assets.Core.Network;
using Assets.Core.Invoke;
using Assets.Core.Audio;
using Assets.Core.Address;
using Assets.CustomLib.UI.ChatModule;


using Assets.CustomLib.Module;
using Assets.CustomLib.UI;
using Assets.CustomLib;

using Assets.GameLogic;
using BitStream = CProto.BitStream;

using Assets.GameLogic.GameModules.ActivityModule;
using Assets.GameLogic.GameModules.GameSoundsModule;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.BroadCastModule;
using Assets.GameLogic.GameModules.GroupModule;
using Assets.GameLogic.GameModules.DungeonModule;
using Assets.GameLogic.GameModules.MessageModule;
using Assets.GameLogic.GameModules.NoticeModule;
using Assets.GameLogic.GameModules.GameOnlineModule;
using Assets.GameLogic.Pioneer;

using MessageSrc = Assets.GameLogic.GameModules.MessageModule.MessageSrc;
using MessageType = Assets.GameLogic.GameModules.MessageModule.MessageType;
using MessageManager = Assets.GameLogic.GameModules.MessageModule.MessageManager;
using ChatChannelType = Assets.Core.ChatChannelType;
using MessageOwnerType = Assets.GameLogic.GameModules.MessageModule.MessageOwnerType;
using MetalAnimType = Assets.GameLogic.Pioneer.MetalAnim.MetalAnimType;

using Assets.GameLogic.Data;
using Assets.Scripts.Common.Util;
using Assets.GameLogic.GameModules.Social;
using WWWTimer = Assets.Core.WWWTimer.WWWTimer;

public class PVPWorldBossUIView : MonoBehaviour
{
    public HurtRankingList List;
    public UIAnchor leftAnchor;
    public UIAnchor rightAnchor;
    public UILabel SelfNameLabel;
    public UILabel SelfRankLabel;
    public UILabel SelfDamageLabel;
    public UILabel SelfRatioLabel;
    public UISprite Icon;

    /// <summary>
    /// The latest decoded info message, replaced on every message and read by RefreshList and
    /// ResetSelf; it is null before the first message.
    /// </summary>
    private CProto.CMD_DUNGEON_WORLDBOSS_INFOSC _info;

    public static void PopSettleInfo(CProto.WorldBossDungeonRefresh info)
    {
        // SettleInfo is assigned even when info is null, which clears any earlier settlement, but
        // the UI is queued only for non-null info.
        KillBossRankUIView.SettleInfo = info;
        if (info != null) {
            NotifyInfo ni = new NotifyInfo();
            ni.notifyString = "KillBossRankUI";
            ni.type = NotifyType._showUI;
            Module<MessageModule>.Instance.MessageMgr.addNotifyString(ni);
        }
    }

    void Start()
    {
        // Both anchors follow the camera current at start. The registration below does not check
        // MainConnection for null, so the connection must exist.
        leftAnchor.uiCamera = UICamera.currentCamera;
        rightAnchor.uiCamera = UICamera.currentCamera;
        GameOnlineManager.MainConnection.RegisterMsg((ushort)CProto.CONSTANT.TYPES_CMD_DUNGEON_WORLDBOSS_INFOSC, OnWorldBossInfo);
    }

    void OnDestroy()
    {
        if (GameOnlineManager.MainConnection != null)
        {
            GameOnlineManager.MainConnection.UnregisterMsg((ushort)CProto.CONSTANT.TYPES_CMD_DUNGEON_WORLDBOSS_INFOSC, OnWorldBossInfo);
        }
    }

    public void OnUIToggle(UIBlock ui)
    {
        if (ui.Opened)
        {
            InitialIcon();
        }
    }

    void InitialIcon()
    {
        int id = Module<ActivityManager>.Instance.GetActivityId();
        STActivityInfo data = Module<ActivityManager>.Instance.LookupActInfo(id);
        if (data != null)
        {
            Icon.spriteName = data.strIcon;
        }
    }
    /// <summary>
    /// Decodes first, then refreshes the list and the own row from the new data.
    /// </summary>
    void OnWorldBossInfo(ref byte[] data, int msgLen)
    {

        _info = new CProto.CMD_DUNGEON_WORLDBOSS_INFOSC();
        _info.Decode(ref data, 0, msgLen);

        RefreshList();
        ResetSelf();
    }

    void OnNaviBoss()
    {
        Assets.GameLogic.GameModules.DungeonModule.DungeonModule dungeonModule = Module<Assets.GameLogic.GameModules.DungeonModule.DungeonModule>.Instance;
        if (dungeonModule != null)
        {
            LinkEvent linkEvent = dungeonModule.State.GetLinkEventByType((int)LinkEventType.ENTITY);
            if (linkEvent != null)
            {
                dungeonModule.State.ExecuteEvent(linkEvent);
            }
        }
    }



    void RefreshList()
    {
        // The ranking list receives the player entries along with the player's own rank, damage
        // and ratio.
        List.InitialList(_info.m_players, _info.m_wMyRank, _info.m_dwMyDamage, _info.m_wMyRatio);
    }

    void ResetSelf()
    {
        Player Player1 = Module<CharacterManager>.Instance.MasterPlayer();
        string name = Player1.name;
        int damage = (int)_info.m_dwMyDamage;
        ushort ratio = _info.m_wMyRatio;
        int rank = (int)_info.m_wMyRank;
        SelfNameLabel.text = name;
        SelfRankLabel.text = rank.ToString();
        // Damage above 10000 is shown in whole ten-thousands with a localized suffix, truncating:
        // 25999 shows as 2 plus the suffix, while exactly 10000 shows as 10000.
        if (damage > 10000)
        {
            int perdamage = damage / 10000;
            SelfDamageLabel.text = perdamage.ToString() + Localization.GetString("pvpwb_tenthousand");
        }
        else
        {
            SelfDamageLabel.text = damage.ToString();
        }
        // The ratio arrives in hundredths of a percent, so 1234 shows as 12.34%.
        float perratio = ratio / 100.0f;
        SelfRatioLabel.text = perratio.ToString() + "%";
        // The own row is always drawn in red.
        SelfNameLabel.color = Color.red;
        SelfDamageLabel.color = Color.red;
        SelfRatioLabel.color = Color.red;
    }

}
