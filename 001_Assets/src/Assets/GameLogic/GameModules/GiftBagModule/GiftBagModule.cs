/*
 * Holds the gift bag IDs the server reports. The constructor registers the list handler and then
 * sends the request, and each answer replaces GiftList.
 */
using System;
using System.Collections.Generic;
using Assets.Core;
using Assets.GameLogic.GameModules.GameOnlineModule;
using CProto;

namespace Assets.GameLogic.GameModules.GiftBagModule
{
    /// <summary>
    /// The gift bags waiting for the player; asks the server for them when first made.
    /// </summary>
    public class GiftBagModule
    {
        public List<uint> GiftList = new List<uint>();

        public static GiftBagModule Instance
        {
            get { return Module<GiftBagModule>.Instance; }
        }

        private GiftBagModule()
        {
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_GIFTBAG_LIST, OnGiftList);
            CMD_GIFTBAG_LISTCS msg = new CMD_GIFTBAG_LISTCS();
            msg.Cmd = (UInt16)CmdID.NTF_GIFTBAG_LIST;
            GameOnlineManager.MainConnection.SendMsg(msg);
        }

        private void OnGiftList(ref byte[] data, int msgLen)
        {
            CMD_GIFTBAG_LISTSC list = new CMD_GIFTBAG_LISTSC();
            list.Decode(ref data, 0, msgLen);
            // Builds a new list copied from the array, so lists taken before this answer keep
            // their old content.
            GiftList = new List<uint>(list.m_dwGiftID);
        }
    }
}
