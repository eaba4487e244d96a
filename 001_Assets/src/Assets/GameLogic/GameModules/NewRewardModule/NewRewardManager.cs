/*
 * Tracks the next new-player reward and when it can be taken. The constructor registers both reply
 * handlers before asking the server for the info, so that the first reply is handled, and
 * GetNewReward asks to take the reward. Both replies go through SetReward, which stores the
 * rewards and the cooldown and refreshes or hides NewRewardUI when it exists. The exception is a
 * bag-full reply, which only shows a notice.
 */
using System;
using Assets.Core;
using Assets.GameLogic.GameModules.GameOnlineModule;
using CProto;
using UnityEngine;

namespace Assets.GameLogic.GameModules.NewRewardModule
{
    /// <summary>
    /// The new player's timed rewards: the next reward and the time, on the realtimeSinceStartup
    /// clock, from which it can be taken. Asks the server when first made.
    /// </summary>
    public class NewRewardManager
    {
        public const int BagCapacity = 4;

        /// <summary>
        /// Empty until the first reply.
        /// </summary>
        public NewReward[] Reward = new NewReward[0];

        public uint CoolDownTime { get; private set; }

        public static NewRewardManager Instance
        {
            get { return Module<NewRewardManager>.Instance; }
        }

        private NewRewardManager()
        {
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_NEW_AWARD_INFO, OnRewardInfo);
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_NEW_AWARD_GET, OnGetReward);
            CMD_NEW_AWARD_INFOCS msg = new CMD_NEW_AWARD_INFOCS();
            msg.Cmd = (UInt16)CmdID.NTF_NEW_AWARD_INFO;
            GameOnlineManager.MainConnection.SendMsg(msg);
        }

        public void GetNewReward()
        {
            CMD_NEW_AWARD_GETCS msg = new CMD_NEW_AWARD_GETCS();
            msg.Cmd = (UInt16)CmdID.NTF_NEW_AWARD_GET;
            GameOnlineManager.MainConnection.SendMsg(msg);
        }

        private void OnRewardInfo(ref byte[] data, int msgLen)
        {
            CMD_NEW_AWARD_INFOSC info = new CMD_NEW_AWARD_INFOSC();
            info.Decode(ref data, 0, msgLen);
            SetReward(info);
        }

        private void OnGetReward(ref byte[] data, int msgLen)
        {
            CMD_NEW_AWARD_GETSC info = new CMD_NEW_AWARD_GETSC();
            info.Decode(ref data, 0, msgLen);
            // On a full bag the reward and the cooldown stay as they were.
            if (info.m_cResult == (byte)CONSTANT.SC_NEW_AWARD_FULL)
            {
                UIMsgCenter.Notify(Localization.GetString("newreward_bagfull"), false);
                return;
            }
            SetReward(info);
        }

        private void SetReward(CMD_NEW_AWARD_INFOSC info)
        {
            Reward = info.m_stReward;
            // Turns the relative cooldown into a point on the realtimeSinceStartup clock, cut to
            // whole seconds: 125.7 + 60 gives 185.
            CoolDownTime = (uint)(Time.realtimeSinceStartup + info.m_dwCoolDown);
            // The UI is only touched when it exists; the data is stored either way.
            if (NewRewardUI.Instance != null)
            {
                // SC_NEW_AWARD_END hides the UI instead of refreshing it.
                if (info.m_cResult == (byte)CONSTANT.SC_NEW_AWARD_END)
                {
                    NewRewardUI.Instance.HideUI();
                }
                else
                {
                    NewRewardUI.Instance.RefreshCD();
                    NewRewardUI.Instance.RefreshView();
                }
            }
        }
    }
}
