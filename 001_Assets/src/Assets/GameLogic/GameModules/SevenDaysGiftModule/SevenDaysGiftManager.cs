/*
 * Tracks which day of the seven days gift the player is on. Construction registers OnInfo for the
 * gift info notice, then sends a request under that same command id, and each decoded reply
 * overwrites Day.
 */
using System;
using Assets.Core;
using Assets.GameLogic.GameModules.GameOnlineModule;
using CProto;

namespace Assets.GameLogic.GameModules.SevenDaysGiftModule
{
    /// <summary>
    /// The seven days gift: which of its days the player is on; asks the server when first made.
    /// </summary>
    public class SevenDaysGiftManager
    {
        /// <summary>
        /// Stays 0 until the first reply is decoded; only OnInfo sets it.
        /// </summary>
        public int Day { get; private set; }

        public static SevenDaysGiftManager Instance
        {
            get { return Module<SevenDaysGiftManager>.Instance; }
        }

        private SevenDaysGiftManager()
        {
            // Registered before the request below is sent, so the reply already has a handler.
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_SEVENDAYS_GIFT_INFO, OnInfo);
            CMD_SEVENDAYS_GIFT_INFOCS msg = new CMD_SEVENDAYS_GIFT_INFOCS();
            msg.Cmd = (UInt16)CmdID.NTF_SEVENDAYS_GIFT_INFO;
            GameOnlineManager.MainConnection.SendMsg(msg);
        }

        private void OnInfo(ref byte[] data, int msgLen)
        {
            CMD_SEVENDAYS_GIFT_INFOSC info = new CMD_SEVENDAYS_GIFT_INFOSC();
            info.Decode(ref data, 0, msgLen);
            Day = (int)info.m_dwDay;
        }
    }
}
