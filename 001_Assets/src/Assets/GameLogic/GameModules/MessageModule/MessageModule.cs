/*
 * Owns the notice queue and two message lists, and forwards its Update to the queue so that one
 * notice is handed on per call.
 */
using System.Collections.Generic;

namespace Assets.GameLogic.GameModules.MessageModule
{
    public class MessageModule
    {
        public MessageManager MessageMgr { get; private set; }
        public List<DisplayerMessage> LeftList { get; private set; }
        public List<DisplayerMessage> RightList { get; private set; }

        private MessageModule()
        {
            MessageMgr = new MessageManager();
            LeftList = new List<DisplayerMessage>();
            RightList = new List<DisplayerMessage>();
        }

        public void Update()
        {
            MessageMgr.Update();
        }

        /// <summary>
        /// Raises the client-side message of the given id as a system notice.
        /// </summary>
        public void OnClient(int id)
        {
            // The text key is built from the id, so id 15 gives client_message_15.
            MessageMgr.addNotifyString(Localization.GetString("client_message_" + id), NotifyType._system);
        }
    }
}
