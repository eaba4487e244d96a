using System.Collections.Generic;

namespace Assets.GameLogic.GameModules.ChatModule
{
    public class ChatManager
    {
        private const int ClientMessageType = 0;

        private readonly List<ChatMessage> _systemMessages = new List<ChatMessage>();

        public List<ChatMessage> SystemMessages
        {
            get { return _systemMessages; }
        }

        public void OnClientMessage(string msg, string name, int channel)
        {
            _systemMessages.Add(new ChatMessage(ClientMessageType, channel, name, msg));
        }
    }
}
