/*
 * Shows the lord boss fight panel: a countdown driven by server info messages, the activity icon,
 * and a seek-help button that only the dungeon owner sees. OnLordBossInfo turns the server's
 * remaining seconds into an absolute realtimeSinceStartup deadline. Update, at most once per
 * second, shows the time left or hides the label when it runs out, and shows or hides the button.
 * The static PopSettleInfo reports the outcome by either queuing the KillLordBossUI screen or
 * showing a localized failure message.
 */
using System.Text;

using UnityEngine;

using Assets.Core;
using Assets.Core.DataManager;
using Assets.Core.Network;
using Assets.Core.Invoke;
using Assets.Core.Audio;
using Assets.Core.Helper;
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
using Assets.GameLogic.Data;
using Assets.Scripts.Common.Util;
using Assets.GameLogic.GameModules.Social;

public class PVPLordBossUIView : MonoBehaviour
{
    public UISprite Icon;
    public UILabel TimeLabel;
    public GameObject SeekHelpBtn;

    /// <summary>
    /// realtimeSinceStartup of the last throttled Update pass.
    /// </summary>
    private float _lastUpdateTime;
    /// <summary>
    /// Absolute deadline in realtimeSinceStartup seconds. It is 0 until the first info message, so
    /// the label stays hidden until then.
    /// </summary>
    private float _countdownTime;

    /// <summary>
    /// A kill queues a show-UI notify for KillLordBossUI. Otherwise the same failure text goes to
    /// both the floating notify and the system notify.
    /// </summary>
    public static void PopSettleInfo(bool killed)
    {
        if (killed)
        {
            NotifyInfo info = new NotifyInfo();
            info.notifyString = "KillLordBossUI";
            info.type = NotifyType._showUI;
            Module<MessageModule>.Instance.MessageMgr.addNotifyString(info);
        }
        else
        {
            string text = Localization.GetString("pvplb_kill_fail");
            UIMsgCenter.Notify(text, false);
            UIMsgCenter.SystemNotify(text, false);
        }
    }

    void Start()
    {
        // Unlike OnDestroy, this does not check MainConnection for null, so the connection must
        // exist when the panel starts.
        GameOnlineManager.MainConnection.RegisterMsg((ushort)CProto.CONSTANT.TYPES_CMD_DUNGEON_LORDBOSS_INFOSC, OnLordBossInfo);
    }

    private void OnDestroy()
    {
        if (GameOnlineManager.MainConnection != null)
        {
            GameOnlineManager.MainConnection.UnregisterMsg((ushort)CProto.CONSTANT.TYPES_CMD_DUNGEON_LORDBOSS_INFOSC, OnLordBossInfo);
        }
    }

    void Update()
    {
        // Throttles the work to once per second. After a pass at t=10.0, frames at 10.2 and 10.9
        // return early and the frame at 11.0 runs.
        float t = Time.realtimeSinceStartup;
        if (t - _lastUpdateTime < 1f)
        {
            return;
        }
        _lastUpdateTime = t;

        // Cast to int truncates, so 4.7 seconds left shows as 4.
        float countdown = _countdownTime - Time.realtimeSinceStartup;
        if (countdown > 0)
        {
            // The label's enabled flag is written only when it changes, and the button's active
            // state below works the same way.
            if (TimeLabel.enabled == false)
            {
                TimeLabel.enabled = true;
            }
            TimeLabel.text = DRAVEVANHelper.Time2String((int)countdown);
        }
        else
        {
            if (TimeLabel.enabled)
            {
                TimeLabel.enabled = false;
            }
        }
        DungeonModule dungeonModule = Module<DungeonModule>.Instance;
        if (dungeonModule != null)
        {

            uint dungeonowner = dungeonModule.DungeonOwner;
            Player player = Module<CharacterManager>.Instance.MasterPlayer();

            // The button is hidden for everyone other than the player whose role DB id equals the
            // dungeon owner, including when there is no master player.
            if (player != null && player.GetRoleDBID() == dungeonowner)
            {

                if (!SeekHelpBtn.active)
                {
                    SeekHelpBtn.SetActiveRecursively(true);
                }
            }
            else
            {

                if (SeekHelpBtn.active)
                {
                    SeekHelpBtn.SetActiveRecursively(false);
                }
            }

        }
    }

    public void OnUIToggle(UIBlock ui)
    {
        if (ui.Opened)
        {
            InitialIcon();
        }
    }

    /// <summary>
    /// Uses the current activity's icon. If no activity info is found, the sprite keeps its
    /// previous name.
    /// </summary>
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
    /// Runs the link event that the dungeon state returns for type ENTITY, and does nothing if
    /// there is none.
    /// </summary>
    void OnNaviBoss()
    {
        DungeonModule dungeonModule = Module<DungeonModule>.Instance;
        if (dungeonModule != null)
        {
            LinkEvent linkEvent = dungeonModule.State.GetLinkEventByType((int)LinkEventType.ENTITY);
            if (linkEvent != null)
            {
                dungeonModule.State.ExecuteEvent(linkEvent);
            }
        }
    }

    /// <summary>
    /// Sends a type 0 relation invitation only when the notify text is not already showing in a
    /// bubble. Repeated presses while the bubble is up therefore send nothing.
    /// </summary>
    void OnSeekHelp()
    {


        string info = Localization.GetString("relationship_invitation_send_notify");
        //分享邀请碰撞文字气泡消息
        if (!UIMsgCenter.IsTextInBubble(info))
        {
            UIMsgCenter.Notify(info);
            CProto.CMD_RELATION_INVITATIONCS cs = new CProto.CMD_RELATION_INVITATIONCS();
            cs.Cmd = (int)CProto.CONSTANT.TYPES_CMD_RELATION_INVITATIONCS;
            cs.m_bType = (byte)0;
            GameOnlineManager.MainConnection.SendMsg(cs);

        }
    }

    void OnLordBossInfo(ref byte[] data, int msgLen)
    {
        CProto.CMD_DUNGEON_LORDBOSS_INFOSC result = new CProto.CMD_DUNGEON_LORDBOSS_INFOSC();
        result.Decode(ref data, 0, msgLen);

        // For example, a countdown of 120 received at realtime 30 gives a deadline of 150, and
        // Update then shows 120, 119 and so on until it passes.
        _countdownTime = Time.realtimeSinceStartup + result.m_dwCountdown;
    }
}
