/*
 * Queues chat messages raised on the client and shows them one at a time through
 * SystemMessageView. It also encodes outgoing chat into a CMD_CHATCS packet for the main
 * connection.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Assets.GameLogic.GameModules.GameOnlineModule;
using CProto;

namespace Assets.GameLogic.GameModules.ChatModule
{
    public class ChatManager
    {
        private const int ClientMessageType = 0;

        private readonly List<ChatMessage> _systemMessages = new List<ChatMessage>();
        /// <summary>
        /// Index of the next message to show; shown messages stay in the list.
        /// </summary>
        private int _shownCount;
        private bool _showing;

        public List<ChatMessage> SystemMessages
        {
            get { return _systemMessages; }
        }

        public void OnClientMessage(string msg, string name, int channel)
        {
            _systemMessages.Add(new ChatMessage(ClientMessageType, channel, name, msg));
            if (!_showing)
            {
                ShowNextMsg();
            }
        }

        public void ShowNextMsg()
        {
            // Each call shows at most one message, so moving on needs another ShowNextMsg call.
            // Once the queue is drained or no view exists, _showing turns false and the next
            // OnClientMessage starts it again.
            _showing = _shownCount < _systemMessages.Count && SystemMessageView.Instance != null;
            if (_showing)
            {
                SystemMessageView.Instance.ShowSystemMsg(_systemMessages[_shownCount++].content);
            }
        }

        public void SendMessage(ChatMessage chat)
        {
            CMD_CHATCS msg = new CMD_CHATCS();
            msg.Cmd = (UInt16)CmdID.NTF_CHAT;
            msg.m_bMsgType = (byte)chat.messageType;
            msg.m_bChannel = (byte)chat.channelType;
            msg.m_szName = Encoding.UTF8.GetBytes(chat.name);
            msg.m_szName_arraylen = (short)msg.m_szName.Length;
            msg.m_szContent = Encoding.UTF8.GetBytes(chat.content);
            msg.m_szContent_arraylen = (short)msg.m_szContent.Length;
            GameOnlineManager.MainConnection.SendMsg(msg);
        }
    }
}
