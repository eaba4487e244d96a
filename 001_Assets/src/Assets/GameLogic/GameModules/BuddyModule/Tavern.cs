/*
 * Tracks the tavern's free draws and sends draw requests. An info reply stores the free count and
 * turns the relative cooldown into an absolute realtimeSinceStartup value. A draw reply is passed
 * to TavernView when one exists and is otherwise dropped.
 */
using System;
using Assets.GameLogic.GameModules.GameOnlineModule;
using CProto;
using UnityEngine;

namespace Assets.GameLogic.GameModules.BuddyModule
{
    /// <summary>
    /// The tavern's card draw: free draws left, the moment (on the realtimeSinceStartup clock) the next
    /// free draw is allowed, and the draw request whose reply turns the cards on TavernView.
    /// </summary>
    public class Tavern
    {
        public const int MaxCardCount = 5;

        public int FreeCount;
        public float FreeCDTime;

        public Tavern()
        {
            // Handlers are registered in the constructor, so every Tavern created registers its
            // own; BuddyManager creates one.
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_TAVERN_INFO, OnTavernInfo);
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_TAVERN_OPEN_CARD, OnOpenCard);
        }

        public void GetTavernInfo()
        {
            CMD_TAVERN_INFOCS msg = new CMD_TAVERN_INFOCS();
            msg.m_bPlaceholder = 1;
            msg.Cmd = (UInt16)CmdID.NTF_TAVERN_INFO;
            GameOnlineManager.MainConnection.SendMsg(msg);
        }

        public void OpenCard(int playType, bool tenfold)
        {
            CMD_TAVERN_OPEN_CARDCS msg = new CMD_TAVERN_OPEN_CARDCS();
            msg.m_dwType = (uint)playType;
            // The tenfold flag is sent as byte 1 or 0.
            msg.m_bTenfold = (byte)(tenfold ? 1 : 0);
            msg.Cmd = (UInt16)CmdID.NTF_TAVERN_OPEN_CARD;
            GameOnlineManager.MainConnection.SendMsg(msg);
        }

        private void OnTavernInfo(ref byte[] data, int msgLen)
        {
            CMD_TAVERN_INFOSC result = new CMD_TAVERN_INFOSC();
            result.Decode(ref data, 0, msgLen);
            FreeCount = (int)result.m_dwFreeCount;
            // For example, at 120.5 seconds since startup with a cooldown of 300, FreeCDTime
            // becomes 420.5.
            FreeCDTime = Time.realtimeSinceStartup + result.m_dwFreeCD;
        }

        private void OnOpenCard(ref byte[] data, int msgLen)
        {
            CMD_TAVERN_OPEN_CARDSC result = new CMD_TAVERN_OPEN_CARDSC();
            result.Decode(ref data, 0, msgLen);
            if (TavernView.Instance != null)
            {
                TavernView.Instance.CardOpen(result.m_adwMissCard, result.m_dwGetCard);
            }
        }
    }
}
